namespace Dratalix.CS.DaliGwDca {
  public static class DbHelper {
    /// <summary>
    /// True for both 16- and 32-group control, with or without device control.
    /// </summary>
    public static bool AddressingHasGroupControl(EnumAddressing _eAddressing) {
      bool fRetVal = false;
      if (_eAddressing == EnumAddressing.GroupControl16 ||
          _eAddressing == EnumAddressing.GroupControl32 ||
          _eAddressing == EnumAddressing.GroupControl16AndDeviceControl ||
          _eAddressing == EnumAddressing.GroupControl32AndDeviceControl) {
        fRetVal = true;
      }
      return fRetVal;
    }

    /// <summary>
    /// True for device control alone and for each combination of group control with device control.
    /// </summary>
    public static bool AddressingHasDeviceControl(EnumAddressing _eAddressing) {
      bool fRetVal = false;
      if (_eAddressing == EnumAddressing.DeviceControl ||
          _eAddressing == EnumAddressing.GroupControl16AndDeviceControl ||
          _eAddressing == EnumAddressing.GroupControl32AndDeviceControl) {
        fRetVal = true;
      }
      return fRetVal;
    }
  }
}
