namespace Dratalix.CS.DaliGwDca
{
    /// <summary>
    /// Device parameter dali scene class.
    /// </summary>
    public class DeviceParameterDaliScene : DeviceParameterDaliSystemAndGroupBase, IDeviceParameterDaliScene, ICanFireDebugMsgEvent
    {
        /// <summary>
        /// Gets or sets the name.
        /// </summary>
        public string Name
        {
            // Reads through to the ETS parameter on every access, so the value always reflects the
            // current database state and is never cached here.
            get { return GetName(); }
            // A null value is ignored without error; text longer than the parameter's byte budget
            // is shortened before it is stored.
            set { SetName(value); }
        }

        /// <summary>
        /// Gets or sets the knx scene number.
        /// </summary>
        public byte KnxSceneNumber
        {
            get { return GetKnxSceneNumber(); }
            set { SetKnxSceneNumber(value); }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="DeviceParameterDaliScene"/> class.
        /// </summary>
        /// <param name="_parameterManager">ETS's parameter manager object.(Use only inside the ETS's plug-in)</param>
        /// <param name="_nSystemNumber"><see cref="SystemNumber"/>System number(Valid range from 0 to 63)</param>
        /// <param name="_nNumber"><see cref="Number"/>Number(Valid range from 0 to 15)</param>
        public DeviceParameterDaliScene(IParameterManager _parameterManager, uint _nSystemNumber, uint _nNumber) : base(_parameterManager, _nSystemNumber, _nNumber, 100)
        {

        }

        /// <summary>
        /// The name parameter is addressed through the id 500101, offset by this scene's base id
        /// from the constructor.
        /// </summary>
        private string GetName()
        {
            var _nParamID = GetParameterId(500101);
            var _sReturn = Parameters.GetParameterValueText(_nParamID);
            return _sReturn;
        }

        private void SetName(string _sName)
        {
            // Null is silently ignored rather than clearing the name, so callers cannot use null
            // to blank a scene name.
            if (_sName == null)
                return;

            // The limit is measured in UTF-8 bytes, not characters, so a name with multi-byte
            // characters is cut earlier than its character count suggests.
            var _lMaxTextSize = GetNameMaxSizeInByte();
            if (CSHelper.GetUtf8ByteLengthFromString(_sName) > _lMaxTextSize)
                _sName = CSHelper.ShortenTextToUtf8ByteLength(_sName, (int)_lMaxTextSize);

            var _nParamID = GetParameterId(500101);
            // Any failure of the ETS write surfaces as an exception, never as a silent no-op.
            if (!Parameters.SetParameterValueText(_sName, _nParamID))
            {
                throw new Exceptions.EtsDatabaseParameterExcpetion(_nParamID);
            }
        }

        /// <summary>
        /// A null from the parameter manager means the parameter could not be read and is turned
        /// into an exception, so callers always get a real value.
        /// </summary>
        private byte GetKnxSceneNumber()
        {
            var _nParamID = GetParameterId(500102);
            var _nReturn = Parameters.GetParameterValueUInt08(_nParamID);
            if (_nReturn == null)
            {
                throw new Exceptions.EtsDatabaseParameterExcpetion(_nParamID);
            }
            return _nReturn.Value;
        }

        private void SetKnxSceneNumber(byte _bValue)
        {
            var _nParamID = GetParameterId(500102);
            if (!Parameters.SetParameterValueUInt08(_bValue, _nParamID))
            {
                throw new Exceptions.EtsDatabaseParameterExcpetion(_nParamID);
            }
        }

        /// <summary>
        /// Gets the max. size (in byte) of the parameter 'Name'
        /// </summary>
        /// <returns>The max. size (in byte) of the parameter 'Name'</returns>
        public long GetNameMaxSizeInByte()
        {
            var _nParamID = GetParameterId(500101);
            var _lReturn = Parameters.GetParameterValueTextSizeInByte(_nParamID);
            return _lReturn;
        }

        /// <summary>
        /// Resets all parameters to ETS's default.
        /// </summary>
        public void ResetToDefault()
        {
            // Both parameters are reset in turn; if the name reset throws, the scene number is
            // left unchanged.
            SetNameToDefault();
            SetKnxSceneNumberToDefault();
        }

        /// <summary>
        /// Sets parameter 'Name' to ETS's default.
        /// </summary>
        public void SetNameToDefault()
        {
            var _nParamID = GetParameterId(500101);
            if (!Parameters.SetParameterDefaultValue(_nParamID))
            {
                throw new Exceptions.EtsDatabaseParameterExcpetion(_nParamID);
            }
        }

        /// <summary>
        /// Sets parameter 'KNX scene number' to ETS's default.
        /// </summary>
        public void SetKnxSceneNumberToDefault()
        {
            var _nParamID = GetParameterId(500102);
            if (!Parameters.SetParameterDefaultValue(_nParamID))
            {
                throw new Exceptions.EtsDatabaseParameterExcpetion(_nParamID);
            }
        }
    }
}
