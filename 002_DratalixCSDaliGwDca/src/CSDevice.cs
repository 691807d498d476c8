using System;
using Dratalix.Knx.Ets.Sdk.Project;

namespace Dratalix.CS.DaliGwDca
{
    /// <summary>
    /// A gateway device of the ETS device list: the project device together with its state and
    /// the interface objects read from the real device. The installed versions are those of the
    /// interface objects read last; nothing is read from the bus here.
    /// </summary>
    public class CSDevice : ICSDeviceDaliGateway
    {
        private readonly IDevice m_device;

        private readonly IDeviceInfoDaliGateway m_info;

        public IDevice Device
        { get { return m_device; } }

        public IDeviceInfoDaliGateway Info
        { get { return m_info; } }

        IDeviceInfo ICSDevice.Info
        { get { return m_info; } }

        public CSDevice(IDevice _device)
        {
            if (_device == null)
            { throw new ArgumentNullException(string.Format("Argument is not valid. ['{0}' must not be 'null']", "_device")); }

            m_device = _device;
            m_info = new CSDeviceInfoDaliGateway();
        }

        #region Statics

        /// <summary>
        /// The individual address (where the device has one) followed by the device name, or by
        /// the product text where the device has no name.
        /// </summary>
        public static string CreateNameFromDevice(IDevice _device)
        {
            if (_device == null)
            { return string.Empty; }

            string sName = _device.Name;

            if (string.IsNullOrEmpty(sName) && _device.Product != null)
            {
                sName = _device.Product.Text;
            }

            if (_device.IndividualAddress.HasValue)
            {
                sName = string.IsNullOrEmpty(sName) ? _device.IndividualAddressString : string.Format("{0} {1}", _device.IndividualAddressString, sName);
            }

            return sName ?? string.Empty;
        }

        /// <summary>
        /// The KNX manufacturer id of the device's application program in the product database;
        /// null when the device has none.
        /// </summary>
        public static ushort? GetManufacturerIdFromProductDataBaseOfDevice(IDevice _device)
        {
            var manufacturer = _device?.Hardware2Program?.ApplicationProgram?.Manufacturer;

            return manufacturer == null ? (ushort?)null : manufacturer.KnxManufacturerId;
        }

        /// <summary>
        /// Whether the device's application program supports the extended memory services; false
        /// when the device has no application program.
        /// </summary>
        public static bool DoesDeviceSupportExtendedMemoryServices(IDevice _device)
        {
            var applicationProgram = _device?.Hardware2Program?.ApplicationProgram;

            return applicationProgram != null && applicationProgram.SupportsExtendedMemoryServices;
        }

        #endregion Statics

        public int CompareTo(ICSDevice _other)
        {
            if (_other == null)
            { return 1; }

            // Devices with an individual address come first, in address order; then by name.
            ushort? wAddress = m_device.IndividualAddress;
            ushort? wAddressOther = _other.Device.IndividualAddress;

            if (wAddress.HasValue != wAddressOther.HasValue)
            { return wAddress.HasValue ? -1 : 1; }

            if (wAddress.HasValue && wAddress.Value != wAddressOther.Value)
            { return wAddress.Value.CompareTo(wAddressOther.Value); }

            return string.Compare(CreateName(), _other.CreateName(), StringComparison.CurrentCulture);
        }

        public string CreateName()
        {
            return CreateNameFromDevice(m_device);
        }

        public string GetDescription()
        {
            return m_device.Description ?? string.Empty;
        }

        public string GetDescriptionAndName()
        {
            string sDescription = GetDescription();
            string sName = CreateName();

            return string.IsNullOrEmpty(sDescription) ? sName : string.Format("{0} {1}", sName, sDescription);
        }

        public EnumDeviceState GetDeviceState()
        {
            return m_info.State;
        }

        public string GetInstalledApplicationVersion(Func<bool> _fncDoCancel)
        {
            return GetInterfaceObjectDevice(_fncDoCancel)?.UserApplicationVersion;
        }

        public string GetInstalledStackVersion(Func<bool> _fncDoCancel)
        {
            return GetInterfaceObjectDevice(_fncDoCancel)?.UserStackVersion;
        }

        public ushort? GetInstalledFirmwareVersion(Func<bool> _fncDoCancel)
        {
            var interfaceObjectDevice = GetInterfaceObjectDevice(_fncDoCancel);

            if (interfaceObjectDevice == null || !CSInterfaceObject.IsValidVersion(interfaceObjectDevice.Version))
            { return null; }

            return interfaceObjectDevice.Version;
        }

        public IInterfaceObjectDevice GetInterfaceObjectDevice(Func<bool> _fncDoCancel)
        {
            return m_info.GetInterfaceObjectDevice(_fncDoCancel);
        }

        public IInterfaceObjectDaliSystem GetInterfaceObjectDaliSystem(EnumDaliSystem _eDaliSystem, Func<bool> _fncDoCancel)
        {
            return m_info.GetInterfaceObjectDaliSystem(_eDaliSystem, _fncDoCancel);
        }

        public ushort? GetManufacturerIdFromProductDataBase()
        {
            return GetManufacturerIdFromProductDataBaseOfDevice(m_device);
        }

        public bool IsMatchDevice(bool? _fnIsSelected, EnumDeviceState? _enStates)
        {
            return m_info.IsMatchDevice(_fnIsSelected, _enStates);
        }

        public void ResetDeviceState()
        {
            m_info.State = EnumDeviceState.dsUnknown;
            m_info.Error = false;
        }

        public void ResetDeviceStateAndInterfaceObjectsOfDevice()
        {
            ResetDeviceState();
            ResetInterfaceObjectsOfDevice();
        }

        public void ResetInterfaceObjectsOfDevice()
        {
            m_info.ClearInterfaceObjects();
        }

        public void SetDeviceState(EnumDeviceState _eDeviceState)
        {
            m_info.State = _eDeviceState;
        }
    }
}
