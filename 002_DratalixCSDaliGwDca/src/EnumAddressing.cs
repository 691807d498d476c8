namespace Dratalix.CS.DaliGwDca {
   /// <summary>
   /// Byte-sized values; the numbering is part of the stored or transmitted form, so keep existing
   /// values when adding members.
   /// </summary>
   public enum EnumAddressing : byte {
      CentralControl = 0,
      GroupControl16 = 1,
      GroupControl32 = 2,
      GroupControl16AndDeviceControl = 3,
      GroupControl32AndDeviceControl = 4,
      DeviceControl = 5
   }
}
