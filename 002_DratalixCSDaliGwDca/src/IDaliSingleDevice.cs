namespace Dratalix.CS.DaliGwDca
{
    /// <summary>
    /// A virtual device that stands for one DALI control gear and can be bound to one real device.
    /// </summary>
    public interface IDaliSingleDevice : IDaliVirtualDevice , Mvvm.Framework.IModifyableTransaction , Mvvm.Framework.IModifyable , System.ComponentModel.INotifyPropertyChanged , IIsSelected
    {
        EnumDaliDeviceType DaliDeviceType { get; }
        byte DaliSubType { get; }

        /// <summary>
        /// Holds the bound real device, or none while unassigned.
        /// </summary>
        IDaliRealDevice AssignedRealDevice { get; }

        void AssignRealDevice(IDaliRealDevice _daliRealDevice);

        void DeAssignRealDevice();
    }
}
