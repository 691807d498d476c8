using System;
using System.Collections.Generic;

namespace Dratalix.CS.DaliGwDca
{
    /// <summary>
    /// Device parameter dali commissioning device search: the device types (64 x 10 bytes, 0xFF
    /// fill), their sub infos (64 x 10 bytes, 0 fill) and the long addresses (64 x 3 bytes, 0xFF
    /// fill) of the control gears found by the last search, each keyed by EVG number 1..64.
    /// </summary>
    public class DeviceParameterDaliCommissioningDeviceSearch : DeviceParameterDaliSystemBase, IDeviceParameterDaliCommissioningDeviceSearch, ICanFireDebugMsgEvent
    {
        private const uint nPARA_ID_DEVICE_TYPES = 90070;
        private const uint nPARA_ID_SUB_INFOS = 90071;
        private const uint nPARA_ID_LONG_ADDRESSES = 90072;

        /// <summary>
        /// Gets the found real devices device types.
        /// </summary>
        public List<List<EnumDaliDeviceType>> FoundRealDevicesDeviceTypes
        {
            // Each access decodes the raw parameter again and returns a fresh list.
            get { return CreateListFromRealDevicesDeviceTypes(GetParameterValueRaw(nPARA_ID_DEVICE_TYPES, DbConst.nSIZEOF_COMMISSIONING_REALDEVICE_DEVICE_TYPES)); }
        }

        /// <summary>
        /// Gets the found real devices sub infos.
        /// </summary>
        public List<List<SubInformationOfDaliDeviceType>> FoundRealDevicesSubInfos
        {
            get { return CreateListFromRealDevicesSubInfos(GetParameterValueRaw(nPARA_ID_SUB_INFOS, DbConst.nSIZEOF_COMMISSIONING_REALDEVICE_SUB_INFOS)); }
        }

        /// <summary>
        /// Gets the found real devices long addresses.
        /// </summary>
        public List<uint> FoundRealDevicesLongAddresses
        {
            // One entry per device slot, including unused slots (0xFFFFFF).
            get { return CreateListFromRealDevicesLongAddresses(GetParameterValueRaw(nPARA_ID_LONG_ADDRESSES, DbConst.nSIZEOF_COMMISSIONING_REALDEVICE_LONG_ADDRESSES)); }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="DeviceParameterDaliCommissioningDeviceSearch"/> class.
        /// </summary>
        /// <param name="_parameterManager">ETS's parameter manager object.(Use only inside the ETS's plug-in)</param>
        /// <param name="_nSystemNumber">System number.</param>
        public DeviceParameterDaliCommissioningDeviceSearch(IParameterManager _parameterManager, uint _nSystemNumber) : base(_parameterManager, _nSystemNumber, 30_000)
        {

        }

        private byte[] GetParameterValueRaw(uint _nParameterId, uint _nSize)
        {
            var _nParamID = GetParameterId(_nParameterId);
            var _baReturn = Parameters.GetParameterValueRaw(_nSize, _nParamID);
            if (_baReturn == null)
            {
                throw new Exceptions.EtsDatabaseParameterExcpetion(_nParamID);
            }
            return _baReturn;
        }

        private void SetParameterValueRaw(uint _nParameterId, byte[] _baData)
        {
            var _nParamID = GetParameterId(_nParameterId);
            if (!Parameters.SetParameterValueRaw(_baData, _nParamID))
            {
                throw new Exceptions.EtsDatabaseParameterExcpetion(_nParamID);
            }
        }

        private void SetParameterDefaultValue(uint _nParameterId)
        {
            var _nParamID = GetParameterId(_nParameterId);
            if (!Parameters.SetParameterDefaultValue(_nParamID))
            {
                throw new Exceptions.EtsDatabaseParameterExcpetion(_nParamID);
            }
        }

        /// <summary>
        /// Determines whether the found real devices long addresses have changed.
        /// </summary>
        /// <param name="_dicLongAddressesWithEvgNumber">The new long addresses keyed by EVG number.</param>
        /// <returns><c>true</c> if the stored long addresses differ; otherwise, <c>false</c>.</returns>
        public bool HasChangedFoundRealDevicesLongAddresses(Dictionary<int, uint> _dicLongAddressesWithEvgNumber)
        {
            if (_dicLongAddressesWithEvgNumber == null)
                throw new ArgumentNullException(string.Format("Argument is not valid. ['{0}' must not be 'null']", nameof(_dicLongAddressesWithEvgNumber)));

            // The new data is encoded exactly as it would be written, so a byte-for-byte comparison
            // of the full parameter finds any change, including a device that is gone.
            var _baNewLongAddresses = CreateByteArrayFromRealDevicesLongAddresses(_dicLongAddressesWithEvgNumber);
            var _baCurLongAddresses = GetParameterValueRaw(nPARA_ID_LONG_ADDRESSES, DbConst.nSIZEOF_COMMISSIONING_REALDEVICE_LONG_ADDRESSES);

            return !CSHelper.ArraysEqual(_baCurLongAddresses, _baNewLongAddresses, false);
        }

        /// <summary>
        /// Resets all the parameters to ETS's default.
        /// </summary>
        public void ResetToDefault()
        {
            SetFoundRealDevicesDeviceTypesToDefault();
            SetFoundRealDevicesSubInfosToDefault();
            SetFoundRealDevicesLongAddressesToDefault();
        }

        #region === Public Functions (Only use it in ETS's plug-in) ===
        /// <summary>
        /// Sets the device types of all found real devices; devices missing from the dictionary get
        /// empty 0xFF slots.
        /// </summary>
        public void SetFoundRealDevicesDeviceTypes(Dictionary<int, List<EnumDaliDeviceType>> _dicDaliDeviceTypesWithEvgNumber)
        {
            if (_dicDaliDeviceTypesWithEvgNumber == null)
                throw new ArgumentNullException(string.Format("Argument is not valid. ['{0}' must not be 'null']", nameof(_dicDaliDeviceTypesWithEvgNumber)));

            ShowDebugMsg("Set found real devices device types...");
            SetParameterValueRaw(nPARA_ID_DEVICE_TYPES, CreateByteArrayFromRealDevicesDeviceTypes(_dicDaliDeviceTypesWithEvgNumber));
            ShowDebugMsgNewLine();
        }

        public void SetFoundRealDevicesDeviceTypesToDefault()
        {
            SetParameterDefaultValue(nPARA_ID_DEVICE_TYPES);
        }

        /// <summary>
        /// Sets the sub infos of all found real devices; devices missing from the dictionary get
        /// zero slots.
        /// </summary>
        public void SetFoundRealDevicesSubInfos(Dictionary<int, List<SubInformationOfDaliDeviceType>> _dicSubInfosOfDaliDeviceTypesWithEvgNumber)
        {
            if (_dicSubInfosOfDaliDeviceTypesWithEvgNumber == null)
                throw new ArgumentNullException(string.Format("Argument is not valid. ['{0}' must not be 'null']", nameof(_dicSubInfosOfDaliDeviceTypesWithEvgNumber)));

            ShowDebugMsg("Set found real devices sub infos...");
            SetParameterValueRaw(nPARA_ID_SUB_INFOS, CreateByteArrayFromRealDevicesSubInfos(_dicSubInfosOfDaliDeviceTypesWithEvgNumber));
            ShowDebugMsgNewLine();
        }

        public void SetFoundRealDevicesSubInfosToDefault()
        {
            SetParameterDefaultValue(nPARA_ID_SUB_INFOS);
        }

        /// <summary>
        /// Sets the long addresses of all found real devices; devices missing from the dictionary
        /// get empty 0xFF slots.
        /// </summary>
        public void SetFoundRealDevicesLongAddresses(Dictionary<int, uint> _dicLongAddressesWithEvgNumber)
        {
            if (_dicLongAddressesWithEvgNumber == null)
                throw new ArgumentNullException(string.Format("Argument is not valid. ['{0}' must not be 'null']", nameof(_dicLongAddressesWithEvgNumber)));

            ShowDebugMsg("Set found real devices long addresses...");
            SetParameterValueRaw(nPARA_ID_LONG_ADDRESSES, CreateByteArrayFromRealDevicesLongAddresses(_dicLongAddressesWithEvgNumber));
            ShowDebugMsgNewLine();
        }

        public void SetFoundRealDevicesLongAddressesToDefault()
        {
            SetParameterDefaultValue(nPARA_ID_LONG_ADDRESSES);
        }
        #endregion === Public Functions (Only use it in ETS's plug-in) ===

        #region === Static Functions ===
        /// <summary>
        /// One list of 10 device types per EVG slot 1..64.
        /// </summary>
        public static List<List<EnumDaliDeviceType>> CreateListFromRealDevicesDeviceTypes(byte[] _baValue)
        {
            var _liReturn = new List<List<EnumDaliDeviceType>>();
            foreach (var _baSlot in SplitIntoSlots(_baValue, DbConst.nSIZEOF_COMMISSIONING_REALDEVICE_DEVICE_TYPE))
            {
                _liReturn.Add(DeviceParameterDaliRealDevice.CreateListOfDeviceTypesFromByteArray(_baSlot));
            }
            return _liReturn;
        }

        /// <summary>
        /// One list of 10 sub infos per EVG slot 1..64.
        /// </summary>
        public static List<List<SubInformationOfDaliDeviceType>> CreateListFromRealDevicesSubInfos(byte[] _baValue)
        {
            var _liReturn = new List<List<SubInformationOfDaliDeviceType>>();
            foreach (var _baSlot in SplitIntoSlots(_baValue, DbConst.nSIZEOF_COMMISSIONING_REALDEVICE_SUB_INFO))
            {
                _liReturn.Add(DeviceParameterDaliRealDevice.CreateListOfSubInfosFromByteArray(_baSlot));
            }
            return _liReturn;
        }

        /// <summary>
        /// One long address per EVG slot 1..64, read from 3 bytes with the most significant byte
        /// first.
        /// </summary>
        public static List<uint> CreateListFromRealDevicesLongAddresses(byte[] _baValue)
        {
            var _liReturn = new List<uint>();
            foreach (var _baSlot in SplitIntoSlots(_baValue, DbConst.nSIZEOF_COMMISSIONING_REALDEVICE_LONG_ADDRESS))
            {
                _liReturn.Add(CSHelper.ToUInt32(_baSlot, false));
            }
            return _liReturn;
        }

        public static byte[] CreateByteArrayFromRealDevicesDeviceTypes(Dictionary<int, List<EnumDaliDeviceType>> _dicDaliDeviceTypesWithEvgNumber)
        {
            byte[] baData = CSHelper.CreateAndInitByteArrayWith0xFF((int)DbConst.nSIZEOF_COMMISSIONING_REALDEVICE_DEVICE_TYPES);

            foreach (var _prDaliDeviceTypes in _dicDaliDeviceTypesWithEvgNumber)
            {
                CopyIntoSlot(DeviceParameterDaliRealDevice.CreateByteArrayFromDeviceTypes(_prDaliDeviceTypes.Value), baData, _prDaliDeviceTypes.Key);
            }
            return baData;
        }

        public static byte[] CreateByteArrayFromRealDevicesSubInfos(Dictionary<int, List<SubInformationOfDaliDeviceType>> _dicSubInfosOfDaliDeviceTypesWithEvgNumber)
        {
            byte[] baData = CSHelper.CreateAndInitByteArrayWithZero((int)DbConst.nSIZEOF_COMMISSIONING_REALDEVICE_SUB_INFOS);

            foreach (var _prSubInfos in _dicSubInfosOfDaliDeviceTypesWithEvgNumber)
            {
                CopyIntoSlot(DeviceParameterDaliRealDevice.CreateByteArrayFromSubInfos(_prSubInfos.Value), baData, _prSubInfos.Key);
            }
            return baData;
        }

        public static byte[] CreateByteArrayFromRealDevicesLongAddresses(Dictionary<int, uint> _dicLongAddressesWithEvgNumber)
        {
            byte[] baData = CSHelper.CreateAndInitByteArrayWith0xFF((int)DbConst.nSIZEOF_COMMISSIONING_REALDEVICE_LONG_ADDRESSES);

            foreach (var _prLongAddress in _dicLongAddressesWithEvgNumber)
            {
                // Only three bytes of the uint are stored.
                CopyIntoSlot(CSHelper.To3ByteArray(_prLongAddress.Value, false), baData, _prLongAddress.Key);
            }
            return baData;
        }

        /// <summary>
        /// EVG numbers are 1-based: EVG n starts at (n - 1) times the slot length.
        /// </summary>
        private static void CopyIntoSlot(byte[] _baSlot, byte[] _baData, int _nEvgNumber)
        {
            if (_nEvgNumber < DaliConst.bEVG_NO_MIN || _nEvgNumber > DaliConst.bEVG_NO_MAX)
                throw new ArgumentOutOfRangeException(string.Format("Argument is out of range. [{0} = {1}]", nameof(_nEvgNumber), _nEvgNumber));

            Array.Copy(_baSlot, 0, _baData, (_nEvgNumber - 1) * _baSlot.Length, _baSlot.Length);
        }

        private static List<byte[]> SplitIntoSlots(byte[] _baValue, uint _nSlotSize)
        {
            if (_baValue == null)
                throw new ArgumentNullException(string.Format("Argument is not valid. ['{0}' must not be 'null']", nameof(_baValue)));

            if (_baValue.Length < DaliConst.nDALI_EVGS_MAX * _nSlotSize)
                throw new ArgumentOutOfRangeException(string.Format("Argument is out of range. [{0} = {1}]", nameof(_baValue.Length), _baValue.Length));

            var _liSlots = new List<byte[]>();
            for (uint n = 0; n < DaliConst.nDALI_EVGS_MAX; n++)
            {
                var _baSlot = new byte[_nSlotSize];
                Array.Copy(_baValue, n * _nSlotSize, _baSlot, 0, _nSlotSize);
                _liSlots.Add(_baSlot);
            }
            return _liSlots;
        }
        #endregion === Static Functions ===
    }
}
