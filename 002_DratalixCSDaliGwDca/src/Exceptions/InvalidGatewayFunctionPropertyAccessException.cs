using System;

namespace Dratalix.CS.DaliGwDca.Exceptions
{
    /// <summary>
    /// Thrown when the gateway answers a function property access with the invalid-access code.
    /// </summary>
    public class InvalidGatewayFunctionPropertyAccessException : Exception
    {
        public InvalidGatewayFunctionPropertyAccessException(byte _bResult, byte _bFirstDataByte, byte[] _baReturnedBytes)
            : base(string.Format("Invalid gateway function property access. [Result: 0x{0:X2}; First data byte: 0x{1:X2}; Returned bytes: {2}]",
                                 _bResult, _bFirstDataByte, _baReturnedBytes != null ? BitConverter.ToString(_baReturnedBytes) : string.Empty))
        {
        }
    }
}
