using System;

namespace Dratalix.CS.DaliGwDca.Exceptions
{
    /// <summary>
    /// Thrown when the project device id stored in the gateway differs from the one in the project.
    /// </summary>
    public class InvalidProjectDeviceIdException : Exception
    {
        public InvalidProjectDeviceIdException(ulong _nProjectDeviceIdDb, ulong _nProjectDeviceIdDevice)
            : base(string.Format("Invalid project device id. [Database: 0x{0:X16}; Device: 0x{1:X16}]", _nProjectDeviceIdDb, _nProjectDeviceIdDevice))
        {
        }
    }
}
