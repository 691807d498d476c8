using System;
using System.ComponentModel;

namespace Dratalix.CS.DaliGwDca.Events { 
  /// <summary>
  /// Raised when a property of a real sensor changes and passes the original property change on.
  /// </summary>
  public class RealSensorChangedEventArgs : EventArgs
  {
    // member fields
    private readonly IDaliRealSensor m_daliRealSensor;
    private readonly PropertyChangedEventArgs m_propertyChangedEventArgs;

    // properties
    public IDaliRealSensor Sensor
    {
      get { return m_daliRealSensor; }
    }

    /// <summary>
    /// Holds the wrapped property change, not base event data; null with the parameterless
    /// constructor.
    /// </summary>
    public PropertyChangedEventArgs EventArgs
    {
      get { return m_propertyChangedEventArgs; }
    }

    // constructors
    public RealSensorChangedEventArgs() : this(null, null)
    {
    }

    public RealSensorChangedEventArgs(IDaliRealSensor _daliRealSensor, PropertyChangedEventArgs _propertyChangedEventArgs)
    {
      m_daliRealSensor = _daliRealSensor;
      m_propertyChangedEventArgs = _propertyChangedEventArgs;
    }
  }
}
