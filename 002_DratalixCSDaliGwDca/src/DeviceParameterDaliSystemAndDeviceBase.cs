using System;

namespace Dratalix.CS.DaliGwDca
{
    /// <summary>
    /// Parameter views repeated per device within a system. Each device number shifts the ID by
    /// ParaIdOffset.
    /// </summary>
    public abstract class DeviceParameterDaliSystemAndDeviceBase : DeviceParameterDaliSystemBase
    {
        #region Private Properties

        private uint m_nNumber;
        private uint m_nParaIdOffset;

        #endregion

        #region Public Properties

        public uint Number
        {
            get { return m_nNumber; }
        }

        public uint ParaIdOffset
        {
            get { return m_nParaIdOffset; }
        }

        #endregion

        #region Constructor

        public DeviceParameterDaliSystemAndDeviceBase(IParameterManager _parameterManager, uint _nSystemNumber, uint _nNumber, uint _nParaIdOffset = 100)
            : base(_parameterManager, _nSystemNumber, 30000)
        {
            // Device numbers up to 64 are accepted.
            if (_nNumber > 64)
            {
                throw new ArgumentOutOfRangeException(string.Format("Argument is out of range. [{0} = {1}]", nameof(_nNumber), _nNumber.ToString()));
            }

            m_nNumber = _nNumber;
            m_nParaIdOffset = _nParaIdOffset;
        }

        #endregion

        #region Protected Methods

        protected override uint GetParameterId(uint _nParameterId)
        {
            uint retVal = 0;

            retVal = GetParameterIdSystemAndDeviceOffset(SystemNumber, ParaIdSystemOffset, m_nNumber) + _nParameterId;

            return retVal;
        }

        protected uint GetParameterIdSystemAndDeviceOffset(uint _nSystemNumber, uint _nParaIdSystemOffset, uint _nNumber)
        {
            uint retVal = 0;

            // For system 1, device 64 and step 100, the offset is 0 + 63 * 100 = 6300.
            retVal = GetParameterIdSystemOffset(_nSystemNumber, _nParaIdSystemOffset) + ((_nNumber - 1) * m_nParaIdOffset);

            return retVal;
        }

        #endregion
    }
}
