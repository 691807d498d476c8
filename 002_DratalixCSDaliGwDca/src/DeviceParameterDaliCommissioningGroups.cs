using System.Collections.Generic;

namespace Dratalix.CS.DaliGwDca
{
    /// <summary>
    /// Commissioning group assignment table of one lighting bus, stored as a single raw parameter.
    /// </summary>
    public class DeviceParameterDaliCommissioningGroups : DeviceParameterDaliSystemBase, IDeviceParameterDaliCommissioningGroups
    {
        #region Public Properties

        /// <summary>
        /// The list is decoded from storage on every read. Changes to it persist only when it is
        /// assigned back through the setter.
        /// </summary>
        public List<GroupAssignmentTable> GroupAssignments
        {
            get { return GetGroupAssignments(); }
            set { SetGroupAssignments(value); }
        }

        #endregion

        #region Constructor

        public DeviceParameterDaliCommissioningGroups(IParameterManager _parameterManager, uint _nSystemNumber)
            : base(_parameterManager, _nSystemNumber, 30000)
        {
        }

        #endregion

        #region Private Methods

        private List<GroupAssignmentTable> GetGroupAssignments()
        {
            List<GroupAssignmentTable> retVal = new List<GroupAssignmentTable>();

            // System 1 uses ID 90073 and system 2 uses ID 120073.
            uint pId = GetParameterId(90073); // Commissioning assignment configuration table

            // The table is read as 256 raw bytes and converted with the same helper used for the
            // regular group table.
            if (Parameters.GetParameterValueRaw(256, pId) is byte[] baGroupAssignments)
            {
                retVal = DeviceParameterDaliGroups.CreateListFromGroupAssignments(baGroupAssignments);
            }
            else
            {
                throw new Exceptions.EtsDatabaseParameterExcpetion(pId);
            }

            return retVal;
        }

        private void SetGroupAssignments(List<GroupAssignmentTable> _liGroupAssignments)
        {
            uint pId = GetParameterId(90073); // Commissioning assignment configuration table

            // The list is converted to bytes before writing, so any encoding error happens before
            // the stored value is changed.
            var baGroupAssignments = DeviceParameterDaliGroups.CreateByteArrayFromGroupAssignments(_liGroupAssignments);

            ShowDebugMsg("Set group assignments...");
            ShowDebugMsgGroupAssignments(baGroupAssignments);

            // A rejected write throws, so callers never continue with a table that was only partly
            // applied.
            if (!Parameters.SetParameterValueRaw(baGroupAssignments, pId))
            {
                throw new Exceptions.EtsDatabaseParameterExcpetion(pId);
            }

            this.ShowDebugMsgNewLine();
        }

        #endregion

        #region Public Methods

        public void ResetToDefault()
        {
            SetGroupAssignmentsToDefault();
        }

        /// <summary>
        /// Restores the table to the database default value instead of writing an empty list.
        /// </summary>
        public void SetGroupAssignmentsToDefault()
        {
            uint pId = GetParameterId(90073); // Commissioning assignment configuration table

            if (!Parameters.SetParameterDefaultValue(pId))
            {
                throw new Exceptions.EtsDatabaseParameterExcpetion(pId);
            }
        }

        #endregion

        #region Private Debug Methods

        private void ShowDebugMsgGroupAssignments(byte[] _baGroupAssignments)
        {
            ShowDebugMsgByteArrayData(_baGroupAssignments, 8);
        }

        private void ShowDebugMsgByteArrayData(byte[] _baData, int _nNumberOfOctetsPerRow)
        {
        }

        #endregion
    }
}
