namespace Dratalix.CS.DaliGwDca.Events { 
  /// <summary>
  /// Tells that the gateway reported a project device id that does not match the project for one
  /// DALI system.
  /// </summary>
  public class InvalidProjectDeviceIdDetectedEventArgs : DaliSystemEventArgsBase
  {
    // constructors
    public InvalidProjectDeviceIdDetectedEventArgs(EnumDaliSystem _eDaliSystem) : base(_eDaliSystem)
    {
    }
  }
}
