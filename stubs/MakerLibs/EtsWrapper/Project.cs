// Stand-in for the maker's wrapper of ETS's SDK (Dratalix.Knx.Ets.Sdk.Project): the project, its
// devices, catalogue data, module and parameter instances and add-in data as the plug-in reaches
// them.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using Dratalix.Knx.Ets.Sdk.Network;
using Dratalix.Knx.Ets.Sdk.Product;

namespace Dratalix.Knx.Ets.Sdk.Project
{
   public interface IProject
   {
      string Name { get; }
      IProjectRoot Root { get; }
      IAddinDataCollection AddinData { get; }
   }

   public interface IProjectRoot
   {
      /// <summary>
      /// Opens a session to the device; the caller connects, disconnects and disposes it.
      /// </summary>
      IDeviceManagement CreateDeviceManagement(IDevice _device, bool _fCreateProjectReferences);
   }

   public interface IAddinData
   {
      string AddinId { get; }
      string Name { get; }
      byte[] Data { get; }
   }

   /// <summary>
   /// The project's add-in data; Add stores an entry under the running add-in's id.
   /// </summary>
   public interface IAddinDataCollection : IEnumerable<IAddinData>
   {
      IAddinData Add(string _sName, byte[] _baData);
      void Delete(IAddinData _addinData);
   }

   public interface IDevice : INotifyPropertyChanged
   {
      string Id { get; }
      string Name { get; }
      string Description { get; }
      ushort? IndividualAddress { get; }
      string IndividualAddressString { get; }
      DateTime LastModified { get; }
      bool DeviceSecurityMode { get; }

      bool ApplicationProgramLoaded { get; set; }
      bool CommunicationPartLoaded { get; set; }
      bool IndividualAddressLoaded { get; set; }
      bool MediumConfigLoaded { get; set; }
      bool ParametersLoaded { get; set; }

      IProduct Product { get; }
      IHardware2Program Hardware2Program { get; }
      IEnumerable<IParameterInstanceRef> ParameterInstanceRefs { get; }
      IEnumerable<IModuleInstance> ModuleInstances { get; }
   }

   public interface IProduct
   {
      string Text { get; }
      string OrderNumber { get; }
   }

   public interface IHardware2Program
   {
      IApplicationProgram ApplicationProgram { get; }
   }

   public interface IApplicationProgram
   {
      IManufacturer Manufacturer { get; }
      ushort ApplicationNumber { get; }
      byte ApplicationVersion { get; }
      string Fingerprint { get; }
      IEnumerable<byte> ReplacesVersions { get; }
      IMaskVersion MaskVersion { get; }
      /// <summary>
      /// The 6 bytes of the hardware type the program's load procedure compares; null when none.
      /// </summary>
      byte[] HardwareType { get; }
      bool SupportsExtendedMemoryServices { get; }
   }

   public interface IManufacturer
   {
      string Name { get; }
      ushort KnxManufacturerId { get; }
   }

   public interface IMaskVersion
   {
      string Id { get; }
      string Name { get; }
   }

   public interface IModuleInstance
   {
      string Id { get; }
      IEnumerable<IParameterInstanceRef> ParameterInstanceRefs { get; }
   }

   public interface IParameterInstanceRef
   {
      IParameterRef ParameterRef { get; }
      bool IsActive { get; }
      object Value { get; set; }
   }
}
