using System;

namespace Dratalix.CS.DaliGwDca.Exceptions
{
    /// <summary>
    /// Thrown when the data of an import file does not fit this application: either its data
    /// version or the application it was written by.
    /// </summary>
    public class InvalidImportDataException : Exception
    {
        public InvalidImportDataException(uint _nDataVersion)
            : base(string.Format("Invalid import data: unsupported data version {0}.", _nDataVersion))
        {
        }

        public InvalidImportDataException(ushort _wManufacturerId, ushort _wApplicationNo, byte _bApplicationVersion, string _sApplicationFingerprint)
            : base(string.Format("Invalid import data: incompatible application. [Manufacturer id: 0x{0:X4}; Application number: 0x{1:X4}; Application version: 0x{2:X2}; Fingerprint: {3}]",
                                 _wManufacturerId, _wApplicationNo, _bApplicationVersion, _sApplicationFingerprint))
        {
        }
    }
}
