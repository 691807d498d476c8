using System;

namespace Dratalix.CS.DaliGwDca.Events { 
  /// <summary>
  /// Asks for one device to be unloaded; the parameterless constructor yields a null device and a
  /// partial unload.
  /// </summary>
  public class UnloadDeviceRequestedEventArgs : EventArgs
  {
    // member fields
    private readonly ICSDevice m_csDevice;
    private readonly bool m_fFullUnload;

    // properties
    public ICSDevice Device
    {
      get { return m_csDevice; }
    }

    /// <summary>
    /// False when built with the parameterless constructor.
    /// </summary>
    public bool FullUnload
    {
      get { return m_fFullUnload; }
    }

    // constructors
    public UnloadDeviceRequestedEventArgs() : this(null, false)
    {
    }

    public UnloadDeviceRequestedEventArgs(ICSDevice _csDevice, bool _fFullUnload)
    {      
      m_csDevice = _csDevice;
      m_fFullUnload = _fFullUnload;
    }
  }
}
