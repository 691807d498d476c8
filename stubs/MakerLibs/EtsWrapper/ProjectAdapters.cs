// Stand-in for the maker's wrapper of ETS's SDK (Dratalix.Knx.Ets.Sdk.Project): adapters that
// present the SDK's project objects (Knx.Ets.Sdk.Project) through the wrapper's interfaces.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Dratalix.Knx.Ets.Sdk.Network;
using Dratalix.Knx.Ets.Sdk.Product;
using EtsProject = Knx.Ets.Sdk.Project;

namespace Dratalix.Knx.Ets.Sdk.Project
{
   public sealed class ProjectAdapter : IProject, IProjectRoot
   {
      private readonly EtsProject.Project m_project;

      /// <param name="_sAddinId">Id under which this add-in's data is stored in the project.</param>
      public ProjectAdapter(EtsProject.Project _project, string _sAddinId)
      {
         m_project = _project ?? throw new ArgumentNullException(nameof(_project));
         AddinData = new AddinDataCollectionAdapter(_project.AddInData, _sAddinId);
      }

      public string Name
      {
         get { return m_project.Name; }
      }

      public IProjectRoot Root
      {
         get { return this; }
      }

      public IAddinDataCollection AddinData { get; }

      public IDeviceManagement CreateDeviceManagement(IDevice _device, bool _fCreateProjectReferences)
      {
         var device = _device as DeviceAdapter;
         if (device == null)
            throw new ArgumentException("The device is not a device of the project", nameof(_device));

         return new DeviceManagementAdapter(m_project.CreateDeviceManagement(device.EtsDevice, _fCreateProjectReferences));
      }
   }

   internal sealed class AddinDataCollectionAdapter : IAddinDataCollection
   {
      private readonly EtsProject.AddInDataCollection m_collection;
      private readonly string m_sAddinId;

      public AddinDataCollectionAdapter(EtsProject.AddInDataCollection _collection, string _sAddinId)
      {
         m_collection = _collection;
         m_sAddinId = _sAddinId;
      }

      public IAddinData Add(string _sName, byte[] _baData)
      {
         return new AddinDataAdapter(m_collection.Add(m_sAddinId, _sName, _baData));
      }

      public void Delete(IAddinData _addinData)
      {
         var addinData = _addinData as AddinDataAdapter;
         if (addinData != null)
            m_collection.Remove(addinData.EtsAddInData);
      }

      public IEnumerator<IAddinData> GetEnumerator()
      {
         return m_collection.Select(ad => (IAddinData)new AddinDataAdapter(ad)).GetEnumerator();
      }

      IEnumerator IEnumerable.GetEnumerator()
      {
         return GetEnumerator();
      }
   }

   internal sealed class AddinDataAdapter : IAddinData
   {
      public AddinDataAdapter(EtsProject.AddInData _addInData)
      {
         EtsAddInData = _addInData;
      }

      public EtsProject.AddInData EtsAddInData { get; }

      public string AddinId { get { return EtsAddInData.AddInId; } }
      public string Name { get { return EtsAddInData.Name; } }
      public byte[] Data { get { return EtsAddInData.Data; } }
   }

   /// <summary>
   /// The SDK's selected devices as wrapper devices, one adapter per device.
   /// </summary>
   public sealed class EnumerableDeviceAdapter : IEnumerable<IDevice>
   {
      private readonly List<IDevice> m_liDevices;

      public EnumerableDeviceAdapter(IEnumerable<EtsProject.Device> _devices)
      {
         m_liDevices = _devices.Select(d => (IDevice)new DeviceAdapter(d)).ToList();
      }

      public IEnumerator<IDevice> GetEnumerator()
      {
         return m_liDevices.GetEnumerator();
      }

      IEnumerator IEnumerable.GetEnumerator()
      {
         return GetEnumerator();
      }
   }

   /// <summary>
   /// A project device. PropertyChanged notifications of the SDK device are passed on with this
   /// adapter as sender.
   /// </summary>
   public sealed class DeviceAdapter : IDevice
   {
      private PropertyChangedEventHandler m_propertyChanged;

      public DeviceAdapter(EtsProject.Device _device)
      {
         EtsDevice = _device ?? throw new ArgumentNullException(nameof(_device));
      }

      public EtsProject.Device EtsDevice { get; }

      public event PropertyChangedEventHandler PropertyChanged
      {
         add
         {
            if (m_propertyChanged == null)
               EtsDevice.PropertyChanged += OnDevicePropertyChanged;
            m_propertyChanged += value;
         }
         remove
         {
            m_propertyChanged -= value;
            if (m_propertyChanged == null)
               EtsDevice.PropertyChanged -= OnDevicePropertyChanged;
         }
      }

      public string Id { get { return EtsDevice.Id; } }
      public string Name { get { return EtsDevice.Name; } }
      public string Description { get { return EtsDevice.Description; } }
      public ushort? IndividualAddress { get { return EtsDevice.IndividualAddress; } }
      public string IndividualAddressString { get { return EtsDevice.IndividualAddressString; } }
      public DateTime LastModified { get { return EtsDevice.LastModified; } }
      public bool DeviceSecurityMode { get { return EtsDevice.DeviceSecurityMode; } }

      public bool ApplicationProgramLoaded
      {
         get { return EtsDevice.ApplicationProgramLoaded; }
         set { EtsDevice.ApplicationProgramLoaded = value; }
      }

      public bool CommunicationPartLoaded
      {
         get { return EtsDevice.CommunicationPartLoaded; }
         set { EtsDevice.CommunicationPartLoaded = value; }
      }

      public bool IndividualAddressLoaded
      {
         get { return EtsDevice.IndividualAddressLoaded; }
         set { EtsDevice.IndividualAddressLoaded = value; }
      }

      public bool MediumConfigLoaded
      {
         get { return EtsDevice.MediumConfigLoaded; }
         set { EtsDevice.MediumConfigLoaded = value; }
      }

      public bool ParametersLoaded
      {
         get { return EtsDevice.ParametersLoaded; }
         set { EtsDevice.ParametersLoaded = value; }
      }

      public IProduct Product
      {
         get { return EtsDevice.Product == null ? null : new ProductAdapter(EtsDevice.Product); }
      }

      public IHardware2Program Hardware2Program
      {
         get { return EtsDevice.Hardware2Program == null ? null : new Hardware2ProgramAdapter(EtsDevice.Hardware2Program); }
      }

      public IEnumerable<IParameterInstanceRef> ParameterInstanceRefs
      {
         get { return EtsDevice.ParameterInstanceRefs.Select(pir => (IParameterInstanceRef)new ParameterInstanceRefAdapter(pir)); }
      }

      public IEnumerable<IModuleInstance> ModuleInstances
      {
         get { return EtsDevice.ModuleInstances.Select(mi => (IModuleInstance)new ModuleInstanceAdapter(mi)); }
      }

      private void OnDevicePropertyChanged(object _sender, PropertyChangedEventArgs _e)
      {
         m_propertyChanged?.Invoke(this, _e);
      }
   }

   internal sealed class ProductAdapter : IProduct
   {
      private readonly EtsProject.Product m_product;

      public ProductAdapter(EtsProject.Product _product)
      {
         m_product = _product;
      }

      public string Text { get { return m_product.Text; } }
      public string OrderNumber { get { return m_product.OrderNumber; } }
   }

   internal sealed class Hardware2ProgramAdapter : IHardware2Program
   {
      private readonly EtsProject.Hardware2Program m_hardware2Program;

      public Hardware2ProgramAdapter(EtsProject.Hardware2Program _hardware2Program)
      {
         m_hardware2Program = _hardware2Program;
      }

      public IApplicationProgram ApplicationProgram
      {
         get { return m_hardware2Program.ApplicationProgram == null ? null : new ApplicationProgramAdapter(m_hardware2Program.ApplicationProgram); }
      }
   }

   internal sealed class ApplicationProgramAdapter : IApplicationProgram
   {
      private readonly EtsProject.ApplicationProgram m_applicationProgram;

      public ApplicationProgramAdapter(EtsProject.ApplicationProgram _applicationProgram)
      {
         m_applicationProgram = _applicationProgram;
      }

      public IManufacturer Manufacturer
      {
         get { return m_applicationProgram.Manufacturer == null ? null : new ManufacturerAdapter(m_applicationProgram.Manufacturer); }
      }

      public ushort ApplicationNumber { get { return m_applicationProgram.ApplicationNumber; } }
      public byte ApplicationVersion { get { return m_applicationProgram.ApplicationVersion; } }
      public string Fingerprint { get { return m_applicationProgram.Fingerprint; } }
      public IEnumerable<byte> ReplacesVersions { get { return m_applicationProgram.ReplacesVersions; } }
      public byte[] HardwareType { get { return m_applicationProgram.HardwareType; } }
      public bool SupportsExtendedMemoryServices { get { return m_applicationProgram.SupportsExtendedMemoryServices; } }

      public IMaskVersion MaskVersion
      {
         get { return m_applicationProgram.MaskVersion == null ? null : new MaskVersionAdapter(m_applicationProgram.MaskVersion); }
      }
   }

   internal sealed class ManufacturerAdapter : IManufacturer
   {
      private readonly EtsProject.Manufacturer m_manufacturer;

      public ManufacturerAdapter(EtsProject.Manufacturer _manufacturer)
      {
         m_manufacturer = _manufacturer;
      }

      public string Name { get { return m_manufacturer.Name; } }
      public ushort KnxManufacturerId { get { return m_manufacturer.KnxManufacturerId; } }
   }

   internal sealed class MaskVersionAdapter : IMaskVersion
   {
      private readonly EtsProject.MaskVersion m_maskVersion;

      public MaskVersionAdapter(EtsProject.MaskVersion _maskVersion)
      {
         m_maskVersion = _maskVersion;
      }

      public string Id { get { return m_maskVersion.Id; } }
      public string Name { get { return m_maskVersion.Name; } }
   }

   internal sealed class ModuleInstanceAdapter : IModuleInstance
   {
      private readonly EtsProject.ModuleInstance m_moduleInstance;

      public ModuleInstanceAdapter(EtsProject.ModuleInstance _moduleInstance)
      {
         m_moduleInstance = _moduleInstance;
      }

      public string Id { get { return m_moduleInstance.Id; } }

      public IEnumerable<IParameterInstanceRef> ParameterInstanceRefs
      {
         get { return m_moduleInstance.ParameterInstanceRefs.Select(pir => (IParameterInstanceRef)new ParameterInstanceRefAdapter(pir)); }
      }
   }

   internal sealed class ParameterInstanceRefAdapter : IParameterInstanceRef
   {
      private readonly EtsProject.ParameterInstanceRef m_parameterInstanceRef;

      public ParameterInstanceRefAdapter(EtsProject.ParameterInstanceRef _parameterInstanceRef)
      {
         m_parameterInstanceRef = _parameterInstanceRef;
      }

      public IParameterRef ParameterRef
      {
         get { return new ParameterRefAdapter(m_parameterInstanceRef.ParameterRef); }
      }

      public bool IsActive { get { return m_parameterInstanceRef.IsActive; } }

      public object Value
      {
         get { return m_parameterInstanceRef.Value; }
         set { m_parameterInstanceRef.Value = value; }
      }
   }
}
