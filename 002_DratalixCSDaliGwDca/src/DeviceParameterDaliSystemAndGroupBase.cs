using System;

namespace Dratalix.CS.DaliGwDca
{
    /// <summary>
    /// Parameter views repeated per group within a system. Each group number shifts the ID by
    /// ParaIdOffset.
    /// </summary>
    public abstract class DeviceParameterDaliSystemAndGroupBase : DeviceParameterDaliSystemBase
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

        public DeviceParameterDaliSystemAndGroupBase(IParameterManager _parameterManager, uint _nSystemNumber, uint _nNumber, uint _nParaIdOffset = 100)
            : base(_parameterManager, _nSystemNumber, 30000)
        {
            // Group numbers up to 32 are accepted.
            if (_nNumber > 32)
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

            // This overrides the base ID calculation, so all GetParameterId calls in derived
            // classes include the group offset.
            retVal = GetParameterIdSystemAndGroupOffset(SystemNumber, ParaIdSystemOffset, m_nNumber) + _nParameterId;

            return retVal;
        }

        protected uint GetParameterIdSystemAndGroupOffset(uint _nSystemNumber, uint _nParaIdSystemOffset, uint _nNumber)
        {
            uint retVal = 0;

            // For system 2, group 3 and step 100, the offset is 30000 + 2 * 100 = 30200.
            retVal = GetParameterIdSystemOffset(_nSystemNumber, _nParaIdSystemOffset) + ((_nNumber - 1) * m_nParaIdOffset);

            return retVal;
        }

        #endregion
    }
}
