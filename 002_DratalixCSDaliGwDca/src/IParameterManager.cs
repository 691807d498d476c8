using System;
using Dratalix.Knx.Ets.Sdk.Project;

namespace Dratalix.CS.DaliGwDca
{
   /// <summary>
   /// Typed access to the ETS parameter values of one device, addressed by numeric parameter ID.
   /// A getter returns null and a setter false when the device has no such parameter.
   /// </summary>
   public interface IParameterManager : IDisposable, ICanFireDebugMsgEvent
   {
      byte? GetParameterValueUInt08(uint _nParaId);
      bool SetParameterValueUInt08(byte _bValue, uint _nParaId);
      ushort? GetParameterValueUInt16(uint _nParaId);
      bool SetParameterValueUInt16(ushort _nValue, uint _nParaId);
      uint? GetParameterValueUInt32(uint _nParaId);
      bool SetParameterValueUInt32(uint _nValue, uint _nParaId);
      object GetParameterValueRestriction(uint _nParaId, IModuleInstance _moduleInstance = null, int _nSizeInBit = 8);
      bool SetParameterValueRestriction(uint _nValue, uint _nParaId, IModuleInstance _moduleInstance = null, int _nSizeInBit = 8);
      byte[] GetParameterValueRaw(uint _nSizeInByte, uint _nParaId);
      bool SetParameterValueRaw(byte[] _baValue, uint _nParaId);
      string GetParameterValueText(uint _nParaId);
      bool SetParameterValueText(string _sValue, uint _nParaId);
      long GetParameterValueTextSizeInByte(uint _nParaId);
      bool SetParameterDefaultValue(uint _nParaId);
      uint GetParaIdOfFirstModuleParameterInstanceRefWithValidParaId(IModuleInstance _moduleInstance);
   }
}
