using System.ComponentModel;
using Mvvm.Framework;

namespace Dratalix.CS.DaliGwDca
{
  public interface IDaliBaseSensor : System.IComparable<IDaliBaseSensor>, IModifyableTransaction, INotifyPropertyChanged, IIsSelected
  {
    #region Properties
    System.Guid ID { get; }
    /// <summary>
    /// (Hardware)Adresse (persist)
    /// </summary>
    uint InstanceNumber { get; set; }
    string Name { get; set; }
    EnumDaliSensorAssignmentState AssignmentState { get; set; }
    #endregion

    #region Functions
    /// <summary>
    /// Null arguments act as wildcards; each non-null argument must match for the sensor to count.
    /// </summary>
    bool IsMatch(bool? _fnIsSelected, EnumDaliSensorAssignmentState? _enState);
    /// <summary>
    /// Resets the assignment state alone; name and instance number are left as they are.
    /// </summary>
    void ResetAssignmentState();
    #endregion
  }
}
