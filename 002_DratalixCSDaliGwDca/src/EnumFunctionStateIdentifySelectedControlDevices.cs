namespace Dratalix.CS.DaliGwDca {
   /// <summary>
   /// Stopped is zero; Unknown at 255 keeps room for new states.
   /// </summary>
   public enum EnumFunctionStateIdentifySelectedControlDevices : byte {
      Stopped = 0,
      Active,
      Unknown = 255
   }
}
