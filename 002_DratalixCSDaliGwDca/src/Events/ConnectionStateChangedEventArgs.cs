using System;

namespace Dratalix.CS.DaliGwDca.Events { 
  /// <summary>
  /// Carries the new and the previous connection state of the gateway.
  /// </summary>
  public class ConnectionStateChangedEventArgs : EventArgs
  {
    // member fields
    private readonly EnumConnectionState m_eNewValue;
    private readonly EnumConnectionState m_eOldValue;

    // properties
    public EnumConnectionState NewValue
    {
      get { return m_eNewValue; }
    }

    public EnumConnectionState OldValue
    {
      get { return m_eOldValue; }
    }

    // constructors
    public ConnectionStateChangedEventArgs(EnumConnectionState _eNewValue, EnumConnectionState _eOldValue)
    {
      m_eNewValue = _eNewValue;
      m_eOldValue = _eOldValue;
    }
  }
}
