// Stand-in for the maker's wrapper of ETS's SDK (Dratalix.Knx.Ets.Sdk.Network): the
// device-management session as the plug-in reaches it, adapted onto the SDK's session.
using System;
using Dratalix.Knx.Ets.Common.Types;
using Dratalix.Knx.Ets.Common.Types.Enumerations;
using Dratalix.Knx.Ets.Sdk.Project;
using EtsNetwork = Knx.Ets.Sdk.Network;

namespace Dratalix.Knx.Ets.Sdk.Network
{
   public enum WriteOptions
   {
      None,
      NoVerify
   }

   public interface IPropertyDescriptor
   {
      ushort MaxElements { get; }
   }

   public interface IDeviceDescriptor
   {
      string MaskVersionId { get; }
      IMaskVersion MaskVersion { get; }
   }

   public interface IDeviceManagement : IDisposable
   {
      void Connect();
      void Disconnect();
      IDeviceDescriptor GetDeviceDescriptor();
      int MaxApduLength { get; }
      int MaxUsedApduLength { get; set; }
      byte[] ReadProperty(byte _bObjectIndex, byte _bPropertyId, PropType _eType, ushort _wStartElement, ushort _wCount, uint _dwBytesToRead);
      void WriteProperty(byte _bObjectIndex, byte _bPropertyId, PropType _eType, ushort _wStartElement, ushort _wCount, byte[] _baData, byte[] _baMask, WriteOptions _eOptions);
      IPropertyDescriptor ReadPropertyDescriptorById(byte _bObjectIndex, byte _bPropertyId);
      byte InvokeFunctionProperty(byte _bObjectIndex, byte _bPropertyId, byte[] _baCommand, ref byte[] _baReturned);
      byte ReadFunctionProperty(byte _bObjectIndex, byte _bPropertyId, byte[] _baCommand, ref byte[] _baReturned);
   }

   public sealed class DeviceManagementAdapter : IDeviceManagement
   {
      private readonly EtsNetwork.IDeviceManagement m_devMgmnt;

      public DeviceManagementAdapter(EtsNetwork.IDeviceManagement _devMgmnt)
      {
         m_devMgmnt = _devMgmnt ?? throw new ArgumentNullException(nameof(_devMgmnt));
      }

      public void Connect()
      {
         m_devMgmnt.Connect();
      }

      public void Disconnect()
      {
         m_devMgmnt.Disconnect();
      }

      public void Dispose()
      {
         m_devMgmnt.Dispose();
      }

      public IDeviceDescriptor GetDeviceDescriptor()
      {
         return new DeviceDescriptorAdapter(m_devMgmnt.GetDeviceDescriptor());
      }

      public int MaxApduLength
      {
         get { return m_devMgmnt.MaxApduLength; }
      }

      public int MaxUsedApduLength
      {
         get { return m_devMgmnt.MaxUsedApduLength; }
         set { m_devMgmnt.MaxUsedApduLength = value; }
      }

      public byte[] ReadProperty(byte _bObjectIndex, byte _bPropertyId, PropType _eType, ushort _wStartElement, ushort _wCount, uint _dwBytesToRead)
      {
         return m_devMgmnt.ReadProperty(_bObjectIndex, _bPropertyId, _eType.ToEts(), _wStartElement, _wCount, _dwBytesToRead);
      }

      public void WriteProperty(byte _bObjectIndex, byte _bPropertyId, PropType _eType, ushort _wStartElement, ushort _wCount, byte[] _baData, byte[] _baMask, WriteOptions _eOptions)
      {
         var eOptions = (_eOptions == WriteOptions.NoVerify) ? EtsNetwork.WriteOptions.NoVerify : EtsNetwork.WriteOptions.None;
         m_devMgmnt.WriteProperty(_bObjectIndex, _bPropertyId, _eType.ToEts(), _wStartElement, _wCount, _baData, _baMask, eOptions);
      }

      public IPropertyDescriptor ReadPropertyDescriptorById(byte _bObjectIndex, byte _bPropertyId)
      {
         return new PropertyDescriptorAdapter(m_devMgmnt.ReadPropertyDescriptorById(_bObjectIndex, _bPropertyId));
      }

      public byte InvokeFunctionProperty(byte _bObjectIndex, byte _bPropertyId, byte[] _baCommand, ref byte[] _baReturned)
      {
         return m_devMgmnt.InvokeFunctionProperty(_bObjectIndex, _bPropertyId, _baCommand, ref _baReturned);
      }

      public byte ReadFunctionProperty(byte _bObjectIndex, byte _bPropertyId, byte[] _baCommand, ref byte[] _baReturned)
      {
         return m_devMgmnt.ReadFunctionProperty(_bObjectIndex, _bPropertyId, _baCommand, ref _baReturned);
      }
   }

   internal sealed class DeviceDescriptorAdapter : IDeviceDescriptor
   {
      private readonly EtsNetwork.DeviceDescriptor m_descriptor;

      public DeviceDescriptorAdapter(EtsNetwork.DeviceDescriptor _descriptor)
      {
         m_descriptor = _descriptor;
      }

      public string MaskVersionId
      {
         get { return m_descriptor.MaskVersionId; }
      }

      public IMaskVersion MaskVersion
      {
         get { return new MaskVersionAdapter(m_descriptor.MaskVersion); }
      }
   }

   internal sealed class PropertyDescriptorAdapter : IPropertyDescriptor
   {
      private readonly EtsNetwork.PropertyDescriptor m_descriptor;

      public PropertyDescriptorAdapter(EtsNetwork.PropertyDescriptor _descriptor)
      {
         m_descriptor = _descriptor;
      }

      public ushort MaxElements
      {
         get { return m_descriptor.MaxElements; }
      }
   }
}
