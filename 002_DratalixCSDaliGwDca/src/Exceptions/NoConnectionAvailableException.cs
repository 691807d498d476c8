using System;

namespace Dratalix.CS.DaliGwDca.Exceptions
{
    /// <summary>
    /// Thrown when no connection to the target device can be set up.
    /// </summary>
    public class NoConnectionAvailableException : Exception
    {
        public static string GetMessage()
        {
            return "No connection to the target device available.";
        }

        public NoConnectionAvailableException()
            : base(GetMessage())
        {
        }
    }
}
