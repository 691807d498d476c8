using System;

namespace Dratalix.CS.DaliGwDca
{
    /// <summary>
    /// Settings that apply to the whole device, shared by both lighting buses. IDs are absolute,
    /// with no system offset.
    /// </summary>
    public class DeviceParameterGlobal : DeviceParameterBase, IDeviceParameterGlobal
    {
        #region Public Properties

        public EnumDaliSystemConfiguration DaliSystemConfiguration
        {
            get { return GetDaliSystemConfiguration(); }
        }

        public bool ErrorStateGlobal
        {
            get { return GetErrorStateGlobal(); }
        }

        public bool ErrorStateDaliSystem1
        {
            get { return GetErrorStateDaliSystem1(); }
        }

        public bool ErrorStateDaliSystem2
        {
            get { return GetErrorStateDaliSystem2(); }
        }

        public byte ProductVersion
        {
            get { return GetProductVersion(); }
        }

        #endregion

        #region Constructor

        public DeviceParameterGlobal(IParameterManager _parameterManager)
            : base(_parameterManager)
        {
        }

        #endregion

        #region Private Methods

        private EnumDaliSystemConfiguration GetDaliSystemConfiguration()
        {
            EnumDaliSystemConfiguration retVal = EnumDaliSystemConfiguration.DaliSystem1;
            uint pId = 200001; // DALI system configuration

            // The restriction value is cast to a nullable byte, so a missing value fails the
            // pattern match and throws.
            if ((byte?)Parameters.GetParameterValueRestriction(pId) is byte ByteValue)
            {
                retVal = DaliHelper.ToEnumDaliSystemConfiguration(ByteValue);
            }
            else
            {
                throw new Exceptions.EtsDatabaseParameterExcpetion(pId);
            }

            return retVal;
        }

        private bool GetErrorStateGlobal()
        {
            uint pId = 200002; // Error state

            // Any non-zero byte counts as an error state. A missing value throws instead of being
            // read as false.
            if (Parameters.GetParameterValueUInt08(pId) is byte ByteValue)
            {
                return Convert.ToBoolean(ByteValue);
            }
            else
            {
                throw new Exceptions.EtsDatabaseParameterExcpetion(pId);
            }
        }

        private bool GetErrorStateDaliSystem1()
        {
            uint pId = 200003; // Error state DALI system 1

            if (Parameters.GetParameterValueUInt08(pId) is byte ByteValue)
            {
                return Convert.ToBoolean(ByteValue);
            }
            else
            {
                throw new Exceptions.EtsDatabaseParameterExcpetion(pId);
            }
        }

        private bool GetErrorStateDaliSystem2()
        {
            uint pId = 200004; // Error state DALI system 2

            if (Parameters.GetParameterValueUInt08(pId) is byte ByteValue)
            {
                return Convert.ToBoolean(ByteValue);
            }
            else
            {
                throw new Exceptions.EtsDatabaseParameterExcpetion(pId);
            }
        }

        /// <summary>
        /// Unlike the other getters, this one does not throw when the value is missing.
        /// </summary>
        private byte GetProductVersion()
        {
            byte retVal = 0;
            uint pId = 200005; // Product version

            if (Parameters.GetParameterValueUInt08(pId) is byte ByteValue)
            {
                retVal = ByteValue;
            }
            else
            {
                // When the parameter cannot be read, the version falls back to 1.
                retVal = 1;
            }

            return retVal;
        }

        #endregion
    }
}
