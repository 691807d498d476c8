
namespace Dratalix.CS.DaliGwDca
{
    /// <summary>
    /// Immutable pair of a device type and its sub-information, set once in the constructor.
    /// </summary>
    public class DaliDeviceTypeAndSubInfo : IDaliDeviceTypeAndSubInfo
    {

        #region --- Property ---

        private EnumDaliDeviceType m_eDaliDeviceType;
        private SubInformationOfDaliDeviceType m_subInfo;

        /// <summary>
        /// Returns the 'EnumDaliDeviceType' value.
        /// </summary>
        public EnumDaliDeviceType DaliDeviceType
        { get { return (this.m_eDaliDeviceType); } }

        /// <summary>
        /// Returns the 'SubInformationOfDaliDeviceType' value.
        /// </summary>
        public SubInformationOfDaliDeviceType SubInfo
        { get { return (this.m_subInfo); } }

        #endregion


        #region --- Constructor ---

        /// <summary>
        /// Constructor.
        /// </summary>
        public DaliDeviceTypeAndSubInfo(EnumDaliDeviceType _eDaliDeviceType, SubInformationOfDaliDeviceType _subInfo)
        {

            this.m_eDaliDeviceType  = _eDaliDeviceType;
            this.m_subInfo          = _subInfo;
        }

        #endregion

    }
}
