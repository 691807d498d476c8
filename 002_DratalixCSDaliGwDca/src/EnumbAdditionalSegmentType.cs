namespace Dratalix.CS.DaliGwDca {
   /// <summary>
   /// Byte values 10 and 11; keep them fixed when adding types.
   /// </summary>
   public enum EnumbAdditionalSegmentType : byte {
      RelativeAlloc = 10,
      DataRelativeAlloc = 11
   }
}
