using System;
using System.ComponentModel;

namespace Dratalix.CS.DaliGwDca.Events { 
  /// <summary>
  /// Raised when a property of a virtual device changes and passes the original property change on.
  /// </summary>
  public class VirtualDeviceChangedEventArgs : EventArgs
  {
    // member fields
    private readonly IDaliVirtualDevice m_daliVirtualDevice;
    private readonly PropertyChangedEventArgs m_propertyChangedEventArgs;

    // properties
    public IDaliVirtualDevice Device
    {
      get { return m_daliVirtualDevice; }
    }

    /// <summary>
    /// Null when built with the parameterless constructor, so handlers must check it before reading
    /// PropertyName.
    /// </summary>
    public PropertyChangedEventArgs EventArgs
    {
      get { return m_propertyChangedEventArgs; }
    }

    // constructors
    public VirtualDeviceChangedEventArgs() : this(null, null)
    {
    }

    public VirtualDeviceChangedEventArgs(IDaliVirtualDevice _daliVirtualDevice, PropertyChangedEventArgs _propertyChangedEventArgs)
    {
      m_daliVirtualDevice = _daliVirtualDevice;
      m_propertyChangedEventArgs = _propertyChangedEventArgs;
    }
  }
}
