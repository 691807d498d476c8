using System;

namespace Dratalix.CS.DaliGwDca.Exceptions
{
    /// <summary>
    /// Thrown when the device has no valid individual address to connect to.
    /// </summary>
    public class InvalidIndividualAddressException : Exception
    {
        public InvalidIndividualAddressException()
            : base("The device has no valid individual address.")
        {
        }
    }
}
