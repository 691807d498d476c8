using System;

namespace Dratalix.CS.DaliGwDca.Exceptions
{
    /// <summary>
    /// Thrown when the target device sent no response, or no valid one; the cause is the inner
    /// exception.
    /// </summary>
    public class NoResponseReceivedException : Exception
    {
        public static string GetMessage()
        {
            return "No valid response received from the target device.";
        }

        public NoResponseReceivedException(Exception _exInner)
            : base(GetMessage(), _exInner)
        {
        }
    }
}
