namespace Dratalix.CS.DaliGwDca {
   /// <summary>
   /// Idle is zero, so a default value means no function.
   /// </summary>
   public enum EnumGlobalFunctionId {
      Idle = 0,
      TryToConnectGateway = 1
   }
}
