using System.ComponentModel;
using Mvvm.Framework;

namespace Dratalix.CS.DaliGwDca
{
    /// <summary>
    /// Base for virtual devices, both single devices and groups; supports transactional edits and
    /// selection.
    /// </summary>
    public interface IDaliVirtualDevice : IDaliBaseDevice , Mvvm.Framework.IModifyableTransaction , Mvvm.Framework.IModifyable , System.ComponentModel.INotifyPropertyChanged , IIsSelected
    {
        EnumDaliDeviceCategory DaliDeviceCategory { get; }
        bool IsAssigned { get; }
        /// <summary>
        /// Writes this device's configuration to the gateway.
        /// </summary>
        void Commission();
    }
}
