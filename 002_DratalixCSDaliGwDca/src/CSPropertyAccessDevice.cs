using System;
using Dratalix.Knx.Ets.Sdk.Network;

using Dratalix.Knx.Ets.Common.Types;
using Dratalix.Knx.Ets.Common.Types.Enumerations;

namespace Dratalix.CS.DaliGwDca
{
    public static class CSPropertyAccessDevice
    {
        // Application, Serial number and Manufacturer ID are global properties of a device
        // and shall be readable at the same address.
        static byte bOBJECT_INDEX = 0;

        public const byte bPID_SERIAL_NUMBER = 11;
        public const byte bPID_MANUFACTURER_ID = 12;
        public const byte bPID_VERSION = 25;
        public const byte bPID_IO_LIST = 71;
        public const byte bPID_HARDWARE_TYPE = 78;
        public const byte bPID_SW_VERSION = 201;
        public const byte bPID_SCHEMA_VERSION = 202;

        // R: HardwareType
        public static byte[] ReadPropertyHardwareType(IDeviceManagement _devMgmnt)
        {
            if (_devMgmnt == null)
            {
                throw new ArgumentNullException(String.Format(
                    "Argument is not valid. ['{0}' must not be 'null']",
                    nameof(_devMgmnt)));
            }

            const byte cbPID_HARDWARE_TYPE = CSPropertyAccessDevice.bPID_HARDWARE_TYPE;
            // The hardware type is returned as raw bytes of the six-byte generic type, not
            // decoded.
            const PropType ePROP_TYPE = PropType.PDT_GENERIC_06;
            const UInt16 cwSTART_ELEMENT = 1;
            const UInt16 cwCOUNT = 1;

            return CSPropertyAccess.ReadProperty(_devMgmnt, bOBJECT_INDEX,
                                cbPID_HARDWARE_TYPE, ePROP_TYPE,
                                cwSTART_ELEMENT, cwCOUNT);
        }

        // R: IO List
        public static UInt16 ReadPropertyIoList_Element(IDeviceManagement _devMgmnt, UInt16 _wStartElement)
        {
            if (_devMgmnt == null)
            {
                throw new ArgumentNullException(String.Format(
                    "Argument is not valid. ['{0}' must not be 'null']",
                    nameof(_devMgmnt)));
            }

            const byte cbPID_IO_LIST = CSPropertyAccessDevice.bPID_IO_LIST;
            const PropType ePROP_TYPE = PropType.PDT_UNSIGNED_INT;
            // Only one entry is read per call, so walking the list takes one bus read per element.
            const UInt16 cwCOUNT = 1;

            return CSPropertyAccess.ReadPropertyAsWord(_devMgmnt, bOBJECT_INDEX,
                                   cbPID_IO_LIST, ePROP_TYPE,
                                   _wStartElement, cwCOUNT);
        }

        // R: Manufacturer ID
        public static UInt16 ReadPropertyManufacturerId(IDeviceManagement _devMgmnt)
        {
            if (_devMgmnt == null)
            {
                throw new ArgumentNullException(String.Format(
                    "Argument is not valid. ['{0}' must not be 'null']",
                    nameof(_devMgmnt)));
            }


            const byte cbPID_MANUFACTURER_ID = CSPropertyAccessDevice.bPID_MANUFACTURER_ID;
            const PropType ePROP_TYPE = PropType.PDT_UNSIGNED_INT;
            const UInt16 cwSTART_ELEMENT = 1;
            const UInt16 cwCOUNT = 1;

            return CSPropertyAccess.ReadPropertyAsWord(_devMgmnt, bOBJECT_INDEX,
                                cbPID_MANUFACTURER_ID, ePROP_TYPE,
                                cwSTART_ELEMENT, cwCOUNT);
        }

        // R: SchemaVersion
        public static UInt16 ReadPropertySchemaVersion(IDeviceManagement _devMgmnt)
        {
            if (_devMgmnt == null)
            {
                throw new ArgumentNullException(String.Format(
                    "Argument is not valid. ['{0}' must not be 'null']",
                    nameof(_devMgmnt)));
            }

            const byte cbPID_SCHEMA_VERSION = CSPropertyAccessDevice.bPID_SCHEMA_VERSION;
            const PropType ePROP_TYPE = PropType.PDT_UNSIGNED_INT;
            const UInt16 cwSTART_ELEMENT = 1;
            const UInt16 cwCOUNT = 1;

            return CSPropertyAccess.ReadPropertyAsWord(_devMgmnt, bOBJECT_INDEX,
                                cbPID_SCHEMA_VERSION, ePROP_TYPE,
                                cwSTART_ELEMENT, cwCOUNT);
        }

        // R: SerialNumber
        public static byte[] ReadPropertySerialNumber(IDeviceManagement _devMgmnt)
        {
            if (_devMgmnt == null)
            {
                throw new ArgumentNullException(String.Format(
                    "Argument is not valid. ['{0}' must not be 'null']",
                    nameof(_devMgmnt)));
            }

            const byte cbPID_SERIAL_NUMBER = CSPropertyAccessDevice.bPID_SERIAL_NUMBER;
            // The serial number is read as six raw bytes with the same generic type as the
            // hardware type.
            const PropType ePROP_TYPE = PropType.PDT_GENERIC_06;
            const UInt16 cwSTART_ELEMENT = 1;
            const UInt16 cwCOUNT = 1;

            return CSPropertyAccess.ReadProperty(_devMgmnt, bOBJECT_INDEX,
                                cbPID_SERIAL_NUMBER, ePROP_TYPE,
                                cwSTART_ELEMENT, cwCOUNT);
        }

        // R: SwVersion
        public static byte[] ReadPropertySwVersion(IDeviceManagement _devMgmnt)
        {
            if (_devMgmnt == null)
            {
                throw new ArgumentNullException(String.Format(
                    "Argument is not valid. ['{0}' must not be 'null']",
                    nameof(_devMgmnt)));
            }

            const byte cbPID_SW_VERSION = CSPropertyAccessDevice.bPID_SW_VERSION;
            // The software version uses a ten-byte generic type and is returned undecoded for the
            // caller to interpret.
            const PropType ePROP_TYPE = PropType.PDT_GENERIC_10;
            const UInt16 cwSTART_ELEMENT = 1;
            const UInt16 cwCOUNT = 1;

            return CSPropertyAccess.ReadProperty(_devMgmnt, bOBJECT_INDEX,
                                cbPID_SW_VERSION, ePROP_TYPE,
                                cwSTART_ELEMENT, cwCOUNT);
        }

        // R: Version
        public static UInt16 ReadPropertyVersion(IDeviceManagement _devMgmnt)
        {
            if (_devMgmnt == null)
            {
                throw new ArgumentNullException(String.Format(
                    "Argument is not valid. ['{0}' must not be 'null']",
                    nameof(_devMgmnt)));
            }

            const byte cbPID_VERSION = CSPropertyAccessDevice.bPID_VERSION;
            // The version is read with the version type but still decoded as one 16-bit word, so
            // its reply must be two bytes.
            const PropType ePROP_TYPE = PropType.PDT_VERSION;
            const UInt16 cwSTART_ELEMENT = 1;
            const UInt16 cwCOUNT = 1;


            return CSPropertyAccess.ReadPropertyAsWord(_devMgmnt, bOBJECT_INDEX,
                                cbPID_VERSION, ePROP_TYPE,
                                cwSTART_ELEMENT, cwCOUNT);
        }
    }
}
