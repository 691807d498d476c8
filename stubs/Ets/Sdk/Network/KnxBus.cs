// In-memory stand-in for the KNX bus and the devices on it (the gateway among them), reached by
// ETS's device-management session (Knx.Ets.Sdk.Network.DeviceManagement). A device holds interface
// objects by index; each holds properties (elements numbered from 1) and function properties.
using System;
using System.Collections.Generic;
using Knx.Ets.Common.Types;

namespace Knx.Ets.Sdk.Network
{
   public class KnxBus
   {
      private readonly Dictionary<ushort, BusDevice> m_dicDevices = new Dictionary<ushort, BusDevice>();

      public void Attach(ushort _wIndividualAddress, BusDevice _device)
      {
         m_dicDevices[_wIndividualAddress] = _device;
      }

      public void Detach(ushort _wIndividualAddress)
      {
         m_dicDevices.Remove(_wIndividualAddress);
      }

      public BusDevice Find(ushort _wIndividualAddress)
      {
         BusDevice device;
         return m_dicDevices.TryGetValue(_wIndividualAddress, out device) ? device : null;
      }
   }

   public class BusDevice
   {
      public const int MinApduLength = 15;

      private readonly Dictionary<byte, InterfaceObject> m_dicObjects = new Dictionary<byte, InterfaceObject>();

      /// <param name="_wMaskVersion">Device descriptor type 0, e.g. 0x07B0.</param>
      public BusDevice(ushort _wMaskVersion, int _nMaxApduLength)
      {
         MaskVersion = _wMaskVersion;
         MaxApduLength = _nMaxApduLength;
      }

      public ushort MaskVersion { get; }
      public int MaxApduLength { get; }

      public InterfaceObject AddInterfaceObject(byte _bIndex)
      {
         var interfaceObject = new InterfaceObject(_bIndex);
         m_dicObjects[_bIndex] = interfaceObject;
         return interfaceObject;
      }

      public InterfaceObject GetInterfaceObject(byte _bIndex)
      {
         InterfaceObject interfaceObject;
         return m_dicObjects.TryGetValue(_bIndex, out interfaceObject) ? interfaceObject : null;
      }
   }

   public class InterfaceObject
   {
      private readonly Dictionary<byte, InterfaceObjectProperty> m_dicProperties = new Dictionary<byte, InterfaceObjectProperty>();
      private readonly Dictionary<byte, FunctionProperty> m_dicFunctionProperties = new Dictionary<byte, FunctionProperty>();

      public InterfaceObject(byte _bIndex)
      {
         Index = _bIndex;
      }

      public byte Index { get; }

      /// <summary>
      /// Adds a property of _wMaxElements elements. _baValue (optional) gives the first elements'
      /// bytes; the rest is zero.
      /// </summary>
      public InterfaceObjectProperty AddProperty(byte _bPropertyId, PropType _eType, ushort _wMaxElements, byte[] _baValue = null, bool _fWriteable = true)
      {
         var property = new InterfaceObjectProperty(_bPropertyId, _eType, _wMaxElements, _fWriteable);
         if (_baValue != null)
            Array.Copy(_baValue, property.Value, Math.Min(_baValue.Length, property.Value.Length));
         m_dicProperties[_bPropertyId] = property;
         return property;
      }

      public InterfaceObjectProperty GetProperty(byte _bPropertyId)
      {
         InterfaceObjectProperty property;
         return m_dicProperties.TryGetValue(_bPropertyId, out property) ? property : null;
      }

      public FunctionProperty AddFunctionProperty(byte _bPropertyId)
      {
         var property = new FunctionProperty(_bPropertyId);
         m_dicFunctionProperties[_bPropertyId] = property;
         return property;
      }

      public FunctionProperty GetFunctionProperty(byte _bPropertyId)
      {
         FunctionProperty property;
         return m_dicFunctionProperties.TryGetValue(_bPropertyId, out property) ? property : null;
      }
   }

   public class InterfaceObjectProperty
   {
      public InterfaceObjectProperty(byte _bId, PropType _eType, ushort _wMaxElements, bool _fWriteable)
      {
         Id = _bId;
         Type = _eType;
         MaxElements = _wMaxElements;
         Writeable = _fWriteable;
         Value = new byte[_wMaxElements * ElementSize];
      }

      public byte Id { get; }
      public PropType Type { get; }
      public ushort MaxElements { get; }
      public bool Writeable { get; }
      public int ElementSize { get { return Type.GetElementSize(); } }

      /// <summary>
      /// All elements' bytes, element 1 first.
      /// </summary>
      public byte[] Value { get; }

      /// <summary>
      /// Called after each write with its start element and count, as a device reacts to a write.
      /// </summary>
      public Action<ushort, ushort> Written { get; set; }

      public byte[] Read(ushort _wStartElement, ushort _wCount)
      {
         int nOffset = GetOffset(_wStartElement, _wCount);
         var baResult = new byte[_wCount * ElementSize];
         Array.Copy(Value, nOffset, baResult, 0, baResult.Length);
         return baResult;
      }

      /// <summary>
      /// Writes the bits set in the mask; the others keep their value.
      /// </summary>
      public void Write(ushort _wStartElement, ushort _wCount, byte[] _baData, byte[] _baMask)
      {
         if (!Writeable)
            throw new InvalidOperationException(string.Format("Property {0} is read only", Id));

         int nOffset = GetOffset(_wStartElement, _wCount);
         int nLength = _wCount * ElementSize;
         if (_baData == null || _baData.Length != nLength)
            throw new ArgumentException(string.Format("Property {0} takes {1} bytes for {2} elements", Id, nLength, _wCount), nameof(_baData));

         for (int i = 0; i < nLength; i++)
         {
            byte bMask = (_baMask != null && i < _baMask.Length) ? _baMask[i] : (byte)0xFF;
            Value[nOffset + i] = (byte)((Value[nOffset + i] & ~bMask) | (_baData[i] & bMask));
         }
         Written?.Invoke(_wStartElement, _wCount);
      }

      private int GetOffset(ushort _wStartElement, ushort _wCount)
      {
         if (_wStartElement < 1 || _wCount < 1 || _wStartElement + _wCount - 1 > MaxElements)
            throw new ArgumentOutOfRangeException(nameof(_wStartElement), string.Format("Property {0} has elements 1 to {1}; asked {2} from {3}", Id, MaxElements, _wCount, _wStartElement));
         return (_wStartElement - 1) * ElementSize;
      }
   }

   /// <summary>
   /// Answers a function-property command or state read: returns the result byte and sets the
   /// returned data.
   /// </summary>
   public delegate byte FunctionPropertyHandler(byte[] _baCommand, ref byte[] _baReturned);

   /// <summary>
   /// A function property. It keeps the last command; without a handler a command is answered
   /// with result 0 and no data, and a state read with result 0 and the State bytes.
   /// </summary>
   public class FunctionProperty
   {
      public FunctionProperty(byte _bId)
      {
         Id = _bId;
      }

      public byte Id { get; }
      public byte[] LastCommand { get; private set; }
      public byte[] State { get; set; } = new byte[0];
      public FunctionPropertyHandler CommandHandler { get; set; }
      public FunctionPropertyHandler StateReadHandler { get; set; }

      public byte Invoke(byte[] _baCommand, ref byte[] _baReturned)
      {
         LastCommand = (byte[])_baCommand.Clone();
         if (CommandHandler != null)
            return CommandHandler(_baCommand, ref _baReturned);

         _baReturned = new byte[0];
         return 0;
      }

      public byte ReadState(byte[] _baCommand, ref byte[] _baReturned)
      {
         if (StateReadHandler != null)
            return StateReadHandler(_baCommand, ref _baReturned);

         _baReturned = (byte[])State.Clone();
         return 0;
      }
   }
}
