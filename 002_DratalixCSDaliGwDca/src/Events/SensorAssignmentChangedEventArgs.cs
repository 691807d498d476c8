using System;
namespace Dratalix.CS.DaliGwDca.Events { 
  /// <summary>
  /// Raised when a sensor assignment changes; the parameterless constructor leaves BaseSensor null.
  /// </summary>
  public class SensorAssignmentChangedEventArgs : EventArgs
  {
    // member fields
    private readonly IDaliBaseSensor m_daliBaseSensor;

    // properties
    public IDaliBaseSensor BaseSensor
    {
      get { return m_daliBaseSensor; }
    }

    // constructors
    public SensorAssignmentChangedEventArgs() : this(null)
    {
    }

    public SensorAssignmentChangedEventArgs(IDaliBaseSensor _daliBaseSensor)
    {
      m_daliBaseSensor = _daliBaseSensor;
    }
  }
}
