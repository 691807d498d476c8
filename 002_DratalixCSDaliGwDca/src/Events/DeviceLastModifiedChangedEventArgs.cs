using System;

namespace Dratalix.CS.DaliGwDca.Events { 
  /// <summary>
  /// Carries the new and the previous last-modified time stamp of the device.
  /// </summary>
  public class DeviceLastModifiedChangedEventArgs : EventArgs
  {
    // member fields
    private readonly DateTime m_dtNewValue;
    private readonly DateTime m_dtOldValue;

    // properties
    public DateTime NewValue
    {
      get { return m_dtNewValue; }
    }

    public DateTime OldValue
    {
      get { return m_dtOldValue; }
    }

    // constructors
    public DeviceLastModifiedChangedEventArgs(DateTime _dtNewValue, DateTime _dtOldValue)
    {
      m_dtNewValue = _dtNewValue;
      m_dtOldValue = _dtOldValue;
    }
  }
}
