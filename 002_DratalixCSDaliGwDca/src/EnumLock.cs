namespace Dratalix.CS.DaliGwDca {
   /// <summary>
   /// Release is zero, so a default value releases the lock.
   /// </summary>
   public enum EnumLock : byte {
      Release = 0x00,
      Request = 0x01
   }
}
