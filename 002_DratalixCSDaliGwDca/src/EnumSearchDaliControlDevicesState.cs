namespace Dratalix.CS.DaliGwDca {
   /// <summary>
   /// Steps 1 to 5 are sequential; Completed, UpdateData and UpdateProjectDeviceId have fixed
   /// values, so do not renumber.
   /// </summary>
   public enum EnumSearchDaliControlDevicesState {
      SearchDaliControlDevices = 1,
      ReadDaliLongAddresses,
      ReadDaliControlDeviceInstanceTypes,
      ReadSubInfoOfDaliControlDeviceInstanceTypes,
      CreateDaliRealSensors,
      Completed = 10,
      UpdateData = 15,
      UpdateProjectDeviceId = 17
   }
}
