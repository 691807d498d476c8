using System;

namespace Dratalix.CS.DaliGwDca
{
    /// <summary>
    /// Adds the lighting-bus number and the per-system ID step. IDs are computed as (system - 1) *
    /// step + base ID.
    /// </summary>
    public abstract class DeviceParameterDaliSystemBase : DeviceParameterBase
    {
        #region Private Properties

        private uint m_nSystemNumber;
        private uint m_nParaIdSystemOffset;

        #endregion

        #region Protected Properties

        protected uint SystemNumber
        {
            get { return m_nSystemNumber; }
        }

        protected uint ParaIdSystemOffset
        {
            get { return m_nParaIdSystemOffset; }
        }

        #endregion

        #region Constructor

        public DeviceParameterDaliSystemBase(IParameterManager _parameterManager, uint _nSystemNumber, uint _nParaIdSystemOffset = 30000)
            : base(_parameterManager)
        {
            // The highest allowed system number is 2, so only two buses can be addressed.
            if (_nSystemNumber > 2)
            {
                throw new ArgumentOutOfRangeException(string.Format("Argument is out of range. [{0} = {1}]", nameof(_nSystemNumber), _nSystemNumber.ToString()));
            }

            m_nSystemNumber = _nSystemNumber;
            m_nParaIdSystemOffset = _nParaIdSystemOffset;
        }

        #endregion

        #region Public Methods

        #endregion

        #region Protected Methods

        protected virtual uint GetParameterId(uint _nParameterId)
        {
            uint retVal = 0;

            retVal = GetParameterIdSystemOffset(m_nSystemNumber, m_nParaIdSystemOffset) + _nParameterId;

            return retVal;
        }

        /// <summary>
        /// This is for parameters whose system step differs from the one given to the constructor,
        /// such as 100000 for sensor enablement.
        /// </summary>
        protected virtual uint GetParameterIdExt(uint _nParameterId, uint _nParaIdSystemOffset = 30000)
        {
            uint retVal = 0;

            retVal = GetParameterIdSystemOffset(m_nSystemNumber, _nParaIdSystemOffset) + _nParameterId;

            return retVal;
        }

        /// <summary>
        /// Gets ParaId offset by number of 'DALI system'.
        /// </summary>
        /// <param name="_nSystemNumber"></param>
        /// <param name="_nParaIdSystemOffset"></param>
        /// <returns>Returns ParaId offset.</returns>
        protected uint GetParameterIdSystemOffset(uint _nSystemNumber, uint _nParaIdSystemOffset)
        {
            uint retVal = 0;

            // With step 30000, system 1 gives offset 0 and system 2 gives offset 30000.
            retVal = (uint)0 + ((_nSystemNumber - 1) * _nParaIdSystemOffset);

            return retVal;
        }

        private string GetDaliSystemPrefix(uint _nSystemNumber)
        {
            return string.Format("DALI system {0}> ", _nSystemNumber);
        }

        protected override void ShowDebugMsg(string _sFormat, params object[] _obj)
        {
        }

        #endregion
    }
}
