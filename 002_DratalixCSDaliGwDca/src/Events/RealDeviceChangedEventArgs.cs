using System;
using System.ComponentModel;

namespace Dratalix.CS.DaliGwDca.Events { 
  /// <summary>
  /// Raised when a property of a real device changes; the inner PropertyChangedEventArgs names the
  /// property.
  /// </summary>
  public class RealDeviceChangedEventArgs : EventArgs
  {
    // member fields
    private readonly IDaliRealDevice m_daliRealDevice;
    private readonly PropertyChangedEventArgs m_propertyChangedEventArgs;

    // properties
    public IDaliRealDevice Device
    {
      get { return m_daliRealDevice; }
    }

    /// <summary>
    /// Hides the inherited EventArgs type name inside this class; it holds the wrapped property
    /// change and can be null.
    /// </summary>
    public PropertyChangedEventArgs EventArgs
    {
      get { return m_propertyChangedEventArgs; }
    }

    // constructors
    public RealDeviceChangedEventArgs() : this(null, null)
    {
    }

    public RealDeviceChangedEventArgs(IDaliRealDevice _daliRealDevice, PropertyChangedEventArgs _propertyChangedEventArgs)
    {
      m_daliRealDevice = _daliRealDevice;
      m_propertyChangedEventArgs = _propertyChangedEventArgs;
    }
  }
}
