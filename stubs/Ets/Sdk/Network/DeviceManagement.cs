// Stand-in for ETS's SDK (Knx.Ets.Sdk.Network): the connection-oriented device-management session
// the tool opens to one device: connect, device descriptor, interface-object property
// read/write/descriptor and function properties. It talks to the in-memory devices on KnxBus.
using System;
using Knx.Ets.Common.Types;

namespace Knx.Ets.Sdk.Network
{
   public enum WriteOptions
   {
      None,
      NoVerify
   }

   public interface IDeviceManagement : IDisposable
   {
      void Connect();
      void Disconnect();
      DeviceDescriptor GetDeviceDescriptor();
      int MaxApduLength { get; }
      int MaxUsedApduLength { get; set; }
      byte[] ReadProperty(byte _bObjectIndex, byte _bPropertyId, PropType _eType, ushort _wStartElement, ushort _wCount, uint _dwBytesToRead);
      void WriteProperty(byte _bObjectIndex, byte _bPropertyId, PropType _eType, ushort _wStartElement, ushort _wCount, byte[] _baData, byte[] _baMask, WriteOptions _eOptions);
      PropertyDescriptor ReadPropertyDescriptorById(byte _bObjectIndex, byte _bPropertyId);
      byte InvokeFunctionProperty(byte _bObjectIndex, byte _bPropertyId, byte[] _baCommand, ref byte[] _baReturned);
      byte ReadFunctionProperty(byte _bObjectIndex, byte _bPropertyId, byte[] _baCommand, ref byte[] _baReturned);
   }

   /// <summary>
   /// Mask version read from the device (descriptor type 0), named from the project's master data
   /// when the project device's application program has the same mask.
   /// </summary>
   public class DeviceDescriptor
   {
      public DeviceDescriptor(ushort _wValue, Knx.Ets.Sdk.Project.MaskVersion _maskVersion)
      {
         Value = _wValue;
         MaskVersion = _maskVersion;
      }

      public ushort Value { get; }
      public string MaskVersionId { get { return MaskVersion.Id; } }
      public Knx.Ets.Sdk.Project.MaskVersion MaskVersion { get; }
   }

   public class PropertyDescriptor
   {
      public PropertyDescriptor(byte _bObjectIndex, byte _bPropertyId, PropType _eType, ushort _wMaxElements, bool _fWriteable)
      {
         ObjectIndex = _bObjectIndex;
         PropertyId = _bPropertyId;
         Type = _eType;
         MaxElements = _wMaxElements;
         Writeable = _fWriteable;
      }

      public byte ObjectIndex { get; }
      public byte PropertyId { get; }
      public PropType Type { get; }
      public ushort MaxElements { get; }
      public bool Writeable { get; }
   }

   public sealed class DeviceManagement : IDeviceManagement
   {
      private readonly KnxBus m_bus;
      private readonly Knx.Ets.Sdk.Project.Device m_device;
      private BusDevice m_connectedDevice;
      private int m_nMaxUsedApduLength;

      public DeviceManagement(KnxBus _bus, Knx.Ets.Sdk.Project.Device _device, bool _fCreateProjectReferences)
      {
         m_bus = _bus ?? throw new ArgumentNullException(nameof(_bus));
         m_device = _device ?? throw new ArgumentNullException(nameof(_device));
         CreateProjectReferences = _fCreateProjectReferences;
      }

      public bool CreateProjectReferences { get; }

      public bool IsConnected { get { return m_connectedDevice != null; } }

      public void Connect()
      {
         if (!m_device.IndividualAddress.HasValue)
            throw new InvalidOperationException(string.Format("Device '{0}' has no individual address", m_device.Name));

         BusDevice busDevice = m_bus.Find(m_device.IndividualAddress.Value);
         if (busDevice == null)
            throw new TimeoutException(string.Format("No response from {0}", m_device.IndividualAddressString));

         m_connectedDevice = busDevice;
         m_nMaxUsedApduLength = busDevice.MaxApduLength;
      }

      public void Disconnect()
      {
         m_connectedDevice = null;
      }

      public void Dispose()
      {
         Disconnect();
      }

      public DeviceDescriptor GetDeviceDescriptor()
      {
         ushort wMask = Connected.MaskVersion;
         string sId = string.Format("MV-{0:X4}", wMask);
         Knx.Ets.Sdk.Project.MaskVersion projectMask = m_device.Hardware2Program?.ApplicationProgram?.MaskVersion;
         string sName = (projectMask != null && projectMask.Id == sId) ? projectMask.Name : sId;
         return new DeviceDescriptor(wMask, new Knx.Ets.Sdk.Project.MaskVersion(sId, sName));
      }

      public int MaxApduLength
      {
         get { return Connected.MaxApduLength; }
      }

      public int MaxUsedApduLength
      {
         get
         {
            _ = Connected;
            return m_nMaxUsedApduLength;
         }
         set
         {
            BusDevice busDevice = Connected;
            if (value < BusDevice.MinApduLength || value > busDevice.MaxApduLength)
               throw new ArgumentOutOfRangeException(nameof(value), value, string.Format("The device takes APDUs of {0} to {1} bytes", BusDevice.MinApduLength, busDevice.MaxApduLength));
            m_nMaxUsedApduLength = value;
         }
      }

      public byte[] ReadProperty(byte _bObjectIndex, byte _bPropertyId, PropType _eType, ushort _wStartElement, ushort _wCount, uint _dwBytesToRead)
      {
         lock (Connected)
            return GetProperty(_bObjectIndex, _bPropertyId).Read(_wStartElement, _wCount);
      }

      public void WriteProperty(byte _bObjectIndex, byte _bPropertyId, PropType _eType, ushort _wStartElement, ushort _wCount, byte[] _baData, byte[] _baMask, WriteOptions _eOptions)
      {
         lock (Connected)
            GetProperty(_bObjectIndex, _bPropertyId).Write(_wStartElement, _wCount, _baData, _baMask);
      }

      public PropertyDescriptor ReadPropertyDescriptorById(byte _bObjectIndex, byte _bPropertyId)
      {
         InterfaceObjectProperty property = GetProperty(_bObjectIndex, _bPropertyId);
         return new PropertyDescriptor(_bObjectIndex, _bPropertyId, property.Type, property.MaxElements, property.Writeable);
      }

      public byte InvokeFunctionProperty(byte _bObjectIndex, byte _bPropertyId, byte[] _baCommand, ref byte[] _baReturned)
      {
         lock (Connected)
            return GetFunctionProperty(_bObjectIndex, _bPropertyId).Invoke(_baCommand, ref _baReturned);
      }

      public byte ReadFunctionProperty(byte _bObjectIndex, byte _bPropertyId, byte[] _baCommand, ref byte[] _baReturned)
      {
         lock (Connected)
            return GetFunctionProperty(_bObjectIndex, _bPropertyId).ReadState(_baCommand, ref _baReturned);
      }

      private BusDevice Connected
      {
         get
         {
            if (m_connectedDevice == null)
               throw new InvalidOperationException("Not connected");
            return m_connectedDevice;
         }
      }

      private InterfaceObject GetInterfaceObject(byte _bObjectIndex)
      {
         InterfaceObject interfaceObject = Connected.GetInterfaceObject(_bObjectIndex);
         if (interfaceObject == null)
            throw new InvalidOperationException(string.Format("Device has no interface object {0}", _bObjectIndex));
         return interfaceObject;
      }

      private InterfaceObjectProperty GetProperty(byte _bObjectIndex, byte _bPropertyId)
      {
         InterfaceObjectProperty property = GetInterfaceObject(_bObjectIndex).GetProperty(_bPropertyId);
         if (property == null)
            throw new InvalidOperationException(string.Format("Interface object {0} has no property {1}", _bObjectIndex, _bPropertyId));
         return property;
      }

      private FunctionProperty GetFunctionProperty(byte _bObjectIndex, byte _bPropertyId)
      {
         FunctionProperty property = GetInterfaceObject(_bObjectIndex).GetFunctionProperty(_bPropertyId);
         if (property == null)
            throw new InvalidOperationException(string.Format("Interface object {0} has no function property {1}", _bObjectIndex, _bPropertyId));
         return property;
      }
   }
}
