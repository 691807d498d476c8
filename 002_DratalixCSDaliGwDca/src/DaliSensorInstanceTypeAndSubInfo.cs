
namespace Dratalix.CS.DaliGwDca
{
    /// <summary>
    /// Immutable pair of an instance type and its sub-information, set once in the constructor.
    /// </summary>
    public class DaliSensorInstanceTypeAndSubInfo : IDaliSensorInstanceTypeAndSubInfo
    {

        #region --- Property ---

        private EnumDaliSensorInstanceType m_eDaliSensorInstanceType;
        private SubInformationOfDaliSensorInstanceType m_subInfo;

        /// <summary>
        /// Returns the 'EnumDaliSensorInstanceType' value.
        /// </summary>
        public EnumDaliSensorInstanceType DaliSensorInstanceType
        { get { return (this.m_eDaliSensorInstanceType); } }

        /// <summary>
        /// Returned the 'SubInformationOfDaliSensorInstanceType' value.
        /// </summary>
        public SubInformationOfDaliSensorInstanceType SubInfo
        { get { return (this.m_subInfo); } }

        #endregion


        #region --- Constructor ---

        /// <summary>
        /// Constructor.
        /// </summary>
        public DaliSensorInstanceTypeAndSubInfo(EnumDaliSensorInstanceType _eDaliSensorInstanceType, SubInformationOfDaliSensorInstanceType _subInfo)
        {

            this.m_eDaliSensorInstanceType  = _eDaliSensorInstanceType;
            this.m_subInfo                  = _subInfo;
        }

        #endregion

    }
}
