using System;

namespace Dratalix.CS.DaliGwDca
{
    /// <summary>
    /// Device parameter dali scenes class.
    /// </summary>
    public class DeviceParameterDaliScenes : DeviceParameterDaliSystemBase, IDeviceParameterDaliScenes, ICanFireDebugMsgEvent
    {
        /// <summary>
        /// Gets the ETS's parameter count of all available types.
        /// </summary>
        public byte Count
        {
            // Read on every access, and throws if the parameter cannot be read.
            get { return GetCount(); }
        }

        /// <summary>
        /// Gets a value indicating whether this <see cref="DeviceParameterDaliScenes"/> is active.
        /// </summary>
        public bool IsActive
        {
            // Any nonzero stored byte counts as active, because Convert.ToBoolean maps every
            // nonzero value to true.
            get { return GetIsActive(); }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="DeviceParameterDaliScenes"/> class.
        /// </summary>
        /// <param name="_parameterManager">ETS's parameter manager object.(Use only inside the ETS's plug-in)</param>
        /// <param name="_nSystemNumber"><see cref="SystemNumber"/>System number(Valid range from 0 to 63)</param>
        public DeviceParameterDaliScenes(IParameterManager _parameterManager, uint _nSystemNumber) : base(_parameterManager, _nSystemNumber, 30000)
        {

        }

        /// <summary>
        /// Gets the count of all available type of <see cref="IDeviceParameterDaliScene"/>.
        /// </summary>
        /// <returns>The count of all available type of <see cref="IDeviceParameterDaliScene"/>.</returns>
        private byte GetCount()
        {
            // Despite the summary, this is the single UInt08 value of parameter 500080 in this
            // system's block, not a count computed here.
            var _nParamID = GetParameterId(500080);
            var _nReturn = Parameters.GetParameterValueUInt08(_nParamID);
            if (_nReturn == null)
            {
                throw new Exceptions.EtsDatabaseParameterExcpetion(_nParamID);
            }
            var _bValue = _nReturn.Value;
            return _bValue;
        }

        /// <summary>
        /// Gets a value indicating whether is active.
        /// </summary>
        /// <returns>true if the scenes parameter node 
        ///          is active in ETS, or false if is inactive.</returns>
        private bool GetIsActive()
        {
            // The false initial value is never returned, because a failed read throws instead.
            bool _bIsActive = false;
            var _nParamID = GetParameterId(500000);
            var _nReturn = Parameters.GetParameterValueUInt08(_nParamID);
            if (_nReturn != null)
            {
                _bIsActive = Convert.ToBoolean(_nReturn.Value);
            }
            else
            {
                throw new Exceptions.EtsDatabaseParameterExcpetion(_nParamID);
            }
            return _bIsActive;
        }

        /// <summary>
        /// Gets a <see cref="IDeviceParameterDaliScene"/> object by specify a scene number.
        /// </summary>
        /// <param name="_nNumber">DALI's scene number(Valid range from 0 to 15)</param>
        /// <returns>Returns a <see cref="IDeviceParameterDaliScene"/> object.</returns>
        public IDeviceParameterDaliScene GetDaliScene(uint _nNumber)
        {
            // A new wrapper is created on every call; the scene number is passed on unchecked, so
            // range checking is left to the scene's base class.
            return new DeviceParameterDaliScene(m_parameterManager, SystemNumber, _nNumber);
        }

        /// <summary>
        /// Leaves the parameters in <see cref="IDeviceParameterDaliScenes"/> unchanged.
        /// </summary>
        public void ResetToDefault()
        {
        }
    }
}
