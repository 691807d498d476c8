/*
 * Reads and writes ETS device parameters by numeric parameter ID, taken from the digits after
 * "_P-" in the parameter reference id. Every typed getter and setter goes through GetValue or
 * SetValue, which call Find. Find searches a given module instance directly; otherwise it uses a
 * dictionary built on first use from the device's own parameters followed by those of its module
 * instances. A failed lookup is logged as an error and raised as a debug message event, after
 * which getters return null and setters return false.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using Dratalix.CS.Base.Pattern;
using Dratalix.CS.DaliGwDca.Events;
using Dratalix.Knx.Ets.Sdk.Project;

namespace Dratalix.CS.DaliGwDca.Helper.LegacyHelper
{
   /// <summary>
   /// Reads and writes the parameter values of an ETS device by numeric parameter ID. The ID is the
   /// number in the parameter reference's id ("..._P-400101_R-..."); parameters of the device and of
   /// its module instances are searched.
   /// </summary>
   public class ParameterManager : DisposableBase, IParameterManager
   {
      /// <summary>
      /// Captures the digits after the first "_P-"; for "..._P-400101_R-..." group 1 is "400101".
      /// </summary>
      private static readonly Regex s_regexParaId = new Regex(@"_P-(\d+)");

      private readonly ILogger m_log;
      private IDevice m_device;
      /// <summary>
      /// Built only once by GetDeviceParameters and not rebuilt, so parameters added to the device
      /// after the first lookup without a module instance are not in it.
      /// </summary>
      private Dictionary<uint, IParameterInstanceRef> m_dicDeviceParameters;

      public event EventHandler<DebugMessageEventArgs> DebugMessageEvent;

      public ParameterManager(ILogger _log, IDevice _device)
      {
         m_log = _log ?? throw new ArgumentNullException(nameof(_log));
         m_device = _device ?? throw new ArgumentNullException(nameof(_device));
      }

      protected override void Dispose(bool _fDisposing)
      {
         if (!Disposed && _fDisposing)
         {
            m_device = null;
         }
         base.Dispose(_fDisposing);
      }

      public byte? GetParameterValueUInt08(uint _nParaId)
      {
         // The pattern "is object" fails only for null, so a missing parameter or a null value
         // gives null. Any other value goes through Convert.ToByte, which throws for a value above
         // 255.
         return GetValue(_nParaId, null) is object oValue ? Convert.ToByte(oValue) : (byte?)null;
      }

      public bool SetParameterValueUInt08(byte _bValue, uint _nParaId)
      {
         // Every numeric setter stores a long, whatever the width of the parameter.
         return SetValue(_nParaId, null, (long)_bValue);
      }

      public ushort? GetParameterValueUInt16(uint _nParaId)
      {
         return GetValue(_nParaId, null) is object oValue ? Convert.ToUInt16(oValue) : (ushort?)null;
      }

      public bool SetParameterValueUInt16(ushort _nValue, uint _nParaId)
      {
         return SetValue(_nParaId, null, (long)_nValue);
      }

      public uint? GetParameterValueUInt32(uint _nParaId)
      {
         return GetValue(_nParaId, null) is object oValue ? Convert.ToUInt32(oValue) : (uint?)null;
      }

      public bool SetParameterValueUInt32(uint _nValue, uint _nParaId)
      {
         return SetValue(_nParaId, null, (long)_nValue);
      }

      /// <summary>
      /// The value of a restriction (enumeration) parameter, returned as a byte. The size is that of
      /// the restriction's type in ETS; every value the plug-in stores fits a byte.
      /// </summary>
      public object GetParameterValueRestriction(uint _nParaId, IModuleInstance _moduleInstance = null, int _nSizeInBit = 8)
      {
         // When a module instance is passed, only that instance's parameters are searched, not the
         // device dictionary.
         return GetValue(_nParaId, _moduleInstance) is object oValue ? (object)Convert.ToByte(oValue) : null;
      }

      public bool SetParameterValueRestriction(uint _nValue, uint _nParaId, IModuleInstance _moduleInstance = null, int _nSizeInBit = 8)
      {
         return SetValue(_nParaId, _moduleInstance, (long)_nValue);
      }

      /// <summary>
      /// The raw bytes of a parameter, cut or zero-filled to the size asked for.
      /// </summary>
      public byte[] GetParameterValueRaw(uint _nSizeInByte, uint _nParaId)
      {
         // A missing parameter, or a value that is not a byte array, gives null.
         if (!(GetValue(_nParaId, null) is byte[] baValue))
         {
            return null;
         }
         byte[] baResult = new byte[_nSizeInByte];
         // A 3-byte value read with size 5 gives the three bytes followed by two zeros; read with
         // size 2, only the first two bytes are kept.
         Array.Copy(baValue, baResult, Math.Min((int)_nSizeInByte, baValue.Length));
         return baResult;
      }

      public bool SetParameterValueRaw(byte[] _baValue, uint _nParaId)
      {
         // A null array returns false before any lookup, so nothing is logged. Storing a clone
         // keeps later changes to the caller's array out of the parameter.
         return _baValue != null && SetValue(_nParaId, null, (byte[])_baValue.Clone());
      }

      public string GetParameterValueText(uint _nParaId)
      {
         // The "as" cast gives null both for a missing parameter and for a value that is not a
         // string.
         return GetValue(_nParaId, null) as string;
      }

      public bool SetParameterValueText(string _sValue, uint _nParaId)
      {
         return SetValue(_nParaId, null, _sValue);
      }

      public long GetParameterValueTextSizeInByte(uint _nParaId)
      {
         IParameterInstanceRef parameterInstanceRef = Find(_nParaId, null);
         // Integer division, so 80 bits gives 10 and 12 bits gives 1; a missing parameter gives 0.
         return parameterInstanceRef == null ? 0 : parameterInstanceRef.ParameterRef.Parameter.ParameterType.SizeInBit / 8;
      }

      public bool SetParameterDefaultValue(uint _nParaId)
      {
         IParameterInstanceRef parameterInstanceRef = Find(_nParaId, null);
         // The default value is stored as it is, with no conversion to long as the numeric setters
         // do.
         return parameterInstanceRef != null && SetValue(_nParaId, null, parameterInstanceRef.ParameterRef.Parameter.DefaultValue);
      }

      /// <summary>
      /// The numeric ID of the first parameter of the module instance that has one, else 0.
      /// </summary>
      public uint GetParaIdOfFirstModuleParameterInstanceRefWithValidParaId(IModuleInstance _moduleInstance)
      {
         // The order of the instance's ParameterInstanceRefs decides which ID is returned.
         foreach (IParameterInstanceRef parameterInstanceRef in _moduleInstance.ParameterInstanceRefs)
         {
            if (TryGetParaId(parameterInstanceRef, out uint nParaId))
            {
               return nParaId;
            }
         }
         return 0;
      }

      private static bool TryGetParaId(IParameterInstanceRef _parameterInstanceRef, out uint _nParaId)
      {
         // A null reference id is matched as an empty string and so has no ID.
         Match match = s_regexParaId.Match(_parameterInstanceRef.ParameterRef.Id ?? string.Empty);
         _nParaId = 0;
         // uint.TryParse fails for digits beyond the uint range, such as "4294967296", so such a
         // parameter gets no ID.
         return match.Success && uint.TryParse(match.Groups[1].Value, out _nParaId);
      }

      private IParameterInstanceRef Find(uint _nParaId, IModuleInstance _moduleInstance)
      {
         // With a module instance this is a linear search that takes the first match; without one
         // it is a dictionary lookup.
         IParameterInstanceRef result = _moduleInstance != null
            ? _moduleInstance.ParameterInstanceRefs.FirstOrDefault(p => TryGetParaId(p, out uint nParaId) && nParaId == _nParaId)
            : GetDeviceParameters().TryGetValue(_nParaId, out IParameterInstanceRef parameterInstanceRef) ? parameterInstanceRef : null;
         if (result == null)
         {
            // Logged on every failed lookup, for reads as well as writes.
            m_log.Error("Parameter {0} not found in device '{1}'.", _nParaId, m_device.Name);
            DebugMessageEvent?.Invoke(this, new DebugMessageEventArgs("Parameter {0} not found.", _nParaId));
         }
         return result;
      }

      /// <summary>
      /// The parameters of the device and of its module instances by numeric ID, read once; the
      /// first parameter with an ID wins.
      /// </summary>
      private Dictionary<uint, IParameterInstanceRef> GetDeviceParameters()
      {
         if (m_dicDeviceParameters == null)
         {
            m_dicDeviceParameters = new Dictionary<uint, IParameterInstanceRef>();
            // The device's own parameters come first, so one of them wins over a module parameter
            // with the same ID; among module instances, the earlier one wins.
            foreach (IParameterInstanceRef parameterInstanceRef in m_device.ParameterInstanceRefs.Concat(m_device.ModuleInstances.SelectMany(mi => mi.ParameterInstanceRefs)))
            {
               if (TryGetParaId(parameterInstanceRef, out uint nParaId) && !m_dicDeviceParameters.ContainsKey(nParaId))
               {
                  m_dicDeviceParameters.Add(nParaId, parameterInstanceRef);
               }
            }
         }
         return m_dicDeviceParameters;
      }

      private object GetValue(uint _nParaId, IModuleInstance _moduleInstance)
      {
         return Find(_nParaId, _moduleInstance)?.Value;
      }

      private bool SetValue(uint _nParaId, IModuleInstance _moduleInstance, object _value)
      {
         IParameterInstanceRef parameterInstanceRef = Find(_nParaId, _moduleInstance);
         if (parameterInstanceRef == null)
         {
            return false;
         }
         // The value is assigned without any check against the parameter's type.
         parameterInstanceRef.Value = _value;
         return true;
      }
   }
}
