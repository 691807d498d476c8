using System;
using System.IO;
using Dratalix.Knx.Ets.Common.Types;
using Dratalix.Knx.Ets.Common.Types.Enumerations;
using Dratalix.Knx.Ets.Sdk.Network;

namespace Dratalix.CS.DaliGwDca
{
    public static class CSPropertyAccess
    {
        public const byte bPID_OBJECT_TYPE = 1;
        public const byte bPID_OBJECT_NAME = 2;

        private static string sTYPE_NAME = typeof(CSPropertyAccess).ToString();
        private static string sERROR_INVALID_DATA_SIZE = "Invalid size of data";

        /// <summary>
        /// Does not check the device management argument; passing null fails at the call rather
        /// than with an argument exception.
        /// </summary>
        public static byte[] ReadProperty(IDeviceManagement _devMgmnt,
                                              byte _bObjectIndex, byte _bPropertyId,
                                              PropType _ePropertyType,
                                              UInt16 _wStartElement, UInt16 _wCount)
        {
            // The expected byte count is the per-element read size of the type times the element
            // count, e.g. a 2-byte unsigned int with count 1 gives 2 bytes.
            UInt32 dwNumberOfBytesToRead = (UInt32)_ePropertyType.GetByteCountForReadAccess() * _wCount;
            var baPropertyValue = _devMgmnt.ReadProperty(_bObjectIndex, _bPropertyId,
                                                         _ePropertyType,
                                                         _wStartElement, _wCount, dwNumberOfBytesToRead);
            return baPropertyValue;
        }

        /// <summary>
        /// Reads a property and decodes it as one 16-bit word, so callers must request a single
        /// two-byte element.
        /// </summary>
        public static UInt16 ReadPropertyAsWord(IDeviceManagement _devMgmnt,
                                                byte _bObjectIndex, byte _bPropertyId, PropType _ePropertyType,
                                                UInt16 _wStartElement, UInt16 _wCount)
        {
            UInt16 wPropertyValue = 0;
            var baPropertyValue = ReadProperty(_devMgmnt, _bObjectIndex, _bPropertyId,
                                               _ePropertyType,
                                               _wStartElement, _wCount);
            
            // Only a reply of exactly two bytes is accepted; any other length, including an empty
            // reply, throws rather than returning a partial or zero value.
            if (baPropertyValue.Length == sizeof(UInt16))
            {
                wPropertyValue = CSHelper.GetWordFromByteArray(baPropertyValue, 0);
            }
            else
            {
                throw new InvalidDataException(sERROR_INVALID_DATA_SIZE);
            }

            return wPropertyValue;
        }

        public static void WriteProperty(IDeviceManagement _devMgmnt,
                                          byte _bObjectIndex, byte _bPropertyId,
                                          PropType _ePropertyType,
                                          UInt16 _wStartElement, UInt16 _wCount,
                                          byte[] _baData)
        {
            if (_devMgmnt == null)
            {
                throw new ArgumentNullException(String.Format(
                    "Argument is not valid. ['{0}' must not be 'null']",
                    nameof(_devMgmnt)));
            }

            // The mask has one 0xFF byte per data byte, so every bit of the written data takes
            // effect.
            var baMask = CreateMaskForData(_baData);
           
            // The write is sent without verification, so a value the device rejects or alters is
            // not detected here.
            _devMgmnt.WriteProperty(_bObjectIndex, _bPropertyId, _ePropertyType, _wStartElement, _wCount,
                _baData, baMask, WriteOptions.NoVerify);
        }

        /// <summary>
        /// Builds an all-ones mask the same length as the data; an empty array gives an empty mask,
        /// and a null array throws.
        /// </summary>
        public static byte[] CreateMaskForData(byte[] _baData)
        {
            var baMask = new byte[_baData.Length];
            for (int i = 0; i < _baData.Length; i++)
            {
                baMask[i] = 0xFF;
            }

            return baMask;
        }


        //----- public -----
        public static IPropertyDescriptor ReadPropertyDescriptorById(IDeviceManagement _devMgmnt,
                                                                     byte _bObjectIndex, byte _bPropertyId)
        {
            if (_devMgmnt == null)
            {
                throw new ArgumentNullException(String.Format(
                    "Argument is not valid. ['{0}' must not be 'null']",
                    nameof(_devMgmnt)));
            }

            return _devMgmnt.ReadPropertyDescriptorById(_bObjectIndex, _bPropertyId);
        }

        public static byte[] ReadPropertyObjectType(IDeviceManagement _devMgmnt,
                                                    byte _bObjectIndex)
        {
            if (_devMgmnt == null)
            {
                throw new ArgumentNullException(String.Format(
                    "Argument is not valid. ['{0}' must not be 'null']",
                    nameof(_devMgmnt)));
            }

            const byte cbPID_OBJECT_TYPE = CSPropertyAccess.bPID_OBJECT_TYPE;
            const PropType ePROP_TYPE = PropType.PDT_UNSIGNED_INT;
            // Element numbering starts at 1 here, so element 1 is the first value of the property.
            const UInt16 cwSTART_ELEMENT = 1;
            const UInt16 cwCOUNT = 1;

            return ReadProperty(_devMgmnt, _bObjectIndex,
                                cbPID_OBJECT_TYPE, ePROP_TYPE,
                                cwSTART_ELEMENT, cwCOUNT);
        }

        public static String ReadPropertyObjectName(IDeviceManagement _devMgmnt,
                                                    byte _bObjectIndex)
        {
            if (_devMgmnt == null)
            {
                throw new ArgumentNullException(String.Format(
                    "Argument is not valid. ['{0}' must not be 'null']",
                    nameof(_devMgmnt)));
            }

            const byte cbPID_OBJECT_NAME = CSPropertyAccess.bPID_OBJECT_NAME;
            const PropType ePROP_TYPE = PropType.PDT_UNSIGNED_CHAR;
            const UInt16 cwSTART_ELEMENT = 1;
            // The name is read as 13 single-byte characters and converted from ASCII.
            const UInt16 cwCOUNT = 13;

            return CSHelper.ConvertByteArrayWithAsciiDataToString(ReadProperty(_devMgmnt, _bObjectIndex,
                                      cbPID_OBJECT_NAME, ePROP_TYPE,
                                      cwSTART_ELEMENT, cwCOUNT), false);
        }
    }
}
