using System;
using System.ComponentModel;

namespace Dratalix.CS.DaliGwDca.Events { 
  /// <summary>
  /// Raised when a property of a sensor channel changes, passing the original property change on.
  /// </summary>
  public class SensorChannelChangedEventArgs : EventArgs
  {
    // member fields
    private readonly IDaliSensorChannel m_daliSensorChannel;
    private readonly PropertyChangedEventArgs m_propertyChangedEventArgs;

    // properties
    public IDaliSensorChannel SensorChannel
    {
      get { return m_daliSensorChannel; }
    }

    /// <summary>
    /// Wraps the property change and can be null with the parameterless constructor.
    /// </summary>
    public PropertyChangedEventArgs EventArgs
    {
      get { return m_propertyChangedEventArgs; }
    }

    // constructors
    public SensorChannelChangedEventArgs() : this(null, null)
    {
    }

    public SensorChannelChangedEventArgs(IDaliSensorChannel _daliSensorChannel, PropertyChangedEventArgs _propertyChangedEventArgs)
    {
      m_daliSensorChannel = _daliSensorChannel;
      m_propertyChangedEventArgs = _propertyChangedEventArgs;
    }
  }
}
