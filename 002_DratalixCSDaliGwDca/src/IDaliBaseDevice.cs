using System.ComponentModel;
using Mvvm.Framework;

namespace Dratalix.CS.DaliGwDca
{
  public interface IDaliBaseDevice : System.IComparable<IDaliBaseDevice>, IModifyableTransaction, INotifyPropertyChanged, IIsSelected
  {
    #region Properties
    System.Guid ID { get; }
    string Name { get; set; }
    bool Error { get; set; }
    
    // Comm Response
    /// <summary>
    /// Hardware Adresse (persist)
    /// </summary>
    uint InstanceNumber { get; set; }

    /// <summary>
    /// Short Adresse (persist)
    /// </summary>
    byte ShortAddress { get; set; }
    /// <summary>
    /// Long Adresse: LongAdresseByte0 => Byte0, usw. (not persist)
    /// </summary>
    uint LongAddress { get; set; }

    /// <summary>
    /// Status zur Zeit
    /// </summary>
    EnumDaliDeviceState State { get; set; }
    /// <summary>
    /// Status der Inbetriebnahme
    /// </summary>
    EnumDaliDeviceCommissioningState CommissioningState { get; set; }

    #endregion

    #region Functions
    /// <summary>
    /// Each nullable filter that is null is ignored; a non-null value must equal the device's
    /// current selection, state or commissioning state for a match.
    /// </summary>
    bool IsMatchDaliDevice(bool? _fnIsSelected, EnumDaliDeviceState? _enState, EnumDaliDeviceCommissioningState? _enCommissioningState);

    /// <summary>
    /// Resets only the device's state fields; identity and addresses are left as they are.
    /// </summary>
    void ResetDaliDeviceState();
    
    /// <summary>
    /// The device is passed by ref, so an implementation may replace the caller's reference.
    /// </summary>
    void AssignRealDevice_Old(ref IDaliBaseDevice _realDevice);
    #endregion
  }
}
