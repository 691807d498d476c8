using System;
using System.Collections.Generic;

namespace Dratalix.CS.DaliGwDca
{
    /// <summary>
    /// Device parameter dali commissioning sensor search
    /// </summary>
    public class DeviceParameterDaliCommissioningSensorSearch : DeviceParameterDaliSystemBase, IDeviceParameterDaliCommissioningSensorSearch, ICanFireDebugMsgEvent
    {
        /// <summary>
        /// Gets the found real sensors instance types.
        /// </summary>
        public List<List<EnumDaliSensorInstanceType>> FoundRealSensorsInstanceTypes
        {
            // Each access decodes the raw parameter again and returns a fresh list, so changes to
            // the list never reach ETS.
            get { return GetFoundRealSensorsInstanceTypes(); }
        }

        /// <summary>
        /// Gets the found real sensors instance sub infos.
        /// </summary>
        public List<List<SubInformationOfDaliSensorInstanceType>> FoundRealSensorsInstanceSubInfos
        {
            get { return GetFoundRealSensorsInstanceSubInfos(); }
        }

        /// <summary>
        /// Gets the found real sensors long addresses.
        /// </summary>
        public List<uint> FoundRealSensorsLongAddresses
        {
            // One entry per sensor slot, including unused slots, which keep the fill value of
            // whatever the parameter holds.
            get { return GetFoundRealSensorsLongAddresses(); }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="DeviceParameterDaliCommissioningSensorSearch"/> class.
        /// </summary>
        /// <param name="_parameterManager">ETS's parameter manager object.(Use only inside the ETS's plug-in)</param>
        /// <param name="_nSystemNumber"><see cref="SystemNumber"/>System number(Valid range from 0 to 63)</param>
        public DeviceParameterDaliCommissioningSensorSearch(IParameterManager _parameterManager, uint _nSystemNumber) : base(_parameterManager, _nSystemNumber, 100_000)
        {

        }

        /// <summary>
        /// Gets the found real sensors instance types.
        /// </summary>
        /// <returns>Returns all found real sensors instance types.</returns>
        private List<List<EnumDaliSensorInstanceType>> GetFoundRealSensorsInstanceTypes()
        {
            // The outer list has one entry per sensor slot and the inner list one entry per
            // instance slot, including unfilled ones.
            return CreateListFromRealSensorsInstanceTypes(GetParameterValueRawOfFoundRealSensorsInstanceTypes());
        }

        /// <summary>
        /// Gets the found real sensors instance sub infos.
        /// </summary>
        /// <returns>Returns all found real sensors instance sub infos.</returns>
        private List<List<SubInformationOfDaliSensorInstanceType>> GetFoundRealSensorsInstanceSubInfos()
        {
            return CreateListFromRealSensorsInstanceSubInfos(GetParameterValueRawOfFoundRealSensorsInstanceSubInfos());
        }

        /// <summary>
        /// Gets the found real sensors long addresses.
        /// </summary>
        /// <returns>Returns all found real sensors long addresses.</returns>
        private List<uint> GetFoundRealSensorsLongAddresses()
        {
            return CreateListFromRealSensorsLongAddresses(GetParameterValueRawOfFoundRealSensorsLongAddresses());
        }

        /// <summary>
        /// Gets the parameter value raw of found real sensors instance types.
        /// </summary>
        /// <returns>Returns raw value of parameter 'Gefundene (reale) Sensoren - Instanztypen (Behaftet mit 0xff bei einem nicht vorhandenen (=nicht gefundenen) realen Sensor)'
        ///          <para>e.g.:</para>
        ///          <para>00 10 20 30 ff ff</para>
        ///          <para>01 11 21 31 41 ff</para>
        ///          <para>...</para>
        /// </returns>
        private byte[] GetParameterValueRawOfFoundRealSensorsInstanceTypes()
        {
            var _nParamID = GetParameterId(400010);
            // The requested size must match the length that CreateListFromRealSensorsInstanceTypes
            // requires, or decoding throws out of range.
            var _baReturn = Parameters.GetParameterValueRaw(DeviceSpecific.DALI_11_MAX_NUMBER_OF_SENSORS * DeviceSpecific.DALI_11_TYPES_OF_SENSORS_MAX_NUMBER_OF_SENSOR_INSTANCES, _nParamID);
            if (_baReturn == null)
            {
                throw new Exceptions.EtsDatabaseParameterExcpetion(_nParamID);
            }
            return _baReturn;
        }

        /// <summary>
        /// Gets the parameter value raw of found real sensors instance sub infos.
        /// </summary>
        /// <returns>Returns raw value of parameter 'Gefundene (reale) Sensoren - Instanztyp: Byte 1 und Byte 2'
        ///          <para>e.g.:</para>
        ///          <para>FF 00 FF 00 FF 00</para>
        ///          <para>11 FF 11 FF 11 ff</para>
        ///          <para>...</para>
        /// </returns>
        private byte[] GetParameterValueRawOfFoundRealSensorsInstanceSubInfos()
        {
            var _nParamID = GetParameterId(400011);
            // Two bytes per instance; this must stay in step with the hard-coded factor 2 in
            // CreateListFromRealSensorsInstanceSubInfos.
            var _baReturn = Parameters.GetParameterValueRaw(DeviceSpecific.DALI_11_MAX_NUMBER_OF_SENSORS * DeviceSpecific.DALI_11_TYPES_OF_SENSORS_MAX_NUMBER_OF_SENSOR_INSTANCES * DeviceSpecific.DALI_11_TYPES_OF_SENSORS_SUB_INFORMATION_OF_SENSOR_INSTANCES_BYTE_MAX_SIZE, _nParamID);
            if (_baReturn == null)
            {
                throw new Exceptions.EtsDatabaseParameterExcpetion(_nParamID);
            }
            return _baReturn;
        }

        /// <summary>
        /// Gets the parameter value raw of found real sensors long addresses.
        /// </summary>
        /// <returns>Returns raw value of parameter 'Gefundene (reale) Sensoren - Lange Adresse (=Seriennummer)
        ///          In der Readme-Datei stehen die Bytereihenfolge!'
        /// </returns>
        private byte[] GetParameterValueRawOfFoundRealSensorsLongAddresses()
        {
            var _nParamID = GetParameterId(400012);
            // The slot size per sensor has to agree with the three bytes that To3ByteArray writes,
            // because the writer uses that length for its offsets.
            var _baReturn = Parameters.GetParameterValueRaw(DeviceSpecific.DALI_11_MAX_NUMBER_OF_SENSORS * DeviceSpecific.DALI_11_GROUP_SENSOR_SERIAL_BYTE_MAX_ARRAY_LEN, _nParamID);
            if (_baReturn == null)
            {
                throw new Exceptions.EtsDatabaseParameterExcpetion(_nParamID);
            }
            return _baReturn;
        }

        /// <summary>
        /// Determines whether the found real sensors long addresses has changed
        /// </summary>
        /// <param name="_dicNewSensorsLongAddressesWithSensorNumber">The new sensors long addresses.</param>
        /// <returns>
        ///   <c>true</c> if the found real sensors long addresses has changed; otherwise, <c>false</c>.
        /// </returns>
        public bool HasChangedFoundRealSensorsLongAddresses(Dictionary<int, uint> _dicNewSensorsLongAddressesWithSensorNumber)
        {
            if (_dicNewSensorsLongAddressesWithSensorNumber == null)
                throw new ArgumentNullException(string.Format("Argument is not valid. ['{0}' must not be 'null']", nameof(_dicNewSensorsLongAddressesWithSensorNumber)));

            // The new data is encoded exactly as it would be written, so sensors absent from the
            // dictionary compare as 0xFF-filled slots.
            var _baNewLongAddresses = CreateByteArrayFromRealSensorsLongAddresses(_dicNewSensorsLongAddressesWithSensorNumber);
            var _baCurLongAddresses = GetParameterValueRawOfFoundRealSensorsLongAddresses();

            var _bHasChangedLongAddresses = false;

            // This is a byte-for-byte comparison of the full parameter, so a change in any slot,
            // including clearing a sensor, counts as changed.
            if (!CSHelper.ArraysEqual(_baCurLongAddresses, _baNewLongAddresses, false))
            {
                _bHasChangedLongAddresses = true;
            }
            return _bHasChangedLongAddresses;
        }

        /// <summary>
        /// Resets all the parameters to ETS's default.
        /// </summary>
        public void ResetToDefault()
        {
            // The three resets run in turn; an exception in one leaves the later parameters
            // unchanged.
            SetFoundRealSensorsInstanceTypesToDefault();
            SetFoundRealSensorsInstanceSubInfosToDefault();
            SetFoundRealSensorsLongAddressesToDefault();
        }
        #region === Public Functions (Only use it in ETS's plug-in) ===
        /// <summary>
        /// Sets all found real sensors instance types to parameter 'Gefundene (reale) Sensoren - Instanztypen (Behaftet mit 0xff bei einem nicht vorhandenen (=nicht gefundenen) realen Sensor)'.
        /// </summary>
        /// <param name="_dicDaliSensorsInstanceTypesWithSensorNumber">The fount real sensors instance types.</param>
        public void SetFoundRealSensorsInstanceTypes(Dictionary<int, List<EnumDaliSensorInstanceType>> _dicDaliSensorsInstanceTypesWithSensorNumber)
        {
            if (_dicDaliSensorsInstanceTypesWithSensorNumber == null)
                throw new ArgumentNullException(string.Format("Argument is not valid. ['{0}' must not be 'null']", nameof(_dicDaliSensorsInstanceTypesWithSensorNumber)));

            var _nParamID = GetParameterId(400010);
            // The whole parameter is rebuilt from the dictionary, so sensors missing from it are
            // written as empty 0xFF slots.
            var _baData = CreateByteArrayFromRealSensorsInstanceTypes(_dicDaliSensorsInstanceTypesWithSensorNumber);

            ShowDebugMsg("Set found real sensors instance types...");
            ShowDebugMsgSensorsInstanceTypes(_baData);

            // The debug output runs before the write, so it is shown even when the write then
            // fails.
            if (!Parameters.SetParameterValueRaw(_baData, _nParamID))
            {
                throw new Exceptions.EtsDatabaseParameterExcpetion(_nParamID);
            }

            ShowDebugMsgNewLine();
        }

        /// <summary>
        /// Sets the found real sensors instance types to parameter 'Gefundene (reale) Sensoren - Instanztypen (Behaftet mit 0xff bei einem nicht vorhandenen (=nicht gefundenen) realen Sensor)', to the ETS's default.
        /// </summary>
        public void SetFoundRealSensorsInstanceTypesToDefault()
        {
            var _nParamID = GetParameterId(400010);
            if (!Parameters.SetParameterDefaultValue(_nParamID))
            {
                throw new Exceptions.EtsDatabaseParameterExcpetion(_nParamID);
            }
        }

        /// <summary>
        /// Sets all found real sensors instance sub infos.
        /// </summary>
        /// <param name="_dicSubInfosOfDaliSensorInstanceTypesWithSensorNumber">The fount real sensors instance sub infos.</param>
        public void SetFoundRealSensorsInstanceSubInfos(Dictionary<int, List<SubInformationOfDaliSensorInstanceType>> _dicSubInfosOfDaliSensorInstanceTypesWithSensorNumber)
        {
            if (_dicSubInfosOfDaliSensorInstanceTypesWithSensorNumber == null)
                throw new ArgumentNullException(string.Format("Argument is not valid. ['{0}' must not be 'null']", nameof(_dicSubInfosOfDaliSensorInstanceTypesWithSensorNumber)));

            var _nParamID = GetParameterId(400011);
            // Sensors missing from the dictionary are written as zero bytes, unlike instance types
            // and long addresses, which use 0xFF.
            var _baData = CreateByteArrayFromRealSensorsInstanceSubInfos(_dicSubInfosOfDaliSensorInstanceTypesWithSensorNumber);

            ShowDebugMsg("Set found real sensors sub infos...");
            ShowDebugMsgSubInfoOfSensorInstanceTypes(_baData);

            if (!Parameters.SetParameterValueRaw(_baData, _nParamID))
            {
                throw new Exceptions.EtsDatabaseParameterExcpetion(_nParamID);
            }

            ShowDebugMsgNewLine();
        }

        /// <summary>
        /// Sets the found real sensors instance sub infos to parameter 'Gefundene (reale) Sensoren - Instanztyp: Byte 1 und Byte 2',
        /// to the ETS's default.
        /// </summary>
        public void SetFoundRealSensorsInstanceSubInfosToDefault()
        {
            var _nParamID = GetParameterId(400011);
            if (!Parameters.SetParameterDefaultValue(_nParamID))
            {
                throw new Exceptions.EtsDatabaseParameterExcpetion(_nParamID);
            }
        }

        /// <summary>
        /// Sets the found real sensors long addresses.
        /// </summary>
        /// <param name="_dicSensorsLongAddressesWithSensorNumber">The fount real sensors long addresses.</param>
        public void SetFoundRealSensorsLongAddresses(Dictionary<int, uint> _dicSensorsLongAddressesWithSensorNumber)
        {
            if (_dicSensorsLongAddressesWithSensorNumber == null)
                throw new ArgumentNullException(string.Format("Argument is not valid. ['{0}' must not be 'null']", nameof(_dicSensorsLongAddressesWithSensorNumber)));

            var _nParamID = GetParameterId(400012);
            // The whole long-address parameter is replaced; any sensor not in the dictionary loses
            // its stored address.
            var _baData = CreateByteArrayFromRealSensorsLongAddresses(_dicSensorsLongAddressesWithSensorNumber);

            ShowDebugMsg("Set found real sensors long addresses...");
            ShowDebugMsgSensorsLongAddresses(_baData);

            if (!Parameters.SetParameterValueRaw(_baData, _nParamID))
            {
                throw new Exceptions.EtsDatabaseParameterExcpetion(_nParamID);
            }

            ShowDebugMsgNewLine();
        }

        /// <summary>
        /// Sets the found real sensors long addresses to parameter 'Gefundene (reale) Sensoren - Lange Adresse (=Seriennummer)',
        /// to the ETS's default.
        /// </summary>
        public void SetFoundRealSensorsLongAddressesToDefault()
        {
            var _nParamID = GetParameterId(400012);
            if (!Parameters.SetParameterDefaultValue(_nParamID))
            {
                throw new Exceptions.EtsDatabaseParameterExcpetion(_nParamID);
            }
        }
        #endregion === Public Functions (Only use it in ETS's plug-in) ===

        #region === Static Functions ===
        #region === Found Real Sensors Instance Types ===
        /// <summary>
        /// Creates the list of online found real sensors instance types from byte array.
        /// </summary>
        /// <param name="_baValue">The ets parameter data in byte array.</param>
        /// <returns>Returns the list of online found dali real sensors instance types.</returns>
        public static List<List<EnumDaliSensorInstanceType>> CreateListFromRealSensorsInstanceTypes(byte[] _baValue)
        {
            const uint u32SensorsInstanceTypesSize = DeviceSpecific.DALI_11_MAX_NUMBER_OF_SENSORS * DeviceSpecific.DALI_11_TYPES_OF_SENSORS_MAX_NUMBER_OF_SENSOR_INSTANCES;

            if (_baValue == null)
                throw new ArgumentNullException(string.Format("Argument is not valid. ['{0}' must not be 'null']", nameof(_baValue)));

            // A longer buffer is accepted and only the leading bytes are decoded; a shorter one is
            // rejected.
            if (_baValue.Length < u32SensorsInstanceTypesSize)
                throw new ArgumentOutOfRangeException(string.Format("Argument is out of range. [{0} = {1}]", nameof(_baValue.Length), _baValue.Length));

            var _liReturn = new List<List<EnumDaliSensorInstanceType>>();

            uint u32Offset = 0;
            // Each pass takes one sensor's fixed-size block of instance type bytes, so the result
            // always has DALI_11_MAX_NUMBER_OF_SENSORS entries.
            while (u32Offset < u32SensorsInstanceTypesSize)
            {
                uint u32CopySize = DeviceSpecific.DALI_11_TYPES_OF_SENSORS_MAX_NUMBER_OF_SENSOR_INSTANCES;
                var _baCopySensorInstances = new byte[u32CopySize];

                Array.Copy(_baValue, u32Offset, _baCopySensorInstances, 0, u32CopySize);

                var _liDaliSensorInstances = new List<EnumDaliSensorInstanceType>();
                for (uint z = 0; z < u32CopySize; z++)
                {
                    // Every byte is converted, including 0xFF fillers for instances that were not
                    // found.
                    var _tDaliSensorInstance = DaliSensorHelper.ToEnumDaliSensorInstanceType(_baCopySensorInstances[z]);
                    _liDaliSensorInstances.Add(_tDaliSensorInstance);
                }

                _liReturn.Add(_liDaliSensorInstances);
                u32Offset += u32CopySize;
            }

            return _liReturn;
        }

        /// <summary>
        /// Creates the byte array from list of found real sensors instance types.
        /// </summary>
        /// <param name="_dicDaliSensorInstanceTypesWithSensorNumber">The from search found real sensors instance types with sensor number).</param>
        /// <returns>Returns the byte array from list of found real sensors instance types.</returns>
        public static byte[] CreateByteArrayFromRealSensorsInstanceTypes(Dictionary<int, List<EnumDaliSensorInstanceType>> _dicDaliSensorInstanceTypesWithSensorNumber)
        {
            if (_dicDaliSensorInstanceTypesWithSensorNumber == null)
                throw new ArgumentNullException(string.Format("Argument is not valid. ['{0}' must not be 'null']", nameof(_dicDaliSensorInstanceTypesWithSensorNumber)));

            // Starting from 0xFF marks every slot as not found until a sensor's data overwrites
            // it.
            byte[] baData = CSHelper.CreateAndInitByteArray((int)(DeviceSpecific.DALI_11_MAX_NUMBER_OF_SENSORS * DeviceSpecific.DALI_11_TYPES_OF_SENSORS_MAX_NUMBER_OF_SENSOR_INSTANCES), 0xFF);

            foreach (var _prDaliSensorInstanceType in _dicDaliSensorInstanceTypesWithSensorNumber)
            {
                var _nSensorNumber = _prDaliSensorInstanceType.Key;
                var _liDaliSensorInstanceType = _prDaliSensorInstanceType.Value;
                var _baSensorInstanceType = CreateByteArrayFromRealSensorInstanceTypes(_liDaliSensorInstanceType);
                // Sensor numbers are 1-based: sensor 1 starts at offset 0 and sensor n at (n - 1)
                // times the block length. A key of 0 or above the maximum gives an offset that
                // Array.Copy rejects.
                var _nSize = (_nSensorNumber - 1) * _baSensorInstanceType.Length;

                Array.Copy(_baSensorInstanceType, 0, baData, _nSize, _baSensorInstanceType.Length);
            }

            return baData;
        }

        /// <summary>
        /// Creates the byte array from list of found real sensors instance type.
        /// </summary>
        /// <param name="_liDaliRealSensorInstanceTypes">The dali real sensors instance types.</param>
        /// <returns>Returns the byte array from list of found real sensors instance type.</returns>
        public static byte[] CreateByteArrayFromRealSensorInstanceTypes(List<EnumDaliSensorInstanceType> _liDaliRealSensorInstanceTypes)
        {
            if (_liDaliRealSensorInstanceTypes == null)
                throw new ArgumentNullException(string.Format("Argument is not valid. ['{0}' must not be 'null']", nameof(_liDaliRealSensorInstanceTypes)));

            if (_liDaliRealSensorInstanceTypes.Count > DeviceSpecific.DALI_11_TYPES_OF_SENSORS_MAX_NUMBER_OF_SENSOR_INSTANCES)
                throw new ArgumentOutOfRangeException(string.Format("Argument is out of range. [{0} = {1}]", nameof(_liDaliRealSensorInstanceTypes.Count), _liDaliRealSensorInstanceTypes.Count));

            // Each block has a fixed length, so a sensor with fewer instances keeps 0xFF in its
            // remaining positions.
            byte[] baData = CSHelper.CreateAndInitByteArray((int)DeviceSpecific.DALI_11_TYPES_OF_SENSORS_MAX_NUMBER_OF_SENSOR_INSTANCES, 0xFF);

            int nIndex = 0;
            foreach (var _eDaliSensorInstanceType in _liDaliRealSensorInstanceTypes)
            {
                byte bDaliSensorInstanceType = (byte)_eDaliSensorInstanceType;
                baData[nIndex] = bDaliSensorInstanceType;
                nIndex++;
            }

            return baData;
        }
        #endregion === Found Real Sensors Instance Types ===

        #region === Found Real Sensors Instance Sub Infos ===
        /// <summary>
        /// Creates the list of online found real sensors instance sub infos from byte array.
        /// </summary>
        /// <param name="_baValue">The ets parameter data in byte array.</param>
        /// <returns>Returns the list of online found dali real sensors instance sub infos.</returns>
        public static List<List<SubInformationOfDaliSensorInstanceType>> CreateListFromRealSensorsInstanceSubInfos(byte[] _baValue)
        {
            // The factor 2 is the two bytes per instance; it must equal the sub-information byte
            // size used elsewhere.
            const uint u32SensorsInstanceSubInfosSize = DeviceSpecific.DALI_11_MAX_NUMBER_OF_SENSORS * DeviceSpecific.DALI_11_TYPES_OF_SENSORS_MAX_NUMBER_OF_SENSOR_INSTANCES * 2;

            if (_baValue == null)
                throw new ArgumentNullException(string.Format("Argument is not valid. ['{0}' must not be 'null']", nameof(_baValue)));

            if (_baValue.Length < u32SensorsInstanceSubInfosSize)
                throw new ArgumentOutOfRangeException(string.Format("Argument is out of range. [{0} = {1}]", nameof(_baValue.Length), _baValue.Length));

            var _liReturn = new List<List<SubInformationOfDaliSensorInstanceType>>();

            uint u32Offset = 0;
            while (u32Offset < u32SensorsInstanceSubInfosSize)
            {
                // Each sensor's block holds two bytes per instance, AdditionalInfo first and then
                // Resolution.
                uint u32CopySize = DeviceSpecific.DALI_11_TYPES_OF_SENSORS_MAX_NUMBER_OF_SENSOR_INSTANCES * DeviceSpecific.DALI_11_TYPES_OF_SENSORS_SUB_INFORMATION_OF_SENSOR_INSTANCES_BYTE_MAX_SIZE;
                var _baCopySensorSubInfos = new byte[u32CopySize];

                Array.Copy(_baValue, u32Offset, _baCopySensorSubInfos, 0, u32CopySize);

                var _liDaliSensorInstanceSubInfos = new List<SubInformationOfDaliSensorInstanceType>();

                for (uint z = 0; z < u32CopySize; z++)
                {
                    // The post-increment consumes the first byte of the pair here, and the loop's
                    // own increment skips past the second, so z advances by two each pass.
                    var _bAdditionalInfo = _baCopySensorSubInfos[z++];
                    // The constructor takes the second byte before the first, so the argument
                    // order is the reverse of the byte order in the buffer.
                    var _tDaliSensorInstanceSubInfo = new SubInformationOfDaliSensorInstanceType(_baCopySensorSubInfos[z], _bAdditionalInfo);
                    _liDaliSensorInstanceSubInfos.Add(_tDaliSensorInstanceSubInfo);
                }

                _liReturn.Add(_liDaliSensorInstanceSubInfos);
                u32Offset += u32CopySize;
            }

            return _liReturn;
        }

        /// <summary>
        /// Creates the byte array from list of found real sensors instance sub infos.
        /// </summary>
        /// <param name="_dicSubInfosOfDaliSensorInstanceTypesWithSensorNumber">The from search found real sensors instance sub infos with sensor number).</param>
        /// <returns>Returns the byte array from list of found real sensors instance sub infos.</returns>
        public static byte[] CreateByteArrayFromRealSensorsInstanceSubInfos(Dictionary<int, List<SubInformationOfDaliSensorInstanceType>> _dicSubInfosOfDaliSensorInstanceTypesWithSensorNumber)
        {
            if (_dicSubInfosOfDaliSensorInstanceTypesWithSensorNumber == null)
                throw new ArgumentNullException(string.Format("Argument is not valid. ['{0}' must not be 'null']", nameof(_dicSubInfosOfDaliSensorInstanceTypesWithSensorNumber)));

            // Unused slots are zero-filled here, so a sensor with no entry reads back as zero
            // pairs rather than 0xFF.
            byte[] baData = CSHelper.CreateAndInitByteArray((int)(DeviceSpecific.DALI_11_MAX_NUMBER_OF_SENSORS * DeviceSpecific.DALI_11_TYPES_OF_SENSORS_MAX_NUMBER_OF_SENSOR_INSTANCES * DeviceSpecific.DALI_11_TYPES_OF_SENSORS_SUB_INFORMATION_OF_SENSOR_INSTANCES_BYTE_MAX_SIZE), 0);

            foreach (var _prKeyValuePair in _dicSubInfosOfDaliSensorInstanceTypesWithSensorNumber)
            {
                var _nSensorNumber = _prKeyValuePair.Key;
                var _liSubInfosOfDaliSensorInstanceTypes = _prKeyValuePair.Value;
                var _baSensorInstanceSubInfos = CreateByteArrayFromRealSensorInstanceSubInfos(_liSubInfosOfDaliSensorInstanceTypes);
                // Same 1-based placement as the instance types: sensor n starts at (n - 1) times
                // the block length.
                var _nSize = (_nSensorNumber - 1) * _baSensorInstanceSubInfos.Length;

                Array.Copy(_baSensorInstanceSubInfos, 0, baData, _nSize, _baSensorInstanceSubInfos.Length);
            }

            return baData;
        }

        /// <summary>
        /// Creates the byte array from list of found real sensors instance sub info.
        /// </summary>
        /// <param name="_liDaliRealSensorInstanceSubInfos">The dali real sensors instance sub infos .</param>
        /// <returns>Returns the byte array from list of found real sensors instance sub info.</returns>
        public static byte[] CreateByteArrayFromRealSensorInstanceSubInfos(List<SubInformationOfDaliSensorInstanceType> _liDaliRealSensorInstanceSubInfos)
        {
            if (_liDaliRealSensorInstanceSubInfos == null)
                throw new ArgumentNullException(string.Format("Argument is not valid. ['{0}' must not be 'null']", nameof(_liDaliRealSensorInstanceSubInfos)));

            if (_liDaliRealSensorInstanceSubInfos.Count > DeviceSpecific.DALI_11_TYPES_OF_SENSORS_MAX_NUMBER_OF_SENSOR_INSTANCES)
                throw new ArgumentOutOfRangeException(string.Format("Argument is out of range. [{0} = {1}]", nameof(_liDaliRealSensorInstanceSubInfos.Count), _liDaliRealSensorInstanceSubInfos.Count));

            byte[] baData = CSHelper.CreateAndInitByteArray((int)(DeviceSpecific.DALI_11_TYPES_OF_SENSORS_MAX_NUMBER_OF_SENSOR_INSTANCES * DeviceSpecific.DALI_11_TYPES_OF_SENSORS_SUB_INFORMATION_OF_SENSOR_INSTANCES_BYTE_MAX_SIZE), 0);

            int nIndex = 0;
            foreach (var _tDaliSensorInstanceSubInfo in _liDaliRealSensorInstanceSubInfos)
            {
                // The byte order must mirror the decoder: AdditionalInfo at the even index and
                // Resolution right after it.
                baData[nIndex++] = _tDaliSensorInstanceSubInfo.AdditionalInfo;
                baData[nIndex] = _tDaliSensorInstanceSubInfo.Resolution;
                nIndex++;
            }

            return baData;
        }
        #endregion === Found Real Sensors Instance Sub Infos ===

        #region === Found Real Sensors Long Addresses ===
        /// <summary>
        /// Creates the list of online found real sensors long addresses from byte array.
        /// </summary>
        /// <param name="_baValue">The ets parameter data in byte array.</param>
        /// <returns>Returns the list of online found dali real sensors long addresses.</returns>
        public static List<uint> CreateListFromRealSensorsLongAddresses(byte[] _baValue)
        {
            const uint u32SensorsLongAddressesSize = DeviceSpecific.DALI_11_MAX_NUMBER_OF_SENSORS * DeviceSpecific.DALI_11_GROUP_SENSOR_SERIAL_BYTE_MAX_ARRAY_LEN;

            if (_baValue == null)
                throw new ArgumentNullException(string.Format("Argument is not valid. ['{0}' must not be 'null']", nameof(_baValue)));

            if (_baValue.Length < u32SensorsLongAddressesSize)
                throw new ArgumentOutOfRangeException(string.Format("Argument is out of range. [{0} = {1}]", nameof(_baValue.Length), _baValue.Length));

            var _liReturn = new List<uint>();

            uint u32Offset = 0;
            // Each pass decodes one fixed-size slot, so every sensor slot yields a value, even an
            // unused 0xFF one.
            while (u32Offset < u32SensorsLongAddressesSize)
            {
                uint u32CopySize = DeviceSpecific.DALI_11_GROUP_SENSOR_SERIAL_BYTE_MAX_ARRAY_LEN;
                var _baCopySensorInstances = new byte[u32CopySize];

                Array.Copy(_baValue, u32Offset, _baCopySensorInstances, 0, u32CopySize);

                // The same byte-order flag is used as in To3ByteArray, so decoding what was
                // written returns the original addresses.
                uint u32LongAddress = CSHelper.ToUInt32(_baCopySensorInstances, false);
                _liReturn.Add(u32LongAddress);
                u32Offset += u32CopySize;
            }

            return _liReturn;
        }

        /// <summary>
        /// Creates the byte array from list of found real sensors long addresses.
        /// </summary>
        /// <param name="_dicLongAddressesWithSensorNumber">The from search found real sensors long addresses with sensor number).</param>
        /// <returns>Returns the byte array from list of found real sensors long addresses.</returns>
        public static byte[] CreateByteArrayFromRealSensorsLongAddresses(Dictionary<int, uint> _dicLongAddressesWithSensorNumber)
        {
            if (_dicLongAddressesWithSensorNumber == null)
                throw new ArgumentNullException(string.Format("Argument is not valid. ['{0}' must not be 'null']", nameof(_dicLongAddressesWithSensorNumber)));

            // 0xFF marks a slot with no found sensor.
            byte[] baData = CSHelper.CreateAndInitByteArrayWith0xFF((int)(DeviceSpecific.DALI_11_MAX_NUMBER_OF_SENSORS * DeviceSpecific.DALI_11_GROUP_SENSOR_SERIAL_BYTE_MAX_ARRAY_LEN));

            foreach (var _prSensorData in _dicLongAddressesWithSensorNumber)
            {
                var _nSensorNumber = _prSensorData.Key;
                var _u32LongAddress = _prSensorData.Value;
                // Only three bytes of the uint are stored, so any value in the top byte is not
                // written.
                var _baLongAddress = CSHelper.To3ByteArray(_u32LongAddress, false);
                // Sensor n is written at offset (n - 1) times 3; for example, sensor 2 occupies
                // bytes 3 to 5.
                var _nSize = (_nSensorNumber - 1) * _baLongAddress.Length;

                Array.Copy(_baLongAddress, 0, baData, _nSize, _baLongAddress.Length);
            }

            return baData;
        }
        #endregion === Found Real Sensors Long Addresses ===
        #endregion === Static Functions ===

        #region === Private Functions ===
        #region === FOR DEBUGGING (Only if you have a serial debug helper) ===
        private void ShowDebugMsgSensorsInstanceTypes(byte[] _baSensorsInstanceTypes)
        {
            // Rows are one sensor wide, so each printed line holds one sensor's instance types.
            ShowDebugMsgByteArrayData(_baSensorsInstanceTypes, (int)DeviceSpecific.DALI_11_TYPES_OF_SENSORS_MAX_NUMBER_OF_SENSOR_INSTANCES);
        }

        private void ShowDebugMsgSensorsLongAddresses(byte[] _baSensorsLongAddresses)
        {
            ShowDebugMsgByteArrayData(_baSensorsLongAddresses, (int)DeviceSpecific.DALI_11_GROUP_SENSOR_SERIAL_BYTE_MAX_ARRAY_LEN);
        }

        private void ShowDebugMsgSubInfoOfSensorInstanceTypes(byte[] _baSensorsSubInfoOfSensorInstanceTypes)
        {
            ShowDebugMsgByteArrayData(_baSensorsSubInfoOfSensorInstanceTypes, (int)(DeviceSpecific.DALI_11_TYPES_OF_SENSORS_MAX_NUMBER_OF_SENSOR_INSTANCES * DeviceSpecific.DALI_11_TYPES_OF_SENSORS_SUB_INFORMATION_OF_SENSOR_INSTANCES_BYTE_MAX_SIZE));
        }

        /// <summary>
        /// Intentionally empty, so every ShowDebugMsg call through this helper produces no output.
        /// </summary>
        private void ShowDebugMsgByteArrayData(byte[] _baData, int _nNumberOfOctetsPerRow)
        {
        }
        #endregion === FOR DEBUGGING (Only if you have a serial debug helper) ===
        #endregion === Private Functions ===
    }
}
