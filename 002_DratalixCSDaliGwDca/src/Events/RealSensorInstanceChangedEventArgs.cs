using System;
using System.ComponentModel;

namespace Dratalix.CS.DaliGwDca.Events { 
  /// <summary>
  /// Raised when a property of a real sensor instance changes, passing the original property change
  /// on.
  /// </summary>
  public class RealSensorInstanceChangedEventArgs : EventArgs
  {
    // member fields
    private readonly IDaliRealSensorInstance m_daliRealSensorInstance;
    private readonly PropertyChangedEventArgs m_propertyChangedEventArgs;

    // properties
    public IDaliRealSensorInstance SensorInstance
    {
      get { return m_daliRealSensorInstance; }
    }

    /// <summary>
    /// Names the changed property through PropertyName; can be null when the parameterless
    /// constructor was used.
    /// </summary>
    public PropertyChangedEventArgs EventArgs
    {
      get { return m_propertyChangedEventArgs; }
    }

    // constructors
    public RealSensorInstanceChangedEventArgs() : this(null, null)
    {
    }

    public RealSensorInstanceChangedEventArgs(IDaliRealSensorInstance _daliRealSensorInstance, PropertyChangedEventArgs _propertyChangedEventArgs)
    {
      m_daliRealSensorInstance = _daliRealSensorInstance;
      m_propertyChangedEventArgs = _propertyChangedEventArgs;
    }
  }
}
