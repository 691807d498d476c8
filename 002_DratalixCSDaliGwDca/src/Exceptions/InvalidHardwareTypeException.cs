using System;

namespace Dratalix.CS.DaliGwDca.Exceptions
{
    /// <summary>
    /// Thrown when the hardware type read from the device differs from the one in the database, so
    /// the device found is not the expected gateway.
    /// </summary>
    public class InvalidHardwareTypeException : Exception
    {
        public InvalidHardwareTypeException(byte[] _baHardwareTypeDb, byte[] _baHardwareTypeDevice)
            : base(string.Format("Invalid hardware type. [Database: {0}; Device: {1}]",
                                 _baHardwareTypeDb != null ? BitConverter.ToString(_baHardwareTypeDb) : string.Empty,
                                 _baHardwareTypeDevice != null ? BitConverter.ToString(_baHardwareTypeDevice) : string.Empty))
        {
        }
    }
}
