namespace Dratalix.CS.DaliGwDca {
   /// <summary>
   /// Only the 255 marker is defined; other byte values pass through uncast.
   /// </summary>
   public enum EnumDaliSubType : byte {
      Unused = 255
   }
}
