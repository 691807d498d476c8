using System;

using Dratalix.Knx.Ets.Common.Types;
using Dratalix.Knx.Ets.Common.Types.Enumerations;
using Dratalix.Knx.Ets.Sdk.Network;

namespace Dratalix.CS.DaliGwDca
{
    public static class CSInterfaceObjects
    {
        private static string sTYPE_NAME = typeof(CSInterfaceObjects).ToString();

        // R: IoList
        public static UInt16 GetMaxNumberOfInterfaceObjectsFromDeviceObjectPropertyIoList(IDeviceManagement _devMgmnt)
        {
            if (_devMgmnt == null)
            {
                throw new ArgumentNullException(String.Format(
                    "Argument is not valid. ['{0}' must not be 'null']",
                    nameof(_devMgmnt)));
            }

            // Object index 0 is the device object, where the IO list property lives.
            const byte cbOBJECT_INDEX = 0;
            const byte cbPID_IO_LIST = 71;

            // The IO list size is taken from the descriptor's maximum element count, so no element
            // of the list is read to get it.
            var oPropertyDescriptor = CSPropertyAccess.ReadPropertyDescriptorById(_devMgmnt, cbOBJECT_INDEX, cbPID_IO_LIST);

            return oPropertyDescriptor.MaxElements;
        }

        
    }
}
