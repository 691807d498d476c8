namespace Dratalix.CS.DaliGwDca {
   /// <summary>
   /// 24-bit DALI long addresses: values from DaliMasterAddress upwards mark a slot without a
   /// device (the gateway and the parameters fill empty slots with 0xFF bytes).
   /// </summary>
   public enum EnumDaliControlDevice : uint {
      DaliMasterAddress = 0xFFFFFF
   }
}
