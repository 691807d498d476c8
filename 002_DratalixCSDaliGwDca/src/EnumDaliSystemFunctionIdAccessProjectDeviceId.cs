namespace Dratalix.CS.DaliGwDca {
   /// <summary>
   /// Starts at 1 and is implicitly numbered; reordering changes the ids sent.
   /// </summary>
   public enum EnumDaliSystemFunctionIdAccessProjectDeviceId {
      GetProjectDeviceId = 1,
      SetProjectDeviceId,
      CheckProjectDeviceId
   }
}
