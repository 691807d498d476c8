using System;

namespace Dratalix.CS.DaliGwDca.Events { 
  /// <summary>
  /// Raised when the assignment of a virtual device changes; the parameterless constructor leaves
  /// the device null.
  /// </summary>
  public class AssignmentChangedEventArgs : EventArgs
  {
    // member fields
    private readonly IDaliVirtualDevice m_daliVirtualDevice;

    // properties
    public IDaliVirtualDevice Device
    {
      get { return m_daliVirtualDevice; }
    }

    // constructors
    public AssignmentChangedEventArgs() : this(null)
    {
    }

    public AssignmentChangedEventArgs(IDaliVirtualDevice _daliVirtualDevice)
    {
      m_daliVirtualDevice = _daliVirtualDevice;
    }
  }
}
