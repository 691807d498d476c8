using System;
using System.Collections.Generic;
using System.Linq;
using Dratalix.Knx.Ets.Common.Types;
using Dratalix.Knx.Ets.Sdk.Network;
using Enumerations = Dratalix.Knx.Ets.Common.Types.Enumerations;
using PropType = Dratalix.Knx.Ets.Common.Types.Enumerations.PropType;

namespace Dratalix.CS.DaliGwDca
{
    /// <summary>
    /// Static wrappers around the DALI system interface object of the gateway. Commissioning,
    /// addresses, group assignments, project ID, device types and control device instances go
    /// through property reads and writes, while test functions go through function properties.
    /// Every method takes the object index from the caller and only adds the property ID and the
    /// byte layout.
    /// </summary>
    public static class CSPropertyAccessDaliSystem
    {
        #region bObjects
        public const byte bPID_DALI_COMMISSIONING = 0xD1;
        public const byte bPID_DALI_EVG_ADDRESSES = 0xD2;
        public const byte bPID_DALI_EVG_GROUPASSIGNMENTS = 0xD3;
        public const byte bPID_DALI_PROJECT_DEVICE_ID = 0xD4;
        public const byte bPID_DALI_TEST = 0xD5;
        public const byte bPID_DALI_DEVICETYPES = 0xD6;
        public const byte bPID_DALI_DEVICETYPES_SUBINFORMATION = 0xD7;
        public const byte bPID_DALI_CONTROL_DEVICE_ADDRESSES = 0xD8;
        public const byte bPID_DALI_CONTROL_DEVICE_INSTANCE_TYPES = 0xD9;
        public const byte bPID_DALI_CONTROL_DEVICE_INSTANCE_TYPES_SUBINFORMATION = 0xDA;

        /// <summary>
        /// Refer to XVL_SPEC_38-44 'Returned bytes' (ErrorCodes)without ErrorCodes of function block (ETR-a_DaliSystem.txt)
        /// </summary>
        public const byte bERROR_INVALID_FUNCTION_PROPERTY_ACCESS = 0xFD;
        /// <summary>
        /// Refer to XVL_SPEC_38-44 'Returned bytes' (ErrorCodes)without ErrorCodes of function block (ETR-a_DaliSystem.txt)
        /// </summary>
        public const byte bERROR_INVALID_FUNCTION_CALL = 0xFF;

        #region DaliCommissioning
        #region Functions
        public const Byte bFUNC_IDLE = 0x00;
        public const Byte bFUNC_SEARCH_DALI_EVGS = 0x01;
        public const Byte bFUNC_DELETE_GROUPASSIGNMENTS = 0x02;
        public const Byte bFUNC_UPDATE_GROUPASSIGNMENTS = 0x03;
        public const Byte bFUNC_UPDATE_SHORTADDRESSES = 0x04;
        public const Byte bFUNC_RESET_DALI_EVGS = 0x05;
        public const Byte bFUNC_LOCK = 0x06;

        public const Byte bFUNC_SEARCH_DALI_CONTROL_DEVICES = 0x09;
        public const Byte bFUNC_RESET_DALI_CONTROL_DEVICES = 0x0B;
        #endregion Funtions
        #endregion DaliCommissioning

        #region DaliTest
        #region Functions
        public const Byte bFUNC_SWITCH_SELECTED_EVGS = 0x01;
        public const Byte bFUNC_BLINK_SELECTED_EVGS = 0x02;
        public const Byte bFUNC_EMERGENCY_IDENTIFICATION_MODE_SELECTED_EVGS = 0x03;
        public const Byte bFUNC_SWITCH_EVG = 0x0A;
        public const Byte bFUNC_SET_EVG_BRIGHTNESS = 0x0C;
        public const Byte bFUNC_READ_EVG_BRIGHTNESS = 0x0D;
        public const Byte bFUNC_READ_EVG_STATE = 0x0E;
        public const Byte bFUNC_SET_EVG_COLOUR_TEMP_AND_BRIGHTNESS = 0x0F;
        public const Byte bFUNC_READ_EVG_COLOUR_TEMP = 0x10;
        public const Byte bFUNC_SET_EVG_COLOUR_AND_BRIGHTNESS = 0x11;
        public const Byte bFUNC_READ_EVG_COLOUR = 0x12;

        public const Byte bFUNC_SWITCH_CHANNEL = 0x14;
        public const Byte bFUNC_SET_CHANNEL_BRIGHTNESS = 0x16;
        public const Byte bFUNC_READ_CHANNEL_BRIGHTNESS = 0x17;
        public const Byte bFUNC_DIMM_CHANNEL = 0x18;
        public const Byte bFUNC_SET_CHANNEL_COLOUR_TEMP_AND_BRIGHTNESS = 0x19;
        public const Byte bFUNC_READ_CHANNEL_COLOUR_TEMP = 0x1A;
        public const Byte bFUNC_SET_CHANNEL_COLOUR_AND_BRIGHTNESS = 0x1B;
        public const Byte bFUNC_READ_CHANNEL_COLOUR = 0x1C;

        /// <summary>
        /// <para>Activate a DALI scene.</para>
        /// <para>(v1.4.0 and upwards)</para>
        /// </summary>
        public const Byte bFUNC_ACTIVATE_SCENE = 0x28;

        /// <summary>
        /// <para>Learn a DALI scene.</para>
        /// <para>(v1.4.0 and upwards)</para>
        /// </summary>
        public const Byte bFUNC_LEARN_SCENE = 0x29;

        public const Byte bFUNC_IDENTIFY_SELECTED_CONTROL_DEVICES = 0x50;
        #endregion Functions
        #endregion DaliTest


        /// <summary>
        /// Sizes of the properties as PDT types. Reads derive their byte counts from these types.
        /// </summary>
        public const PropType ptPDT_DALI_TEST = PropType.PDT_GENERIC_10;
        public const PropType ptPDT_DEVICE_TYPE = PropType.PDT_GENERIC_10;
        public const PropType ptPDT_DEVICE_TYPE_SUB_INFO = PropType.PDT_GENERIC_10;
        public const PropType ptPDT_GROUPASSIGNMENTS = PropType.PDT_GENERIC_08;
        public const PropType ptPDT_LONG_ADDRESS = PropType.PDT_GENERIC_03;
        public const PropType ptPDT_PROJECT_DEVICE_ID = PropType.PDT_GENERIC_06;

        public const PropType ptPDT_CONTROL_DEVICE_INSTANCE_TYPE = PropType.PDT_GENERIC_01;
        /// <summary>
        /// Real sub information.
        /// SubInfo byte 0: bit00 = Absolute mask, bit01 = Relative mask, bit02 = Incremental, bit03...bit07 = RESERVED
        /// </summary>
        public const PropType ptPDT_CONTROL_DEVICE_INSTANCE_TYPE_SUB_INFO = PropType.PDT_GENERIC_02;
        #endregion bObjects

        #region DaliCommissioning
        private static void CheckReadPropertyDaliCommissioningResult(PropType _ePropertyType, byte[] _baReceivedData)
        {
            uint uiByteCountForReadAccess = _ePropertyType.GetByteCountForReadAccess();

            // A reply shorter than one element is returned to the caller unchecked.
            if (_baReceivedData.Length < uiByteCountForReadAccess) return;

            // The first byte of the reply carries the status of the commissioning function. Only
            // the invalid-call code is turned into an exception, and every other value is returned
            // as data.
            byte bErrorCode = _baReceivedData[0];
            switch (bErrorCode)
            {
                case bERROR_INVALID_FUNCTION_CALL:
                    // Everything after the status byte is attached to the exception as returned
                    // bytes. For a one-byte reply this is an empty array.
                    int nDataLengthOfErrorCode = _baReceivedData.Length - 1;
                    byte[] baReturnedBytes = new byte[nDataLengthOfErrorCode];
                    Array.Copy(_baReceivedData, 1, baReturnedBytes, 0, nDataLengthOfErrorCode);
                    throw new Exceptions.InvalidGatewayFunctionCallException(
                        EnumGatewayFunctionType.DaliSystemDaliCommissioning, bErrorCode, bErrorCode, baReturnedBytes);
            }
        }

        /// <summary>
        /// Get error code from returned bytes (after WriteProperty).
        /// </summary>
        /// <param name="_baReturnedBytes"></param>
        /// <returns>Error code.</returns>
        public static byte GetDaliCommissioningErrorCode(byte[] _baReturnedBytes)
        {
            // For commissioning, the error code is the third byte of the returned data.
            return GetErrorCodeFromReturnedBytes(_baReturnedBytes, 2);
        }

        public static byte[] ReadPropertyDaliCommissioning(IDeviceManagement _devMgmnt, byte _bObjectIndex)
        {
            #region check
            if (_devMgmnt == null) throw new ArgumentNullException(
                string.Format("Argument is not valid. ['{0}' must not be 'null']", "_devMgmnt"));
            #endregion check

            // The commissioning property is one PDT_GENERIC_04 element at index 1, read here and
            // written by the function commands.
            byte bObjId = bPID_DALI_COMMISSIONING;
            Enumerations.PropType ePropType = PropType.PDT_GENERIC_04;
            ushort wStartElem = 1;
            ushort wNumElem = 1;
            //Read
            byte[] baReceivedData = CSPropertyAccess.ReadProperty(_devMgmnt,
                _bObjectIndex, bObjId, ePropType, wStartElem, wNumElem);
            CheckReadPropertyDaliCommissioningResult(ePropType, baReceivedData);
            return baReceivedData;
        }
        private static void WritePropertyDaliCommissioning(IDeviceManagement _devMgmnt, byte _bObjectIndex, byte[] _baData)
        {
            #region check
            if (_devMgmnt == null) throw new ArgumentNullException(
                string.Format("Argument is not valid. ['{0}' must not be 'null']", "_devMgmnt"));
            #endregion check

            // The commissioning property is one PDT_GENERIC_04 element at index 1, read here and
            // written by the function commands.
            byte bObjId = bPID_DALI_COMMISSIONING;
            Enumerations.PropType ePropType = PropType.PDT_GENERIC_04;
            ushort wStartElem = 1;
            ushort wNumElem = 1;
            //Write
            CSPropertyAccess.WriteProperty(_devMgmnt, _bObjectIndex,
                bObjId, ePropType, wStartElem, wNumElem, _baData);
        }
        public static void WritePropertySearchDaliEvgs(IDeviceManagement _devMgmnt, byte _bObjectIndex,
            bool _fCompatibilityMode, bool _fPartialCommissioning, bool _fAdaptionBrightness)
        {
            #region check
            if (_devMgmnt == null) throw new ArgumentNullException(
                string.Format("Argument is not valid. ['{0}' must not be 'null']", "_devMgmnt"));
            #endregion check

            // Builds the search extension byte: bit 0 compatibility mode, bit 1 partial
            // commissioning, bit 2 brightness adaption. E.g. all three true gives 0x07 and only
            // partial commissioning gives 0x02.
            int nCompatibilityMode = Convert.ToInt32(_fCompatibilityMode);
            int nPartialCommissioning = Convert.ToInt32(_fPartialCommissioning) << 1;
            int nAdaptionBrightness = Convert.ToInt32(_fAdaptionBrightness) << 2;
            byte bExt = (byte)(nCompatibilityMode | nPartialCommissioning | nAdaptionBrightness);

            // Commissioning commands are always four bytes: the function, then three parameter
            // bytes that are zero when unused.
            byte[] baData = new byte[] { bFUNC_SEARCH_DALI_EVGS, bExt, 0x00, 0x00 };
            WritePropertyDaliCommissioning(_devMgmnt, _bObjectIndex, baData);
        }
        public static void WritePropertyDeleteGroupAssignments(IDeviceManagement _devMgmnt, byte _bObjectIndex)
        {
            #region check
            if (_devMgmnt == null) throw new ArgumentNullException(
                string.Format("Argument is not valid. ['{0}' must not be 'null']", "_devMgmnt"));
            #endregion check

            byte[] baData = new byte[] { bFUNC_DELETE_GROUPASSIGNMENTS, 0x00, 0x00, 0x00 };
            WritePropertyDaliCommissioning(_devMgmnt, _bObjectIndex, baData);
        }
        /// <summary>
        /// Update EVG group assignments.
        /// </summary>
        /// <param name="_devMgmnt">Device management</param>
        /// <param name="_bObjectIndex">Object index</param>
        /// <param name="_bEvgNumber">1..64 or 255 for all EVGs</param>
        public static void WritePropertyUpdateEvgGroupAssignments(IDeviceManagement _devMgmnt, byte _bObjectIndex, byte _bEvgNumber)
        {
            #region check
            if (_devMgmnt == null) throw new ArgumentNullException(
                string.Format("Argument is not valid. ['{0}' must not be 'null']", "_devMgmnt"));

            // 0xFF addresses all EVGs. Any other value must be a single EVG number from 1 to 64.
            if (_bEvgNumber != 0xFF) if (_bEvgNumber < 0x01 || _bEvgNumber > 64) throw new ArgumentOutOfRangeException(
                string.Format("Argument is out of range. [{0} = {1}]", "_bEvgNumber", _bEvgNumber));
            #endregion check

            byte[] baData = new byte[] { bFUNC_UPDATE_GROUPASSIGNMENTS, _bEvgNumber, 0x00, 0x00 };
            WritePropertyDaliCommissioning(_devMgmnt, _bObjectIndex, baData);
        }
        /// <summary>
        /// Update EVG short address assignments.
        /// </summary>
        /// <param name="_devMgmnt">Device management</param>
        /// <param name="_bObjectIndex">Object index</param>
        /// <param name="_bEvgNumber">1..64 or 255 for all EVGs</param>
        public static void WritePropertyUpdateEvgShortAddressAssignments(IDeviceManagement _devMgmnt, byte _bObjectIndex,
            byte _bEvgNumber, bool _fCompatibilityMode)
        {
            #region check
            if (_devMgmnt == null) throw new ArgumentNullException(
                string.Format("Argument is not valid. ['{0}' must not be 'null']", "_devMgmnt"));

            // 0xFF addresses all EVGs. Any other value must be a single EVG number from 1 to 64.
            if (_bEvgNumber != 0xFF) if (_bEvgNumber < 0x01 || _bEvgNumber > 64) throw new ArgumentOutOfRangeException(
                string.Format("Argument is out of range. [{0} = {1}]", "_bEvgNumber", _bEvgNumber));
            #endregion check

            byte bCompatibilityMode = Convert.ToByte(_fCompatibilityMode);
            // The compatibility flag goes in the third byte as 0 or 1.
            byte[] baData = new byte[] { bFUNC_UPDATE_SHORTADDRESSES, _bEvgNumber, bCompatibilityMode, 0x00 };
            WritePropertyDaliCommissioning(_devMgmnt, _bObjectIndex, baData);
        }
        public static void WritePropertyResetDaliEvgs(IDeviceManagement _devMgmnt, byte _bObjectIndex)
        {
            #region check
            if (_devMgmnt == null) throw new ArgumentNullException(
                string.Format("Argument is not valid. ['{0}' must not be 'null']", "_devMgmnt"));
            #endregion check

            byte[] baData = new byte[] { bFUNC_RESET_DALI_EVGS, 0x00, 0x00, 0x00 };
            WritePropertyDaliCommissioning(_devMgmnt, _bObjectIndex, baData);
        }
        public static void WritePropertyLock(IDeviceManagement _devMgmnt, byte _bObjectIndex,
            EnumLock _eLock)
        {
            #region check
            if (_devMgmnt == null) throw new ArgumentNullException(
                string.Format("Argument is not valid. ['{0}' must not be 'null']", "_devMgmnt"));
            #endregion check

            // Lock state is carried in the last byte, and the middle bytes stay zero.
            byte[] baData = new byte[] { bFUNC_LOCK, 0x00, 0x00, (byte)_eLock };
            WritePropertyDaliCommissioning(_devMgmnt, _bObjectIndex, baData);
        }

        public static void WritePropertySearchDaliControlDevices(IDeviceManagement _devMgmnt, byte _bObjectIndex,
            bool _fPartialCommissioning)
        {
            #region check
            if (_devMgmnt == null) throw new ArgumentNullException(
                string.Format("Argument is not valid. ['{0}' must not be 'null']", "_devMgmnt"));
            #endregion check

            // Partial commissioning becomes 0 or 1 in the second byte.
            byte bExt = Convert.ToByte(_fPartialCommissioning);

            byte[] baData = new byte[] { bFUNC_SEARCH_DALI_CONTROL_DEVICES, bExt, 0x00, 0x00 };
            WritePropertyDaliCommissioning(_devMgmnt, _bObjectIndex, baData);
        }
        public static void WritePropertyResetDaliControlDevices(IDeviceManagement _devMgmnt, byte _bObjectIndex)
        {
            #region check
            if (_devMgmnt == null) throw new ArgumentNullException(
                string.Format("Argument is not valid. ['{0}' must not be 'null']", "_devMgmnt"));
            #endregion check

            byte[] baData = new byte[] { bFUNC_RESET_DALI_CONTROL_DEVICES, 0x00, 0x00, 0x00 };
            WritePropertyDaliCommissioning(_devMgmnt, _bObjectIndex, baData);
        }
        #endregion DaliCommissioning

        #region DaliEvgAddresses
        private static byte[] ReadPropertyLongAddresses(IDeviceManagement _devMgmnt, byte _bObjectIndex,
            UInt16 _wStartElement, UInt16 _wCount = 1)
        {
            #region check
            if (_devMgmnt == null) throw new ArgumentNullException(
                string.Format("Argument is not valid. ['{0}' must not be 'null']", "_devMgmnt"));
            #endregion check

            byte bObjId = bPID_DALI_EVG_ADDRESSES;
            Enumerations.PropType ePropType = PropType.PDT_GENERIC_03;
            //Read
            return CSPropertyAccess.ReadProperty(_devMgmnt, _bObjectIndex, bObjId, ePropType, _wStartElement, _wCount);
        }
        public static void WritePropertyLongAddresses(IDeviceManagement _devMgmnt, byte _bObjectIndex,
            UInt16 _wStartElement, UInt16 _wCount, byte[] _baLongAddresses)
        {
            #region check
            if (_devMgmnt == null) throw
                    new ArgumentNullException(string.Format("Argument is not valid. ['{0}' must not be 'null']", "_devMgmnt"));
            #endregion check

            byte bObjId = bPID_DALI_EVG_ADDRESSES;
            Enumerations.PropType ePropType = PropType.PDT_GENERIC_03;
            //Write
            CSPropertyAccess.WriteProperty(_devMgmnt, _bObjectIndex, bObjId, ePropType,
                _wStartElement, _wCount, _baLongAddresses);
        }
        public static Dictionary<int, uint> GetLongAdressesOfDaliDevices(ILogger _log, IDeviceManagement _devMgmnt,
            EnumIntObjectDaliSystem _eIntObjectDaliSystem)
        {
            // Keys are EVG numbers from 1 to 64, and values are the long addresses below
            // DaliMasterAddress.
            Dictionary<int, uint> _dicLongAddressesWithEvgNumber = new Dictionary<int, uint>();

            UInt16 wStartElement = 1;
            UInt16 wCount = 64;
            byte bDataLengthForOneItem = PropType.PDT_GENERIC_03.GetByteCountForReadAccess();

            int nEvgNumber = wStartElement;
            // With a start of 1 and a count of 64, this runs exactly once for elements 1..64.
            // After the increment the start is 65, and 65 + 64 - 1 exceeds 64, so the loop ends. A
            // smaller wCount would read the 64 entries in several chunks, but only if 64 is a
            // multiple of it.
            while (wStartElement + wCount - 1 <= 64)
            {
                byte[] baReadResult = ReadPropertyLongAddresses(_devMgmnt,
                    (byte)_eIntObjectDaliSystem, wStartElement, wCount);

                // Walks the reply in fixed item sizes. A trailing partial item is ignored, and an
                // empty or short reply yields fewer entries.
                for (int i = 0; i + bDataLengthForOneItem <= baReadResult.Length; i += bDataLengthForOneItem)
                {
                    byte[] baLongAddress = new byte[bDataLengthForOneItem];
                    Array.Copy(baReadResult, i, baLongAddress, 0, bDataLengthForOneItem);
                    // The second argument selects the byte order used to assemble the address from
                    // the item bytes.
                    uint uiLongAddress = CSHelper.ToUInt32(baLongAddress, false);
                    // Entries at or above DaliMasterAddress are left out of the result. The number
                    // still advances below, so keys stay equal to the element position (1..64) and
                    // the dictionary has gaps for those slots.
                    if (uiLongAddress < (uint)EnumDaliControlDevice.DaliMasterAddress)
                        _dicLongAddressesWithEvgNumber.Add(nEvgNumber, uiLongAddress);
                    // Advances for every item, kept or skipped, so the key always matches the
                    // element number that later per-device reads use as the start element.
                    nEvgNumber++;
                }
                // Yields the thread briefly between bus requests.
                System.Threading.Thread.Sleep(1); // CPU
                wStartElement += wCount;
            }
            return _dicLongAddressesWithEvgNumber;
        }
        #endregion DaliEvgAddresses

        #region DaliEvgGroupassignments
        private static byte[] ReadPropertyGroupAssignments(IDeviceManagement _devMgmnt, byte _bObjectIndex,
            UInt16 _wStartElement, UInt16 _wCount = 1)
        {
            #region check
            if (_devMgmnt == null) throw new ArgumentNullException(
                string.Format("Argument is not valid. ['{0}' must not be 'null']", "_devMgmnt"));
            #endregion check

            byte bObjId = bPID_DALI_EVG_GROUPASSIGNMENTS;
            Enumerations.PropType ePropType = PropType.PDT_GENERIC_08;
            //Read
            return CSPropertyAccess.ReadProperty(_devMgmnt, _bObjectIndex, bObjId, ePropType, _wStartElement, _wCount);
        }
        public static void WritePropertyGroupAssignments(IDeviceManagement _devMgmnt, byte _bObjectIndex,
            UInt16 _wStartElement, UInt16 _wCount, byte[] _baGroupAssignments)
        {
            #region check
            if (_devMgmnt == null) throw new ArgumentNullException(
                string.Format("Argument is not valid. ['{0}' must not be 'null']", "_devMgmnt"));
            #endregion check

            byte bObjId = bPID_DALI_EVG_GROUPASSIGNMENTS;
            Enumerations.PropType ePropType = PropType.PDT_GENERIC_08;
            //Write
            CSPropertyAccess.WriteProperty(_devMgmnt, _bObjectIndex, bObjId, ePropType,
                _wStartElement, _wCount, _baGroupAssignments);
        }
        #endregion DaliEvgGroupassignments

        #region DaliProjectDeviceId
        public static byte[] ReadPropertyProjectDeviceId(IDeviceManagement _devMgmnt, byte _bObjectIndex)
        {
            #region check
            if (_devMgmnt == null) throw new ArgumentNullException(
                string.Format("Argument is not valid. ['{0}' must not be 'null']", "_devMgmnt"));
            #endregion check

            byte bObjId = bPID_DALI_PROJECT_DEVICE_ID;
            Enumerations.PropType ePropType = PropType.PDT_GENERIC_06;
            ushort wStartElem = 1;
            ushort wNumElem = 1;
            //Read
            return CSPropertyAccess.ReadProperty(_devMgmnt, _bObjectIndex, bObjId, ePropType, wStartElem, wNumElem);
        }
        public static void WritePropertyProjectId(IDeviceManagement _devMgmnt, byte _bObjectIndex, byte[] _baData)
        {
            #region check
            if (_devMgmnt == null) throw new ArgumentNullException(
                string.Format("Argument is not valid. ['{0}' must not be 'null']", "_devMgmnt"));
            #endregion check

            byte bObjId = bPID_DALI_PROJECT_DEVICE_ID;
            Enumerations.PropType ePropType = PropType.PDT_GENERIC_06;
            ushort wStartElem = 1;
            ushort wNumElem = 1;
            //Write
            CSPropertyAccess.WriteProperty(_devMgmnt, _bObjectIndex, bObjId, ePropType, wStartElem, wNumElem, _baData);
        }
        #endregion DaliProjectDeviceId

        /// <summary>
        /// Channel ranges depend on the type: 1..32 for scene-controlled output channels and 1..64
        /// for single DALI devices. Any other channel type throws.
        /// </summary>
        private static void CheckChannelNumber(EnumChannelType _eChannelType, byte _bChannelNumber)
        {
            switch (_eChannelType)
            {
                case EnumChannelType.DaliGroup:
                    if (_bChannelNumber < 0x01 || _bChannelNumber > 32) throw new ArgumentOutOfRangeException(
                        string.Format("Argument is out of range. [{0} = {1}]", "_bChannelNumber", _bChannelNumber));
                    break;
                case EnumChannelType.DaliSingleDevice:
                    if (_bChannelNumber < 0x01 || _bChannelNumber > 64) throw new ArgumentOutOfRangeException(
                        string.Format("Argument is out of range. [{0} = {1}]", "_bChannelNumber", _bChannelNumber));
                    break;
                default:
                    throw new System.ComponentModel.InvalidEnumArgumentException("_eChannelType", (byte)_eChannelType,
                        typeof(EnumChannelType));
            }
        }

        #region DaliTest
        private static void CheckFunctionPropertyDaliTestResult(byte _bResult, byte _bFirstDataByte, byte[] _baReturnedBytes)
        {
            // The gateway echoes the function byte on success. Any other value that matches
            // neither known error code passes without an exception.
            if (_bResult != _bFirstDataByte)
            {
                if (_bResult == bERROR_INVALID_FUNCTION_CALL)
                    throw new Exceptions.InvalidGatewayFunctionCallException(
                        EnumGatewayFunctionType.DaliSystemDaliTest, _bResult, _bFirstDataByte, _baReturnedBytes);
                else if (_bResult == bERROR_INVALID_FUNCTION_PROPERTY_ACCESS)
                    throw new Exceptions.InvalidGatewayFunctionPropertyAccessException(_bResult, _bFirstDataByte, _baReturnedBytes);
            }
        }
        private static void CheckInvokeFunctionPropertyDaliTestResult(byte _bResult, byte _bFirstDataByte, byte[] _baReturnedBytes)
        {
            CheckFunctionPropertyDaliTestResult(_bResult, _bFirstDataByte, _baReturnedBytes);
        }
        private static void CheckReadFunctionPropertyDaliTestResult(byte _bResult, byte _bFirstDataByte, byte[] _baReturnedBytes)
        {
            CheckFunctionPropertyDaliTestResult(_bResult, _bFirstDataByte, _baReturnedBytes);
        }

        /// <summary>
        /// Get error code from returned bytes (after Invoke/Read FunctionProperty).
        /// </summary>
        /// <param name="_baReturnedBytes"></param>
        /// <returns>Error code.</returns>
        public static byte GetDaliTestErrorCode(byte[] _baReturnedBytes)
        {
            // For test functions, the error code is the first returned byte.
            return GetErrorCodeFromReturnedBytes(_baReturnedBytes, 0);
        }

        public static byte[] ReadFunctionPropertyDaliTest(IDeviceManagement _devMgmnt,
            byte _bObjectIndex)
        {
            #region check
            if (_devMgmnt == null) throw new ArgumentNullException(
                string.Format("Argument is not valid. ['{0}' must not be 'null']", "_devMgmnt"));
            #endregion check

            byte bPropertyId = bPID_DALI_TEST;
            byte bFirstDataByte = bFUNC_IDLE;
            byte[] baCommand = new byte[] { bFirstDataByte };
            byte[] baReturnedBytes = new byte[] { };
            // Test reads always send the idle function code as their single command byte.
            byte bResult = _devMgmnt.ReadFunctionProperty(_bObjectIndex, bPropertyId, baCommand, ref baReturnedBytes);
            // The check compares against the command's first byte, not a byte of the reply.
            byte bFistDataByteOfReturnedBytes = baCommand[0];
            CheckReadFunctionPropertyDaliTestResult(bResult, bFistDataByteOfReturnedBytes, baReturnedBytes);
            return baReturnedBytes;
        }

        /// <summary>
        /// Generic helper method.
        /// </summary>
        /// <param name="_devMgmnt"></param>
        /// <param name="_bObjectIndex">Object index</param>
        /// <param name="_baCommand">Data</param>
        private static void InvokeFunctionPropertyDaliTest(IDeviceManagement _devMgmnt, byte _bObjectIndex,
            byte[] _baCommand)
        {
            #region check
            if (_devMgmnt == null) throw new ArgumentNullException(
                string.Format("Argument is not valid. ['{0}' must not be 'null']", "_devMgmnt"));
            if (_baCommand == null) throw new ArgumentNullException(
                string.Format("Argument is not valid. ['{0}' must not be 'null']", "_baCommand"));
            // An empty command has no function byte to echo, so it is rejected before sending.
            if (_baCommand.Length == 0) throw new ArgumentException(
                string.Format("Argument is not valid. ['{0}' must not be empty]", "_baCommand"));
            #endregion check
            byte bPropertyId = bPID_DALI_TEST;
            byte[] baCommand = _baCommand;
            byte[] baReturnedBytes = new byte[] { };
            // The reply buffer starts empty and is replaced through the ref parameter. Invoke
            // results are only checked and not returned to callers.
            byte bResult = _devMgmnt.InvokeFunctionProperty(_bObjectIndex, bPropertyId, baCommand, ref baReturnedBytes);
            // The function code is the first command byte, which the gateway must echo for the
            // call to count as successful.
            byte bFirstDataByte = baCommand[0];
            CheckInvokeFunctionPropertyDaliTestResult(bResult, bFirstDataByte, baReturnedBytes);
        }

        /// <summary>
        /// Function Switch with BitArray parameter for the selected DALI devices.
        /// </summary>
        /// <param name="_devMgmnt">Device management</param>
        /// <param name="_bObjectIndex">Object index</param>
        /// <param name="_bitArraySelectedEvgs">Selection of 'selected DALI devices'.</param>
        /// <param name="_eSwitch">Switch off or on</param>
        public static void InvokeFunctionPropertySwitchSelectedEvgs(IDeviceManagement _devMgmnt, byte _bObjectIndex,
            BitArrayExtended _bitArraySelectedEvgs,
            EnumSwitch _eSwitch)
        {
            InvokeFunctionPropertySelectedEvgsFunction(_devMgmnt, _bObjectIndex,
            bFUNC_SWITCH_SELECTED_EVGS, _bitArraySelectedEvgs, (byte)_eSwitch);
        }

        /// <summary>
        /// Function Blink with BitArray parameter for the selected DALI devices.
        /// </summary> 
        /// <param name="_devMgmnt">Device management</param>
        /// <param name="_bObjectIndex">Object index</param>
        /// <param name="_bitArraySelectedEvgs">Selection of 'selected DALI devices'.</param>
        /// <param name="_eBlink">Blink off or on</param>
        public static void InvokeFunctionPropertyBlinkSelectedEvgs(IDeviceManagement _devMgmnt, byte _bObjectIndex,
            BitArrayExtended _bitArraySelectedEvgs,
            EnumBlink _eBlink)
        {
            InvokeFunctionPropertySelectedEvgsFunction(_devMgmnt, _bObjectIndex,
                bFUNC_BLINK_SELECTED_EVGS, _bitArraySelectedEvgs, (byte)_eBlink);
        }

        /// <summary>
        /// Function EmergencyIdentMode with BitArray parameter for the selected DALI devices.
        /// </summary> 
        /// <param name="_devMgmnt">Device management</param>
        /// <param name="_bObjectIndex">Object index</param>
        /// <param name="_bitArraySelectedEvgs">Selection of 'selected DALI devices'.</param>
        /// <param name="_eEmergencyIdentMode"></param>
        public static void InvokeFunctionPropertyEmergencyIdentModeSelectedEvgs(IDeviceManagement _devMgmnt, byte _bObjectIndex,
            BitArrayExtended _bitArraySelectedEvgs,
            EnumEmergencyIdentMode _eEmergencyIdentMode)
        {
            InvokeFunctionPropertySelectedEvgsFunction(_devMgmnt, _bObjectIndex,
                bFUNC_EMERGENCY_IDENTIFICATION_MODE_SELECTED_EVGS, _bitArraySelectedEvgs, (byte)_eEmergencyIdentMode);
        }

        /// <summary>
        /// Identify the DALI control devices.
        /// </summary>
        /// <param name="_devMgmnt">Device management</param>
        /// <param name="_bObjectIndex">Object index</param>
        /// <param name="_bitArraySelectedControlDevices"></param>
        /// <param name="_eIdentify"></param>
        public static void InvokeFunctionPropertyIdentifySelectedControlDevices(IDeviceManagement _devMgmnt, byte _bObjectIndex,
             BitArrayExtended _bitArraySelectedControlDevices,
             EnumIdentify _eIdentify)
        {
            InvokeFunctionPropertySelectedControlDevicesFunction(_devMgmnt, _bObjectIndex,
                bFUNC_IDENTIFY_SELECTED_CONTROL_DEVICES, _bitArraySelectedControlDevices, (byte)_eIdentify);
        }

        /// <summary>
        /// Function Switch for DALI devices without sensors
        /// </summary> 
        /// <param name="_devMgmnt">Device management</param>
        /// <param name="_bObjectIndex">Object index</param>
        /// <param name="_bEvgNumber">1..64 or 255 for all EVGs</param>
        /// <param name="_eSwitch">Switch off or on</param>
        public static void InvokeFunctionPropertySwitchEvg(IDeviceManagement _devMgmnt, byte _bObjectIndex,
                byte _bEvgNumber, EnumSwitch _eSwitch)
        {
            #region check
            // 0xFF switches all EVGs. Any other value must be 1..64.
            if (_bEvgNumber != 0xFF) if (_bEvgNumber < 0x01 || _bEvgNumber > 64)
                    throw new ArgumentOutOfRangeException(string.Format("Argument is out of range. [{0} = {1}]", "_bEvgNumber", _bEvgNumber));
            #endregion check

            InvokeFunctionPropertyThreeByteFunction(_devMgmnt, _bObjectIndex, bFUNC_SWITCH_EVG, _bEvgNumber, (byte)_eSwitch);
        }

        /// <summary>
        /// Function Set brightness for DALI devices without sensors
        /// </summary>
        /// <param name="_devMgmnt">Device management</param>
        /// <param name="_bObjectIndex">Object index</param>
        /// <param name="_bEvgNumber">1..64</param>
        /// <param name="_bBrightness">Percent of brightness in %.</param>
        public static void InvokeFunctionPropertySetEvgBrightness(IDeviceManagement _devMgmnt, byte _bObjectIndex,
            byte _bEvgNumber, byte _bBrightness)
        {
            #region check
            // Unlike switching, brightness is set per EVG only, so 0xFF is rejected here.
            if (_bEvgNumber < 0x01 || _bEvgNumber > 64) throw new ArgumentOutOfRangeException(
                string.Format("Argument is out of range. [{0} = {1}]", "_bEvgNumber", _bEvgNumber));
            #endregion check

            InvokeFunctionPropertyThreeByteFunction(_devMgmnt, _bObjectIndex,
                bFUNC_SET_EVG_BRIGHTNESS, _bEvgNumber, _bBrightness);
        }

        /// <summary>
        /// Function Read brightness from EVG.
        /// </summary>
        /// <param name="_devMgmnt">Device management</param>
        /// <param name="_bObjectIndex">Object index</param>
        /// <param name="_bEvgNumber">1..64</param>
        public static void InvokeFunctionPropertyReadEvgBrightness(IDeviceManagement _devMgmnt, byte _bObjectIndex,
            byte _bEvgNumber)
        {
            #region check
            if (_bEvgNumber < 0x01 || _bEvgNumber > 64) throw new ArgumentOutOfRangeException(
                string.Format("Argument is out of range. [{0} = {1}]", "_bEvgNumber", _bEvgNumber));
            #endregion check

            // Read functions pad the command with zero bytes up to the length the gateway expects
            // for that function.
            InvokeFunctionPropertyFourByteFunction(_devMgmnt, _bObjectIndex, bFUNC_READ_EVG_BRIGHTNESS, _bEvgNumber, 0x00, 0x00);
        }

        /// <summary>
        /// Function Read state from EVG.
        /// </summary>
        /// <param name="_devMgmnt">Device management</param>
        /// <param name="_bObjectIndex">Object index</param>
        /// <param name="_bEvgNumber">1..64</param>
        public static void InvokeFunctionPropertyReadEvgState(IDeviceManagement _devMgmnt, byte _bObjectIndex,
            byte _bEvgNumber)
        {
            #region check
            if (_bEvgNumber < 0x01 || _bEvgNumber > 64) throw new ArgumentOutOfRangeException(
                string.Format("Argument is out of range. [{0} = {1}]", "_bEvgNumber", _bEvgNumber));
            #endregion check

            InvokeFunctionPropertyFourByteFunction(_devMgmnt, _bObjectIndex, bFUNC_READ_EVG_STATE, _bEvgNumber, 0x00, 0x00);
        }

        /// <summary>
        /// Function Set colour temp for DALI devices
        /// </summary>
        /// <param name="_devMgmnt">Device management</param>
        /// <param name="_bObjectIndex">Object index</param>
        /// <param name="_bEvgNumber">1..64</param>
        /// <param name="_wColourTempInKelvin">0..10000 [K]</param> 
        /// <param name="_bBrightness">0..100 [%]</param>
        public static void InvokeFunctionPropertySetEvgColourTempAndBrightness(IDeviceManagement _devMgmnt, byte _bObjectIndex,
                byte _bEvgNumber, UInt16 _wColourTempInKelvin, byte _bBrightness)
        {
            #region check
            if (_bEvgNumber < 0x01 || _bEvgNumber > 64) throw new ArgumentOutOfRangeException(
                string.Format("Argument is out of range. [{0} = {1}]", "_bEvgNumber", _bEvgNumber));
            // A ushort is never negative, so only the 10000 K ceiling actually applies.
            if (_wColourTempInKelvin < 0 || _wColourTempInKelvin > 10000) throw new ArgumentOutOfRangeException(
                string.Format("Argument is out of range. [{0} = {1}]", "_wColourTempInKelvin", _wColourTempInKelvin));
            #endregion check	

            // Sent as two bytes, high byte first, e.g. 4000 K = 0x0FA0 becomes 0x0F, 0xA0.
            byte bColourTempHigh = (byte)(_wColourTempInKelvin >> 8);
            byte bColourTempLow = (byte)(_wColourTempInKelvin & 0xFF);
            InvokeFunctionPropertyFiveByteFunction(_devMgmnt, _bObjectIndex, bFUNC_SET_EVG_COLOUR_TEMP_AND_BRIGHTNESS,
                _bEvgNumber, bColourTempHigh, bColourTempLow, _bBrightness);
        }

        /// <summary>
        /// Function Read colour temp from EVG.
        /// </summary>
        /// <param name="_devMgmnt">Device management</param>
        /// <param name="_bObjectIndex">Object index</param>
        /// <param name="_bEvgNumber">1..64</param>
        public static void InvokeFunctionPropertyReadEvgColourTemp(IDeviceManagement _devMgmnt, byte _bObjectIndex,
            byte _bEvgNumber)
        {
            #region check
            if (_bEvgNumber < 0x01 || _bEvgNumber > 64) throw new ArgumentOutOfRangeException(
                string.Format("Argument is out of range. [{0} = {1}]", "_bEvgNumber", _bEvgNumber));
            #endregion check

            // Read functions pad the command with zero bytes up to the length the gateway expects
            // for that function.
            InvokeFunctionPropertyFiveByteFunction(_devMgmnt, _bObjectIndex, bFUNC_READ_EVG_COLOUR_TEMP, _bEvgNumber, 0x00, 0x00, 0x00);
        }

        /// <summary>
        /// Function Set colour for DALI devices
        /// </summary>
        /// <param name="_devMgmnt">Device management</param>
        /// <param name="_bObjectIndex">Object index</param>
        /// <param name="_bEvgNumber">1..64</param>
        /// <param name="_eColourType"></param>
        /// <param name="_bColourRed">0x0...0xFF</param>
        /// <param name="_bColourGreen">0x0...0xFF</param>
        /// <param name="_bColourBlue">0x0...0xFF</param>
        /// <param name="_bColourWhite">0x0...0xFF</param>
        /// <param name="_bBrightness">0...100 [%]</param>
        public static void InvokeFunctionPropertySetEvgColourAndBrightness(IDeviceManagement _devMgmnt, byte _bObjectIndex,
            byte _bEvgNumber, EnumColourType _eColourType,
            byte _bColourRed, byte _bColourGreen, byte _bColourBlue, byte _bColourWhite, byte _bBrightness)
        {
            #region check
            if (_bEvgNumber < 0x01 || _bEvgNumber > 64) throw new ArgumentOutOfRangeException(
                string.Format("Argument is out of range. [{0} = {1}]", "_bEvgNumber", _bEvgNumber));
            #endregion check

            InvokeFunctionPropertyEightByteFunction(_devMgmnt, _bObjectIndex, bFUNC_SET_EVG_COLOUR_AND_BRIGHTNESS,
                _bEvgNumber, (byte)_eColourType, _bColourRed, _bColourGreen, _bColourBlue, _bColourWhite, _bBrightness);
        }

        /// <summary>
        /// Function read colour from EVG.
        /// </summary> 
        /// <param name="_devMgmnt">Device management</param>
        /// <param name="_bObjectIndex">Object index</param>
        /// <param name="_bEvgNumber">1..64</param>
        /// <param name="_eColourType"></param>
        public static void InvokeFunctionPropertyReadEvgColour(IDeviceManagement _devMgmnt, byte _bObjectIndex,
            byte _bEvgNumber, EnumColourType _eColourType)
        {
            #region check
            if (_bEvgNumber < 0x01 || _bEvgNumber > 64) throw new ArgumentOutOfRangeException(
                string.Format("Argument is out of range. [{0} = {1}]", "_bEvgNumber", _bEvgNumber));
            #endregion check

            // Read functions pad the command with zero bytes up to the length the gateway expects
            // for that function.
            InvokeFunctionPropertyEightByteFunction(_devMgmnt, _bObjectIndex, bFUNC_READ_EVG_COLOUR,
                _bEvgNumber, (byte)_eColourType, 0x00, 0x00, 0x00, 0x00, 0x00);
        }

        #region KnxSceneControlledOutputChannel
        /// <summary>
        /// Function Switch for KNX scene controlled output channel
        /// </summary> 
        /// <param name="_devMgmnt">Device management</param>
        /// <param name="_bObjectIndex">Object index</param>
        /// <param name="_eChannelType"></param>
        /// <param name="_bChannelNumber">1..32</param>
        /// <param name="_eSwitch">Switch off or on</param>
        public static void InvokeFunctionPropertySwitchChannel(IDeviceManagement _devMgmnt, byte _bObjectIndex,
            EnumChannelType _eChannelType, byte _bChannelNumber, EnumSwitch _eSwitch)
        {
            #region check
            CheckChannelNumber(_eChannelType, _bChannelNumber);
            #endregion check	

            // The channel functions put the channel type in the second byte and the channel number
            // in the third, followed by the value.
            InvokeFunctionPropertyFourByteFunction(_devMgmnt, _bObjectIndex, bFUNC_SWITCH_CHANNEL,
                    (byte)_eChannelType, _bChannelNumber, (byte)_eSwitch);
        }

        /// <summary>
        /// Function Set brightness for KNX scene controlled output channel
        /// </summary> 
        /// <param name="_devMgmnt">Device management</param>
        /// <param name="_bObjectIndex">Object index</param>
        /// <param name="_eChannelType"></param>
        /// <param name="_bChannelNumber">1..64</param>
        /// <param name="_bBrightness">Percent of brightness in %.</param>
        public static void InvokeFunctionPropertySetChannelBrightness(IDeviceManagement _devMgmnt, byte _bObjectIndex,
            EnumChannelType _eChannelType, byte _bChannelNumber, byte _bBrightness)
        {
            #region check
            CheckChannelNumber(_eChannelType, _bChannelNumber);
            #endregion check

            InvokeFunctionPropertyFourByteFunction(_devMgmnt, _bObjectIndex, bFUNC_SET_CHANNEL_BRIGHTNESS,
                (byte)_eChannelType, _bChannelNumber, _bBrightness);
        }

        /// <summary>
        /// Function Read brightness from KNX scene controlled output channel
        /// </summary>
        /// <param name="_devMgmnt">Device management</param>
        /// <param name="_bObjectIndex">Object index</param>
        /// <param name="_eChannelType"></param>
        /// <param name="_bChannelNumber">1..64</param>
        public static void InvokeFunctionPropertyReadChannelBrightness(IDeviceManagement _devMgmnt, byte _bObjectIndex,
            EnumChannelType _eChannelType, byte _bChannelNumber)
        {
            #region check
            CheckChannelNumber(_eChannelType, _bChannelNumber);
            #endregion check

            InvokeFunctionPropertyFiveByteFunction(_devMgmnt, _bObjectIndex, bFUNC_READ_CHANNEL_BRIGHTNESS,
                (byte)_eChannelType, _bChannelNumber, 0x00, 0x00);
        }

        /// <summary>
        /// Function Dimm for KNX scene controlled output channel
        /// </summary>
        /// <param name="_devMgmnt">Device management</param>
        /// <param name="_bObjectIndex">Object index</param>
        /// <param name="_eChannelType"></param>
        /// <param name="_bChannelNumber">1..64</param>
        /// <param name="_eDimmingDirection">Brighter or Darker</param>
        /// <param name="_eDimmingCmd">Move up or down, move up or down with fade time or stop </param> 
        public static void InvokeFunctionPropertyDimmChannel(IDeviceManagement _devMgmnt, byte _bObjectIndex,
                    EnumChannelType _eChannelType, byte _bChannelNumber,
                    EnumDimmingDirection _eDimmingDirection, EnumDimmingCmd _eDimmingCmd)
        {
            #region check
            CheckChannelNumber(_eChannelType, _bChannelNumber);
            #endregion check

            // Direction and command are ORed into one byte, so their enum values must use separate
            // bits.
            byte bDirectionCommand = (byte)((byte)_eDimmingDirection | (byte)_eDimmingCmd);
            InvokeFunctionPropertyFourByteFunction(_devMgmnt, _bObjectIndex, bFUNC_DIMM_CHANNEL,
                    (byte)_eChannelType, _bChannelNumber, bDirectionCommand);
        }

        /// <summary>
        /// Function Set colour temp for KNX scene controlled output channel
        /// </summary>
        /// <param name="_devMgmnt">Device management</param>
        /// <param name="_bObjectIndex">Object index</param>
        /// <param name="_eChannelType"></param>
        /// <param name="_bChannelNumber">1..64</param>
        /// <param name="_wColourTempInKelvin">0..10000 [K]</param>
        public static void InvokeFunctionPropertySetChannelColourTemp(IDeviceManagement _devMgmnt, byte _bObjectIndex,
            EnumChannelType _eChannelType, byte _bChannelNumber, ushort _wColourTempInKelvin)
        {
            #region check
            CheckChannelNumber(_eChannelType, _bChannelNumber);
            // A ushort is never negative, so only the 10000 K ceiling actually applies.
            if (_wColourTempInKelvin < 0 || _wColourTempInKelvin > 10000) throw new ArgumentOutOfRangeException(
                string.Format("Argument is out of range. [{0} = {1}]", "_wColourTempInKelvin", _wColourTempInKelvin));
            #endregion check

            // Sent as two bytes, high byte first, e.g. 2700 K = 0x0A8C becomes 0x0A, 0x8C.
            byte bColourTempHigh = (byte)(_wColourTempInKelvin >> 8);
            byte bColourTempLow = (byte)(_wColourTempInKelvin & 0xFF);
            InvokeFunctionPropertyFiveByteFunction(_devMgmnt, _bObjectIndex, bFUNC_SET_CHANNEL_COLOUR_TEMP_AND_BRIGHTNESS,
                (byte)_eChannelType, _bChannelNumber, bColourTempHigh, bColourTempLow);
        }

        /// <summary>
        /// Function Read colour temp from KNX scene controlled output channel
        /// </summary>
        /// <param name="_devMgmnt">Device management</param>
        /// <param name="_bObjectIndex">Object index</param>
        /// <param name="_eChannelType"></param>
        /// <param name="_bChannelNumber">1..32</param>
        public static void InvokeFunctionPropertyReadChannelColourTemp(IDeviceManagement _devMgmnt, byte _bObjectIndex,
            EnumChannelType _eChannelType, byte _bChannelNumber)
        {
            #region check
            CheckChannelNumber(_eChannelType, _bChannelNumber);
            #endregion check

            InvokeFunctionPropertySixByteFunction(_devMgmnt, _bObjectIndex, bFUNC_READ_CHANNEL_COLOUR_TEMP,
                (byte)_eChannelType, _bChannelNumber, 0x00, 0x00, 0x00);
        }

        /// <summary>
        /// Function Set colour for KNX scene controlled output channel
        /// </summary>
        /// <param name="_devMgmnt">Device management</param>
        /// <param name="_bObjectIndex">Object index</param>
        /// <param name="_eChannelType"></param>
        /// <param name="_bChannelNumber">1..64</param>
        /// <param name="_eColourType"></param>
        /// <param name="_bColourRed">0x0...0xFF</param>
        /// <param name="_bColourGreen">0x0...0xFF</param>
        /// <param name="_bColourBlue">0x0...0xFF</param>
        /// <param name="_bColourWhite">0x0...0xFF</param>
        public static void InvokeFunctionPropertySetChannelColour(IDeviceManagement _devMgmnt, byte _bObjectIndex,
            EnumChannelType _eChannelType, byte _bChannelNumber, EnumColourType _eColourType,
            byte _bColourRed, byte _bColourGreen, byte _bColourBlue, byte _bColourWhite)
        {
            #region check
            CheckChannelNumber(_eChannelType, _bChannelNumber);
            #endregion check

            InvokeFunctionPropertyEightByteFunction(_devMgmnt, _bObjectIndex, bFUNC_SET_CHANNEL_COLOUR_AND_BRIGHTNESS,
                (byte)_eChannelType, _bChannelNumber, (byte)_eColourType, _bColourRed, _bColourGreen, _bColourBlue, _bColourWhite);
        }

        /// <summary>
        /// Function read colour from KNX scene controlled output channel.
        /// </summary> 
        /// <param name="_devMgmnt">Device management</param>
        /// <param name="_bObjectIndex">Object index</param>
        /// <param name="_eChannelType"></param>
        /// <param name="_bChannelNumber">1..64</param>
        /// <param name="_eColourType"></param>
        public static void InvokeFunctionPropertyReadChannelColour(IDeviceManagement _devMgmnt, byte _bObjectIndex,
             EnumChannelType _eChannelType, byte _bChannelNumber, EnumColourType _eColourType)
        {
            #region check
            CheckChannelNumber(_eChannelType, _bChannelNumber);
            #endregion check

            InvokeFunctionPropertyNineByteFunction(_devMgmnt, _bObjectIndex, bFUNC_READ_CHANNEL_COLOUR, (byte)_eChannelType,
                _bChannelNumber, (byte)_eColourType, 0x00, 0x00, 0x00, 0x00, 0x00);
        }
        #endregion KnxSceneControlledOutputChannel

        #region DaliScene
        /// <summary>
        /// Activate a DALI scene.
        /// </summary>
        /// <param name="_devMgmnt"></param>
        /// <param name="_bObjectIndex"></param>
        /// <param name="_bKnxSceneNumber">1..64</param>
        public static void InvokeFunctionPropertyActivateDaliScene(IDeviceManagement _devMgmnt, byte _bObjectIndex,
            byte _bKnxSceneNumber)
        {
            #region check
            // Scene numbers are limited to 1..64.
            if (_bKnxSceneNumber < 0x01 || _bKnxSceneNumber > 64) throw new ArgumentOutOfRangeException(
                string.Format("Argument is out of range. [{0} = {1}]", "_bKnxSceneNumber", _bKnxSceneNumber));
            #endregion check

            InvokeFunctionPropertyTwoByteFunction(_devMgmnt, _bObjectIndex, bFUNC_ACTIVATE_SCENE, _bKnxSceneNumber);
        }

        /// <summary>
        /// Learn a DALI scene.
        /// </summary>
        /// <param name="_devMgmnt"></param>
        /// <param name="_bObjectIndex"></param>
        /// <param name="_bKnxSceneNumber">1..64</param>
        public static void InvokeFunctionPropertyLearnDaliScene(IDeviceManagement _devMgmnt, byte _bObjectIndex,
            byte _bKnxSceneNumber)
        {
            #region check
            if (_bKnxSceneNumber < 0x01 || _bKnxSceneNumber > 64) throw new ArgumentOutOfRangeException(
                string.Format("Argument is out of range. [{0} = {1}]", "_bKnxSceneNumber", _bKnxSceneNumber));
            #endregion check

            InvokeFunctionPropertyTwoByteFunction(_devMgmnt, _bObjectIndex, bFUNC_LEARN_SCENE, _bKnxSceneNumber);
        }
        #endregion DaliScene
        #endregion DaliTest

        #region DaliDeviceTypes
        /// <summary>
        /// Read property value of DeviceType.
        /// </summary>
        /// <param name="_devMgmnt">Device management</param>
        /// <param name="_bObjectIndex">Object index</param>
        /// <param name="_wStartElement">Start element</param>
        /// <param name="_wCount">Count</param>
        /// <returns>DALI device type.</returns>
        private static byte[] ReadPropertyDeviceTypes(IDeviceManagement _devMgmnt, byte _bObjectIndex,
            UInt16 _wStartElement, UInt16 _wCount = 1)
        {
            #region check
            if (_devMgmnt == null) throw new ArgumentNullException(
                string.Format("Argument is not valid. ['{0}' must not be 'null']", "_devMgmnt"));
            #endregion check

            byte bObjId = bPID_DALI_DEVICETYPES;
            Enumerations.PropType ePropType = Enumerations.PropType.PDT_GENERIC_10;

            // if not successful then return byte array with zeros
            byte byteCount = ePropType.GetByteCountForReadAccess();
            byte[] baZeroValues = new byte[byteCount * _wCount];

            // read
            byte[] baValues = CSPropertyAccess.ReadProperty(_devMgmnt, _bObjectIndex, bObjId, ePropType, _wStartElement,
                                                            _wCount);
            // A reply of the wrong length, including an empty or failed one, is replaced by zeros
            // of the expected size. Callers can therefore index the result without their own
            // length checks.
            if (baValues.Length != byteCount * _wCount) return baZeroValues;
            return baValues;
        }

        public static void WritePropertyDeviceTypes(IDeviceManagement _devMgmnt, byte _bObjectIndex,
                        UInt16 _wStartElement, UInt16 _wCount, byte[] _baDeviceTypes)
        {
            if (_devMgmnt == null) throw new ArgumentNullException(
                string.Format("Argument is not valid. ['{0}' must not be 'null']", "_devMgmnt"));

            byte bObjId = bPID_DALI_DEVICETYPES;
            Enumerations.PropType ePropType = Enumerations.PropType.PDT_GENERIC_10;

            CSPropertyAccess.WriteProperty(_devMgmnt, _bObjectIndex, bObjId, ePropType, _wStartElement, _wCount, _baDeviceTypes);
        }

        public static Dictionary<int, List<EnumDaliDeviceType>> GetDeviceTypesOfDaliDevices(ILogger _log, IDeviceManagement _devMgmnt,
            EnumIntObjectDaliSystem _eIntObjectDaliSystem,
            Dictionary<int, uint> _dicLongAddressesWithEvgNumber)
        {
            Dictionary<int, List<EnumDaliDeviceType>> _dicDeviceTypesAllDevices = new Dictionary<int, List<EnumDaliDeviceType>>();

            foreach (KeyValuePair<int, uint> keyValuePair in _dicLongAddressesWithEvgNumber)
            {
                int nEvgNumber = keyValuePair.Key;

                UInt16 wStartElement = (UInt16)nEvgNumber;

                byte[] baReadResult = ReadPropertyDeviceTypes(_devMgmnt, (byte)_eIntObjectDaliSystem,
                                                            wStartElement, 1);
                List<EnumDaliDeviceType> lstDeviceTypes = new List<EnumDaliDeviceType>();
                // One entry per returned byte. A zero-filled fallback from the read helper
                // produces entries for value 0 as well.
                foreach (byte bReadResult in baReadResult)
                {
                    try
                    {
                        EnumDaliDeviceType eDaliDeviceType = DaliHelper.ToEnumDaliDeviceType(bReadResult);
                        lstDeviceTypes.Add(eDaliDeviceType);
                    }
                    catch (Exception ex)
                    {
                        _log.Warning(ex.Message);
                    }
                }

                _dicDeviceTypesAllDevices.Add(nEvgNumber, lstDeviceTypes);
                System.Threading.Thread.Sleep(1); // CPU
            }
            return _dicDeviceTypesAllDevices;
        }
        #endregion DaliDeviceTypes

        #region DaliDeviceTypesSubInformation
        /// <summary>
        /// Read property value of SubInfo of DeviceType.
        /// </summary>
        /// <param name="_devMgmnt">Device management</param>
        /// <param name="_bObjectIndex">Object index</param>
        /// <param name="_wStartElement">Start element</param>
        /// <param name="_wCount">Count</param>
        /// <returns>DALI device type.</returns>
        private static byte[] ReadPropertySubInfoOfDeviceTypes(IDeviceManagement _devMgmnt, byte _bObjectIndex,
            UInt16 _wStartElement, UInt16 _wCount = 1)
        {
            #region check
            if (_devMgmnt == null) throw new ArgumentNullException(
                string.Format("Argument is not valid. ['{0}' must not be 'null']", "_devMgmnt"));
            #endregion check

            byte bObjId = bPID_DALI_DEVICETYPES_SUBINFORMATION;
            Enumerations.PropType ePropType = Enumerations.PropType.PDT_GENERIC_10;

            // if not successful then return byte array with zeros
            byte byteCount = ePropType.GetByteCountForReadAccess();
            byte[] baZeroValues = new byte[byteCount * _wCount];

            // read
            byte[] baValues = CSPropertyAccess.ReadProperty(_devMgmnt, _bObjectIndex, bObjId, ePropType, _wStartElement, _wCount);
            // Same fallback: any length mismatch yields an all-zero array of the expected size.
            if (baValues.Length != byteCount * _wCount) return baZeroValues;
            return baValues;
        }

        public static void WritePropertySubInfoOfDeviceTypes(IDeviceManagement _devMgmnt, byte _bObjectIndex,
            UInt16 _wStartElement, UInt16 _wCount, byte[] _baSubInfoOfDeviceTypes)
        {
            if (_devMgmnt == null) throw new ArgumentNullException(
                string.Format("Argument is not valid. ['{0}' must not be 'null']", "_devMgmnt"));

            byte bObjId = bPID_DALI_DEVICETYPES_SUBINFORMATION;
            Enumerations.PropType ePropType = Enumerations.PropType.PDT_GENERIC_10;

            CSPropertyAccess.WriteProperty(_devMgmnt, _bObjectIndex, bObjId, ePropType, _wStartElement,
                                            _wCount, _baSubInfoOfDeviceTypes);
        }

        public static Dictionary<int, List<SubInformationOfDaliDeviceType>> GetDeviceSubInfoOfDaliDevices(ILogger _log,
            IDeviceManagement _devMgmnt, EnumIntObjectDaliSystem _eIntObjectDaliSystem,
            Dictionary<int, List<EnumDaliDeviceType>> _dicDeviceTypesAllDevices)
        {
            Dictionary<int, List<SubInformationOfDaliDeviceType>> _dicSubInfoAllDevices
                            = new Dictionary<int, List<SubInformationOfDaliDeviceType>>();

            foreach (KeyValuePair<int, List<EnumDaliDeviceType>> keyVpDeviceTypesPerDevice in _dicDeviceTypesAllDevices)
            {
                int nEvgNumber = keyVpDeviceTypesPerDevice.Key;
                List<EnumDaliDeviceType> lstDaliDeviceTypes = keyVpDeviceTypesPerDevice.Value;

                // The key from the address scan is the element number, so each device is read with
                // its own number as the start element.
                UInt16 wStartElement = (UInt16)nEvgNumber;

                byte[] baReadResult = ReadPropertySubInfoOfDeviceTypes(_devMgmnt,
                                        (byte)_eIntObjectDaliSystem, wStartElement, 1);
                List<SubInformationOfDaliDeviceType> lstSubInfoOfDeviceTypes = new List<SubInformationOfDaliDeviceType>();
                int nIndexOfCurrentDeviceType = 0;
                bool fTypesMatchReadBytes = lstDaliDeviceTypes.Count == baReadResult.Length;
                foreach (byte bReadResult in baReadResult)
                {
                    SubInformationOfDaliDeviceType subInfoOfDeviceType = null;
                    // Pairs each sub-info byte with the device type at the same position. Types that
                    // failed to convert were dropped earlier, so when the counts differ the pairing
                    // is unknown and every byte gets a plain placeholder.
                    if (fTypesMatchReadBytes &&
                        lstDaliDeviceTypes.ElementAt(nIndexOfCurrentDeviceType) == EnumDaliDeviceType.DT8_ColourControlGear)
                    {
                        // Only colour control gear gets a decoded sub info. Every other type gets
                        // a plain placeholder so positions stay aligned with the types list.
                        subInfoOfDeviceType = new SubInformationOfDaliDeviceType8(bReadResult);
                    }
                    else
                    {
                        subInfoOfDeviceType = new SubInformationOfDaliDeviceType();
                    }
                    lstSubInfoOfDeviceTypes.Add(subInfoOfDeviceType);
                    nIndexOfCurrentDeviceType++;
                }

                _dicSubInfoAllDevices.Add(nEvgNumber, lstSubInfoOfDeviceTypes);
                System.Threading.Thread.Sleep(1); // CPU
            }
            return _dicSubInfoAllDevices;
        }
        #endregion DaliDeviceTypesSubInformation

        #region DaliControlDeviceAddresses
        /// <summary>
        /// Read property value of control device addresses.
        /// </summary>
        /// <param name="_devMgmnt">Device management</param>
        /// <param name="_bObjectIndex">Object index</param>
        /// <param name="_wStartElement">Start element</param>
        /// <param name="_wCount">Count</param>
        /// <returns></returns>
        private static byte[] ReadPropertyControlDeviceLongAddresses(IDeviceManagement _devMgmnt, byte _bObjectIndex,
            UInt16 _wStartElement, UInt16 _wCount = 1)
        {
            #region check
            if (_devMgmnt == null) throw new ArgumentNullException(
                string.Format("Argument is not valid. ['{0}' must not be 'null']", "_devMgmnt"));
            #endregion check

            byte bObjId = bPID_DALI_CONTROL_DEVICE_ADDRESSES;
            Enumerations.PropType ePropType = PropType.PDT_GENERIC_03;
            //Read
            return CSPropertyAccess.ReadProperty(_devMgmnt, _bObjectIndex, bObjId, ePropType, _wStartElement, _wCount);
        }

        public static Dictionary<int, uint> GetLongAdressesOfDaliControlDevices(ILogger _log, IDeviceManagement _devMgmnt,
                    EnumIntObjectDaliSystem _eIntObjectDaliSystem)
        {
            Dictionary<int, uint> _dicLongAddressesWithControlDeviceNumber = new Dictionary<int, uint>();

            UInt16 wStartElement = 1;
            UInt16 wCount = 64;
            byte bDataLengthForOneItem = PropType.PDT_GENERIC_03.GetByteCountForReadAccess();

            int nControlDeviceNumber = wStartElement;
            // Same single-pass chunking as the ballast address read: elements 1..64 in one
            // request.
            while (wStartElement + wCount - 1 <= 64)
            {
                byte[] baReadResult = ReadPropertyControlDeviceLongAddresses(_devMgmnt,
                    (byte)_eIntObjectDaliSystem, wStartElement, wCount);

                for (int i = 0; i + bDataLengthForOneItem <= baReadResult.Length; i += bDataLengthForOneItem)
                {
                    byte[] baLongAddress = new byte[bDataLengthForOneItem];
                    Array.Copy(baReadResult, i, baLongAddress, 0, bDataLengthForOneItem);
                    uint uiLongAddress = CSHelper.ToUInt32(baLongAddress, false);
                    // Addresses at or above DaliMasterAddress are skipped. The numbering still
                    // advances, so keys keep their slot position.
                    if (uiLongAddress < (uint)EnumDaliControlDevice.DaliMasterAddress)
                        _dicLongAddressesWithControlDeviceNumber.Add(nControlDeviceNumber, uiLongAddress);
                    nControlDeviceNumber++;
                }
                System.Threading.Thread.Sleep(1); // CPU
                wStartElement += wCount;
            }
            return _dicLongAddressesWithControlDeviceNumber;
        }
        #endregion DaliControlDeviceAddresses

        #region DaliControlDeviceInstance
        /// <summary>
        /// Get list of control device instance types in accordance with the start control device number and the control device count.
        /// </summary>
        /// <param name="_log">Logger</param>
        /// <param name="_baControlDeviceInstanceTypes">[in] Control device instance types</param>
        /// <returns>Control device instances</returns>
        private static List<EnumDaliSensorInstanceType> GetListOfControlDeviceInstanceTypesFromByteArray(ILogger _log,
                                    byte[] _baControlDeviceInstanceTypes)
        {
            #region Check Arguments
            if (_baControlDeviceInstanceTypes == null) throw new ArgumentNullException(
                string.Format("Argument is not valid. ['{0}' must not be 'null']", "_baControlDeviceInstanceTypes"));
            // A block longer than the instance count is rejected rather than cut, since the caller
            // always passes exactly one block.
            if (_baControlDeviceInstanceTypes.Length > (int)(byte)EnumDaliSensorInstanceTypeCount.DALIMaxNumberOfInstances)
                throw new ArgumentException(
                    string.Format("Argument is not valid. [Invalid '{0}' must not be greater than '{1}']",
                        "_baControlDeviceInstanceTypes.Length",
                        (int)(byte)EnumDaliSensorInstanceTypeCount.DALIMaxNumberOfInstances));
            #endregion Check Arguments

            List<EnumDaliSensorInstanceType> lstControlDeviceInstanceTypes = new List<EnumDaliSensorInstanceType>();
            foreach (byte bControlDeviceInstanceType in _baControlDeviceInstanceTypes)
            {
                try
                {
                    EnumDaliSensorInstanceType _eDaliSensorInstanceType = DaliSensorHelper.ToEnumDaliSensorInstanceType(bControlDeviceInstanceType);
                    lstControlDeviceInstanceTypes.Add(_eDaliSensorInstanceType);
                }
                catch (Exception ex)
                {
                    // An unknown placeholder is added instead of dropping the byte, so the list
                    // length always equals the number of input bytes.
                    _log.Warning(ex.Message);
                    lstControlDeviceInstanceTypes.Add(EnumDaliSensorInstanceType.itNotSupported);
                }
            }
            return lstControlDeviceInstanceTypes;
        }

        private static List<List<EnumDaliSensorInstanceType>> GetListOfControlDevicesInstanceTypes(ILogger _log,
            IDeviceManagement _devMgmnt, byte _bObjectIndex, byte _bControlDeviceStartNo, byte _bControlDeviceCount = 1)
        {
            #region check
            if (_devMgmnt == null) throw new ArgumentNullException(
                string.Format("Argument is not valid. ['{0}' must not be 'null']", "_devMgmnt"));

            // Start and count must stay within the 64 control device slots, e.g. start 60 with
            // count 5 reaches 64 and passes, while count 6 is rejected.
            if (_bControlDeviceStartNo + _bControlDeviceCount - 1 > 64)
                throw new ArgumentException(string.Format("Argument is not valid. [Argument '{0}'='{1}' can't be " +
                    "combined with '{2}'='{3}']", "_bControlDeviceStartNo", _bControlDeviceStartNo, "_bControlDeviceCount",
                    _bControlDeviceCount));
            #endregion Check Arguments

            List<List<EnumDaliSensorInstanceType>> lstControlDevicesInstanceTypes = new List<List<EnumDaliSensorInstanceType>>();

            // Calculate values for Reading, i.e. total number of bytes to read ...
            UInt16 wNumberOfElementsToRead = (UInt16)((int)EnumDaliSensorInstanceTypeCount.DALIMaxNumberOfInstances * _bControlDeviceCount);
            // ... and start element on which to start the reading process.
            UInt16 wControlDeviceInstanceTypesStartElement = (UInt16)((_bControlDeviceStartNo - 1) *
                                    (int)EnumDaliSensorInstanceTypeCount.DALIMaxNumberOfInstances + 1);

            // Read array of control device instance types.
            byte[] baControlDeviceInstanceTypes = ReadPropertyControlDevicesInstanceTypes(_devMgmnt, _bObjectIndex,
                                        wControlDeviceInstanceTypesStartElement, wNumberOfElementsToRead);

            byte nInstanceType = 1;
            while (nInstanceType <= _bControlDeviceCount)
            {
                byte[] bDali1WireDeviceType = new byte[(int)EnumDaliSensorInstanceTypeCount.DALIMaxNumberOfInstances];
                // Calculate index in combined byte array where the 
                // instance types corresponding to a certain control device start.
                int nSourceIndex = (nInstanceType - 1) * (int)EnumDaliSensorInstanceTypeCount.DALIMaxNumberOfInstances;
                // If the read length does not match, the read helper returns zeros, so this copy
                // always has a full block of the expected size to take from.
                Array.Copy(baControlDeviceInstanceTypes, nSourceIndex,
                            bDali1WireDeviceType, 0, (int)EnumDaliSensorInstanceTypeCount.DALIMaxNumberOfInstances);

                List<EnumDaliSensorInstanceType> lstControlDeviceItems = GetListOfControlDeviceInstanceTypesFromByteArray(_log, bDali1WireDeviceType);

                lstControlDevicesInstanceTypes.Add(lstControlDeviceItems);
                nInstanceType++;
            }

            return lstControlDevicesInstanceTypes;
        }

        private static byte[] ReadPropertyControlDevicesInstanceTypes(IDeviceManagement _devMgmnt, byte _bObjectIndex,
            UInt16 _wStartElement, UInt16 _wCount = 1)
        {
            #region check
            if (_devMgmnt == null) throw new ArgumentNullException(
                string.Format("Argument is not valid. ['{0}' must not be 'null']", "_devMgmnt"));
            #endregion check

            byte bObjId = bPID_DALI_CONTROL_DEVICE_INSTANCE_TYPES;
            Enumerations.PropType ePropType = ptPDT_CONTROL_DEVICE_INSTANCE_TYPE;

            // if not successful then return byte array with zeros
            byte byteCount = ePropType.GetByteCountForReadAccess();
            byte[] baZeroValues = new byte[byteCount * _wCount];

            // read
            byte[] baValues = CSPropertyAccess.ReadProperty(_devMgmnt, _bObjectIndex, bObjId, ePropType, _wStartElement, _wCount);
            // Same fallback as the other typed reads. The block copy in the caller depends on this
            // fixed length.
            if (baValues.Length != byteCount * _wCount) return baZeroValues;
            return baValues;
        }

        public static Dictionary<int, List<EnumDaliSensorInstanceType>> GetTypesOfDaliControlDeviceInstances(ILogger _log, IDeviceManagement _devMgmnt,
            EnumIntObjectDaliSystem _eIntObjectDaliSystem,
            Dictionary<int, uint> _dicLongAddressesWithControlDeviceNumber)
        {
            Dictionary<int, List<EnumDaliSensorInstanceType>> _dicTypesPerControlDevice
                                        = new Dictionary<int, List<EnumDaliSensorInstanceType>>();

            foreach (KeyValuePair<int, uint> keyValuePair in _dicLongAddressesWithControlDeviceNumber)
            {
                // Convert.ToByte throws OverflowException for keys above 255. Keys from the
                // address scan are only 1..64.
                byte bControlDeviceNumber = Convert.ToByte(keyValuePair.Key);
                byte bControlDeviceStartNo = bControlDeviceNumber;

                // Get list of instance types per control device (in this case per device)
                List<List<EnumDaliSensorInstanceType>> lstInstanceTypesPerDevice = GetListOfControlDevicesInstanceTypes(_log,
                                                                                                            _devMgmnt, (byte)_eIntObjectDaliSystem,
                                                                                                            bControlDeviceStartNo, 1);

                // Fill dictionary      
                foreach (List<EnumDaliSensorInstanceType> lstInstanceTypesPerCurrentDevice in lstInstanceTypesPerDevice)
                {
                    // Called with a count of 1, so one list comes back per device. Add throws if
                    // the same number ever appears twice.
                    _dicTypesPerControlDevice.Add(bControlDeviceNumber, lstInstanceTypesPerCurrentDevice);
                }
                System.Threading.Thread.Sleep(1); // CPU
            }
            return _dicTypesPerControlDevice;
        }

        /// <summary>
        /// Get list of control device instance subinfos in accordance with the start control device number and the control device count.
        /// </summary>
        /// <param name="_log">Logger </param>
        /// <param name="_baControlDeviceSubInfos">[in] Control device instance subinfos</param>
        /// <returns>Control device instances</returns>
        private static List<SubInformationOfDaliSensorInstanceType> GetListOfControlDeviceSubInfosFromByteArray(ILogger _log,
                                    byte[] _baControlDeviceSubInfos)
        {
            // Get size of sub info object type in bytes
            byte byteCount = PropType.PDT_GENERIC_02.GetByteCountForReadAccess();
            // Upper bound on the input, 32 entries of one PDT_GENERIC_02 element each. Longer
            // arrays are rejected below, not truncated.
            uint uiSizeOfSubInfoObject = 32u * byteCount;

            #region Check Arguments
            if (_baControlDeviceSubInfos == null) throw new ArgumentNullException(
                string.Format("Argument is not valid. ['{0}' must not be 'null']", "_baControlDeviceSubInfos"));
            if (_baControlDeviceSubInfos.Length > uiSizeOfSubInfoObject)
                throw new ArgumentException(
                    string.Format("Argument is not valid. [Invalid '{0}' must not be greater than '{1}']",
                        "_baControlDeviceSubInfos.Length", uiSizeOfSubInfoObject));
            #endregion Check Arguments

            List<SubInformationOfDaliSensorInstanceType> lstControlDeviceSubInfos = new List<SubInformationOfDaliSensorInstanceType>();
            // Each pass consumes two bytes: the for-step adds one and the body adds another. The
            // first byte is the sub-info type and the second is handed to the constructor as its
            // first argument. The "i + byteCount" bound stops before a trailing half pair, so an
            // odd final byte is ignored.
            for (int i = 0; i + byteCount <= _baControlDeviceSubInfos.Length; i++)
            {
                // Post-increment: this takes the type byte at i and leaves i on the value byte
                // that the next line reads.
                byte bControlDeviceSubInfoType = _baControlDeviceSubInfos[i++];
                SubInformationOfDaliSensorInstanceType subInfoControlDeviceInstance = new SubInformationOfDaliSensorInstanceType(_baControlDeviceSubInfos[i], bControlDeviceSubInfoType);
                lstControlDeviceSubInfos.Add(subInfoControlDeviceInstance);
            }
            return lstControlDeviceSubInfos;
        }

        /// <summary>
        /// Get list of control device instance subinfos in accordance with the start control device number and the control device count.
        /// </summary>
        /// <param name="_log">Logger</param>
        /// <param name="_devMgmnt"></param>
        /// <param name="_bObjectIndex">Object index</param>
        /// <param name="_bControlDeviceStartNo">[in] Control device start number</param>
        /// <param name="_bControlDeviceCount">[in] Count of control devices to read</param>
        /// <returns>Control device instances</returns>
        private static List<List<SubInformationOfDaliSensorInstanceType>> GetListOfSubInfosForControlDevicesInstanceTypes(ILogger _log,
            IDeviceManagement _devMgmnt, byte _bObjectIndex, byte _bControlDeviceStartNo, byte _bControlDeviceCount = 1)
        {
            #region check
            if (_devMgmnt == null) throw new ArgumentNullException(
                string.Format("Argument is not valid. ['{0}' must not be 'null']", "_devMgmnt"));

            // Same 64-slot limit as for the instance types.
            if (_bControlDeviceStartNo + _bControlDeviceCount - 1 > 64)
                throw new ArgumentException(string.Format("Argument is not valid. [Argument '{0}'='{1}' can't be " +
                    "combined with '{2}'='{3}']", "_bControlDeviceStartNo", _bControlDeviceStartNo, "_bControlDeviceCount",
                    _bControlDeviceCount));
            #endregion Check Arguments

            List<List<SubInformationOfDaliSensorInstanceType>> lstInfosForControlDevicesInstanceTypes
                                        = new List<List<SubInformationOfDaliSensorInstanceType>>();

            //Calculate values for Reading, i.e. total number of bytes to read ...
            UInt16 wNumberOfElementsToRead = (UInt16)((int)EnumDaliSensorInstanceTypeCount.DALIMaxNumberOfInstances * _bControlDeviceCount);
            // ... and start element on which to start the reading process.
            UInt16 wControlDeviceInstanceTypesStartElement = (UInt16)((_bControlDeviceStartNo - 1) *
                                                                (int)EnumDaliSensorInstanceTypeCount.DALIMaxNumberOfInstances + 1);

            // Read array of control device instance subinfo types.
            byte[] baControlDeviceInstanceSubInfos = ReadPropertySubInfosOfControlDevicesInstanceTypes(_devMgmnt, _bObjectIndex,
                                                                    wControlDeviceInstanceTypesStartElement, wNumberOfElementsToRead);

            // Get size of DaliSensorSubInfoType
            byte byteCount = PropType.PDT_GENERIC_02.GetByteCountForReadAccess();
            byte nInstanceType = 1;
            while (nInstanceType <= _bControlDeviceCount)
            {
                // Sub infos use one PDT_GENERIC_02 element per instance, so each device block is
                // byteCount times the instance count in bytes. Each block is cut out and decoded
                // separately.
                int uiSizeOfSubInfoOfControlDevice = byteCount * (int)EnumDaliSensorInstanceTypeCount.DALIMaxNumberOfInstances;
                byte[] baControlDeviceInstanceSubInfosDevice = new byte[uiSizeOfSubInfoOfControlDevice];
                // Calculate index in combinded byte array where the instance subinfo types corresponding to a certain control device start.
                int nSourceIndex = (nInstanceType - 1) * uiSizeOfSubInfoOfControlDevice;
                Array.Copy(baControlDeviceInstanceSubInfos, nSourceIndex,
                            baControlDeviceInstanceSubInfosDevice, 0, uiSizeOfSubInfoOfControlDevice);

                List<SubInformationOfDaliSensorInstanceType> lstControlDeviceItems = GetListOfControlDeviceSubInfosFromByteArray(_log, baControlDeviceInstanceSubInfosDevice);

                lstInfosForControlDevicesInstanceTypes.Add(lstControlDeviceItems);
                nInstanceType++;
            }

            return lstInfosForControlDevicesInstanceTypes;
        }

        private static byte[] ReadPropertySubInfosOfControlDevicesInstanceTypes(IDeviceManagement _devMgmnt, byte _bObjectIndex,
            UInt16 _wStartElement, UInt16 _wCount = 1)
        {
            #region check
            if (_devMgmnt == null) throw new ArgumentNullException(
                string.Format("Argument is not valid. ['{0}' must not be 'null']", "_devMgmnt"));
            #endregion check

            byte bObjId = bPID_DALI_CONTROL_DEVICE_INSTANCE_TYPES_SUBINFORMATION;
            Enumerations.PropType ePropType = ptPDT_CONTROL_DEVICE_INSTANCE_TYPE_SUB_INFO;

            // if not successful then return byte array with zeros
            byte byteCount = ePropType.GetByteCountForReadAccess();
            byte[] baZeroValues = new byte[byteCount * _wCount];

            // read
            byte[] baValues = CSPropertyAccess.ReadProperty(_devMgmnt, _bObjectIndex, bObjId, ePropType, _wStartElement, _wCount);
            // Same fallback: any length mismatch yields an all-zero array of the expected size.
            if (baValues.Length != byteCount * _wCount) return baZeroValues;
            return baValues;
        }

        public static Dictionary<int, List<SubInformationOfDaliSensorInstanceType>> GetSubInfoOfDaliControlDeviceInstances(ILogger _log,
            IDeviceManagement _devMgmnt, EnumIntObjectDaliSystem _eIntObjectDaliSystem,
            Dictionary<int, List<EnumDaliSensorInstanceType>> _dicTypesAllControlDeviceInstances)
        {
            Dictionary<int, List<SubInformationOfDaliSensorInstanceType>> _dicSubInfoPerInstances
                                        = new Dictionary<int, List<SubInformationOfDaliSensorInstanceType>>();

            foreach (KeyValuePair<int, List<EnumDaliSensorInstanceType>> keyVpDaliSensorInstancesPerDevice 
                                                                        in _dicTypesAllControlDeviceInstances)
            {
                // Keys come from the instance-type dictionary, which uses the same 1..64 device
                // numbers.
                byte bControlDeviceNumber = Convert.ToByte(keyVpDaliSensorInstancesPerDevice.Key);
                byte bControlDeviceStartNo = bControlDeviceNumber;

                // Get list of instance subinfos per control device (in this case per device)
                List<List<SubInformationOfDaliSensorInstanceType>> lstSubInfosPerDevice 
                                                            = GetListOfSubInfosForControlDevicesInstanceTypes(_log,
                                                                                            _devMgmnt, (byte)_eIntObjectDaliSystem,
                                                                                            bControlDeviceStartNo, 1);

                // Fill dictionary      
                foreach (List<SubInformationOfDaliSensorInstanceType> lstSubInfosPerCurrentDevice in lstSubInfosPerDevice)
                {
                    _dicSubInfoPerInstances.Add(bControlDeviceNumber, lstSubInfosPerCurrentDevice);
                }
                System.Threading.Thread.Sleep(1); // CPU
            }
            return _dicSubInfoPerInstances;
        }
        #endregion DaliControlDeviceInstance

        /// <summary>
        /// Helper method for reading the error code from returned bytes.
        /// </summary>
        /// <param name="_baReturnedBytes">Returned bytes</param>
        /// <param name="_nIndexErrorCode">Index of error code</param>
        /// <returns>Error code</returns>
        public static byte GetErrorCodeFromReturnedBytes(byte[] _baReturnedBytes, int _nIndexErrorCode)
        {
            byte bErrorCode = 0x00;
            // Returns 0 when the array is too short to hold the index. A null array throws on
            // Length.
            if (_baReturnedBytes.Length > _nIndexErrorCode)
            {
                bErrorCode = _baReturnedBytes[_nIndexErrorCode];
            }
            return bErrorCode;
        }

        #region Invoke functions
        private static void InvokeFunctionPropertyTwoByteFunction(IDeviceManagement _devMgmnt, byte _bObjectIndex,
            byte _bFunction, byte _bValue2)
        {
            #region check
            if (_devMgmnt == null) throw new ArgumentNullException(
                string.Format("Argument is not valid. ['{0}' must not be 'null']", "_devMgmnt"));
            #endregion check

            byte[] baCommand = CreateDataForTwoByteFunction(_bFunction, _bValue2);

            InvokeFunctionPropertyDaliTest(_devMgmnt, _bObjectIndex, baCommand);
        }

        private static void InvokeFunctionPropertyThreeByteFunction(IDeviceManagement _devMgmnt, byte _bObjectIndex,
            byte _bFunction, byte _bEvgNumber, byte _bValue3)
        {
            #region check
            if (_devMgmnt == null) throw new ArgumentNullException(
                string.Format("Argument is not valid. ['{0}' must not be 'null']", "_devMgmnt"));
            #endregion check

            byte[] baCommand = CreateDataForThreeByteFunction(_bFunction, _bEvgNumber, _bValue3);

            InvokeFunctionPropertyDaliTest(_devMgmnt, _bObjectIndex, baCommand);
        }

        private static void InvokeFunctionPropertyFourByteFunction(IDeviceManagement _devMgmnt, byte _bObjectIndex,
            byte _bFunction, byte _bEvgNumber, byte _bValue3, byte _bValue4)
        {
            #region check
            if (_devMgmnt == null) throw new ArgumentNullException(
                string.Format("Argument is not valid. ['{0}' must not be 'null']", "_devMgmnt"));
            #endregion check

            byte[] baCommand = CreateDataForFourByteFunction(_bFunction, _bEvgNumber, _bValue3, _bValue4);

            InvokeFunctionPropertyDaliTest(_devMgmnt, _bObjectIndex, baCommand);
        }

        private static void InvokeFunctionPropertyFiveByteFunction(IDeviceManagement _devMgmnt, byte _bObjectIndex,
            byte _bFunction, byte _bEvgNumber, byte _bValue3, byte _bValue4, byte _bValue5)
        {
            #region check
            if (_devMgmnt == null) throw new ArgumentNullException(
                string.Format("Argument is not valid. ['{0}' must not be 'null']", "_devMgmnt"));
            #endregion check

            byte[] baCommand = CreateDataForFiveByteFunction(_bFunction, _bEvgNumber, _bValue3, _bValue4, _bValue5);

            InvokeFunctionPropertyDaliTest(_devMgmnt, _bObjectIndex, baCommand);
        }

        private static void InvokeFunctionPropertySixByteFunction(IDeviceManagement _devMgmnt, byte _bObjectIndex,
            byte _bFunction, byte _bEvgNumber, byte _bValue3, byte _bValue4, byte _bValue5, byte _bValue6)
        {
            #region check
            if (_devMgmnt == null) throw new ArgumentNullException(
                string.Format("Argument is not valid. ['{0}' must not be 'null']", "_devMgmnt"));
            #endregion check

            byte[] baCommand = CreateDataForSixByteFunction(_bFunction, _bEvgNumber, _bValue3, _bValue4, _bValue5, _bValue6);

            InvokeFunctionPropertyDaliTest(_devMgmnt, _bObjectIndex, baCommand);
        }

        private static void InvokeFunctionPropertySevenByteFunction(IDeviceManagement _devMgmnt, byte _bObjectIndex,
                byte _bFunction, byte _bEvgNumber, byte _bValue3, byte _bValue4, byte _bValue5, byte _bValue6, byte _bValue7)
        {
            #region check
            if (_devMgmnt == null) throw new ArgumentNullException(
                string.Format("Argument is not valid. ['{0}' must not be 'null']", "_devMgmnt"));
            #endregion check

            byte[] baCommand = CreateDataForSevenByteFunction(_bFunction, _bEvgNumber, _bValue3, _bValue4, _bValue5, _bValue6, _bValue7);

            InvokeFunctionPropertyDaliTest(_devMgmnt, _bObjectIndex, baCommand);
        }

        private static void InvokeFunctionPropertyEightByteFunction(IDeviceManagement _devMgmnt, byte _bObjectIndex,
            byte _bFunction, byte _bEvgNumber, byte _bValue3, byte _bValue4, byte _bValue5,
            byte _bValue6, byte _bValue7, byte _bValue8)
        {
            #region check
            if (_devMgmnt == null) throw new ArgumentNullException(
                string.Format("Argument is not valid. ['{0}' must not be 'null']", "_devMgmnt"));
            #endregion check

            byte[] baCommand = CreateDataForEightByteFunction(_bFunction, _bEvgNumber, _bValue3, _bValue4, _bValue5, _bValue6, _bValue7, _bValue8);

            InvokeFunctionPropertyDaliTest(_devMgmnt, _bObjectIndex, baCommand);
        }

        private static void InvokeFunctionPropertyNineByteFunction(IDeviceManagement _devMgmnt, byte _bObjectIndex,
            byte _bFunction, byte _bEvgNumber, byte _bValue3, byte _bValue4, byte _bValue5,
            byte _bValue6, byte _bValue7, byte _bValue8, byte _bValue9)
        {
            #region check
            if (_devMgmnt == null) throw new ArgumentNullException(
                string.Format("Argument is not valid. ['{0}' must not be 'null']", "_devMgmnt"));
            #endregion check

            byte[] baCommand = CreateDataForNineByteFunction(_bFunction, _bEvgNumber, _bValue3, _bValue4, _bValue5, _bValue6, _bValue7, _bValue8, _bValue9);

            InvokeFunctionPropertyDaliTest(_devMgmnt, _bObjectIndex, baCommand);
        }

        private static void InvokeFunctionPropertySelectedControlDevicesFunction(IDeviceManagement _devMgmnt, byte _bObjectIndex,
             byte _bFunction, BitArrayExtended _bitArraySelectedControlDevices, byte _bValue)
        {
            #region check
            if (_devMgmnt == null) throw new ArgumentNullException(
                string.Format("Argument is not valid. ['{0}' must not be 'null']", "_devMgmnt"));
            #endregion check

            byte[] baCommand = CreateDataForSelectedControlDevicesFunction(_bFunction, _bitArraySelectedControlDevices, _bValue);

            InvokeFunctionPropertyDaliTest(_devMgmnt, _bObjectIndex, baCommand);
        }

        private static void InvokeFunctionPropertySelectedEvgsFunction(IDeviceManagement _devMgmnt, byte _bObjectIndex,
            byte _bFunction, BitArrayExtended _bitArraySelectedEvgs, byte _bValue)
        {
            #region check
            if (_devMgmnt == null) throw new ArgumentNullException(
                string.Format("Argument is not valid. ['{0}' must not be 'null']", "_devMgmnt"));
            #endregion check

            byte[] baCommand = CreateDataForSelectedEvgsFunction(_bFunction, _bitArraySelectedEvgs, _bValue);

            InvokeFunctionPropertyDaliTest(_devMgmnt, _bObjectIndex, baCommand);
        }
        #endregion Invoke functions

        #region Create functions
        // GENERICS

        public static byte[] CreateDataForTwoByteFunction(byte _bFunction, byte _bValue2)
        {
            byte[] _baData = new byte[] { _bFunction, _bValue2 };
            return _baData;
        }

        public static byte[] CreateDataForThreeByteFunction(byte _bFunction, byte _bEvgNumber, byte _bValue3)
        {
            byte[] baData = new byte[] { _bFunction, _bEvgNumber, _bValue3 };
            return baData;
        }

        public static byte[] CreateDataForFourByteFunction(byte _bFunction, byte _bEvgNumber, byte _bValue3, byte _bValue4)
        {
            byte[] baData = new byte[] { _bFunction, _bEvgNumber, _bValue3, _bValue4 };
            return baData;
        }
        public static byte[] CreateDataForFiveByteFunction(byte _bFunction, byte _bEvgNumber, byte _bValue3, byte _bValue4, byte _bValue5)
        {
            byte[] baData = new byte[] { _bFunction, _bEvgNumber, _bValue3, _bValue4, _bValue5 };
            return baData;
        }

        public static byte[] CreateDataForSixByteFunction(byte _bFunction,
            byte _bEvgNumber, byte _bValue3, byte _bValue4, byte _bValue5, byte _bValue6)
        {
            byte[] baData = new byte[] { _bFunction, _bEvgNumber, _bValue3, _bValue4, _bValue5, _bValue6 };
            return baData;
        }

        public static byte[] CreateDataForSevenByteFunction(byte _bFunction,
            byte _bEvgNumber, byte _bValue3, byte _bValue4, byte _bValue5, byte _bValue6, byte _bValue7)
        {
            byte[] baData = new byte[] { _bFunction, _bEvgNumber, _bValue3, _bValue4, _bValue5, _bValue6, _bValue7 };
            return baData;
        }

        public static byte[] CreateDataForEightByteFunction(byte _bFunction, byte _bEvgNumber, byte _bValue3, byte _bValue4, byte _bValue5,
            byte _bValue6, byte _bValue7, byte _bValue8)
        {
            byte[] baData = new byte[] { _bFunction, _bEvgNumber, _bValue3, _bValue4, _bValue5, _bValue6, _bValue7, _bValue8 };
            return baData;
        }

        public static byte[] CreateDataForNineByteFunction(byte _bFunction, byte _bEvgNumber, byte _bValue3, byte _bValue4, byte _bValue5,
            byte _bValue6, byte _bValue7, byte _bValue8, byte _bValue9)
        {
            byte[] baData = new byte[]
            {
                _bFunction,
                _bEvgNumber,
                _bValue3,
                _bValue4,
                _bValue5,
                _bValue6,
                _bValue7,
                _bValue8,
                _bValue9
            };
            return baData;
        }

        public static byte[] CreateDataForSelectedEvgsFunction(byte _bFunction,
            BitArrayExtended _bitArraySelectedEvgs, byte _bValue)
        {
            #region check
            if (_bitArraySelectedEvgs == null) throw new ArgumentNullException(
                string.Format("Argument is not valid. ['{0}' must not be 'null']", "_bitArraySelectedEvgs"));
            // The selection must be exactly 8 bytes, one bit per EVG for 64 EVGs.
            if (_bitArraySelectedEvgs.ByteArrayValue.Length != 64 / 8) throw new ArgumentOutOfRangeException(
                string.Format("Argument is out of range. [{0} = {1}]", "Length", _bitArraySelectedEvgs.ByteArrayValue.Length));
            #endregion check

            byte[] baBigEndianArray = _bitArraySelectedEvgs.GetBigEndianArray();
            // Frame layout: the function in byte 0, the 8-byte big-endian selection mask in bytes
            // 1..8, and the value in byte 9.
            byte[] baData = new byte[10];
            baData[0] = _bFunction;
            Array.Copy(baBigEndianArray, 0, baData, 1, baBigEndianArray.Length);
            baData[9] = _bValue;

            return baData;
        }

        public static byte[] CreateDataForSelectedControlDevicesFunction(byte _bFunction,
            BitArrayExtended _bitArraySelectedControlDevices, byte _bValue)
        {
            #region check
            if (_bitArraySelectedControlDevices == null) throw new ArgumentNullException(
                string.Format("Argument is not valid. ['{0}' must not be 'null']", "_bitArraySelectedControlDevices"));
            // The control device selection is likewise an 8-byte, 64-bit mask.
            if (_bitArraySelectedControlDevices.ByteArrayValue.Length != 8) throw new ArgumentOutOfRangeException(
                string.Format("Argument is out of range. [{0} = {1}]", "Length", _bitArraySelectedControlDevices.ByteArrayValue.Length));
            #endregion check

            byte[] baBigEndianArray = _bitArraySelectedControlDevices.GetBigEndianArray();
            // Same 10-byte layout: function, 8 mask bytes, value.
            byte[] baData = new byte[10];
            baData[0] = _bFunction;
            Array.Copy(baBigEndianArray, 0, baData, 1, baBigEndianArray.Length);
            baData[9] = _bValue;

            return baData;
        }
        #endregion Create functions
    }
}
