using System;

namespace Dratalix.CS.DaliGwDca.Exceptions
{
    /// <summary>
    /// Thrown when the gateway answers a function call with the invalid-call code. The reply bytes
    /// after the status byte are kept, as they tell why the call was refused.
    /// </summary>
    public class InvalidGatewayFunctionCallException : Exception
    {
        public EnumGatewayFunctionType FunctionType { get; }

        public byte Result { get; }

        public byte FirstDataByte { get; }

        public byte[] ReturnedBytes { get; }

        public InvalidGatewayFunctionCallException(EnumGatewayFunctionType _eFunctionType, byte _bResult, byte _bFirstDataByte, byte[] _baReturnedBytes)
            : base(string.Format("Invalid gateway function call. [Function type: {0}; Result: 0x{1:X2}; First data byte: 0x{2:X2}; Returned bytes: {3}]",
                                 _eFunctionType, _bResult, _bFirstDataByte, _baReturnedBytes != null ? BitConverter.ToString(_baReturnedBytes) : string.Empty))
        {
            FunctionType = _eFunctionType;
            Result = _bResult;
            FirstDataByte = _bFirstDataByte;
            ReturnedBytes = _baReturnedBytes;
        }
    }
}
