using System;

namespace Dratalix.CS.DaliGwDca.Events { 
  /// <summary>
  /// Reports the commissioning state together with the device number it refers to.
  /// </summary>
  public class CommissionDaliDevicesProgressEventArgs : EventArgs
  {
    // member fields
    private EnumCommissionDaliEvgsState m_eState;
    private byte m_bEvgNumber;

    // properties
    public EnumCommissionDaliEvgsState State
    {
      get { return m_eState; }
    }

    /// <summary>
    /// A byte, so device numbers are limited to 0 to 255 by the type alone.
    /// </summary>
    public byte EvgNumber
    {
      get { return m_bEvgNumber; }
    }

    // constructors
    public CommissionDaliDevicesProgressEventArgs(EnumCommissionDaliEvgsState _eState, byte _bEvgNumber)
    {
      m_eState = _eState;
      m_bEvgNumber = _bEvgNumber;
    }
  }
}
