// Stand-in for ETS's SDK (Knx.Ets.Sdk.Project.Device): a device of the project with its product,
// application program, parameter instances, module instances and download state flags.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace Knx.Ets.Sdk.Project
{
   public class Device : DomObject, INotifyPropertyChanged
   {
      private DateTime m_dtLastModified;
      private bool m_fApplicationProgramLoaded;
      private bool m_fCommunicationPartLoaded;
      private bool m_fIndividualAddressLoaded;
      private bool m_fMediumConfigLoaded;
      private bool m_fParametersLoaded;

      public Device(string _sId, string _sName, Product _product, Hardware2Program _hardware2Program) : base(_sId)
      {
         Name = _sName;
         Description = string.Empty;
         Product = _product;
         Hardware2Program = _hardware2Program;
         m_dtLastModified = DateTime.Now;
      }

      public event PropertyChangedEventHandler PropertyChanged;

      public string Name { get; set; }
      public string Description { get; set; }

      /// <summary>
      /// Area, line and device packed in 4, 4 and 8 bits (1.1.5 is 0x1105); null while the device
      /// has none.
      /// </summary>
      public ushort? IndividualAddress { get; set; }

      public string IndividualAddressString
      {
         get
         {
            if (!IndividualAddress.HasValue)
               return string.Empty;

            ushort wAddress = IndividualAddress.Value;
            return string.Format("{0}.{1}.{2}", wAddress >> 12, (wAddress >> 8) & 0x0F, wAddress & 0xFF);
         }
      }

      public bool DeviceSecurityMode { get; set; }

      public Product Product { get; }
      public Hardware2Program Hardware2Program { get; }

      public List<ParameterInstanceRef> ParameterInstanceRefs { get; } = new List<ParameterInstanceRef>();
      public List<ModuleInstance> ModuleInstances { get; } = new List<ModuleInstance>();

      public DateTime LastModified
      {
         get { return m_dtLastModified; }
         set { SetAndNotify(ref m_dtLastModified, value); }
      }

      public bool ApplicationProgramLoaded
      {
         get { return m_fApplicationProgramLoaded; }
         set { SetAndNotify(ref m_fApplicationProgramLoaded, value); }
      }

      public bool CommunicationPartLoaded
      {
         get { return m_fCommunicationPartLoaded; }
         set { SetAndNotify(ref m_fCommunicationPartLoaded, value); }
      }

      public bool IndividualAddressLoaded
      {
         get { return m_fIndividualAddressLoaded; }
         set { SetAndNotify(ref m_fIndividualAddressLoaded, value); }
      }

      public bool MediumConfigLoaded
      {
         get { return m_fMediumConfigLoaded; }
         set { SetAndNotify(ref m_fMediumConfigLoaded, value); }
      }

      public bool ParametersLoaded
      {
         get { return m_fParametersLoaded; }
         set { SetAndNotify(ref m_fParametersLoaded, value); }
      }

      private void SetAndNotify<T>(ref T _field, T _value, [CallerMemberName] string _sPropertyName = null)
      {
         if (EqualityComparer<T>.Default.Equals(_field, _value))
            return;

         _field = _value;
         PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(_sPropertyName));
      }
   }
}
