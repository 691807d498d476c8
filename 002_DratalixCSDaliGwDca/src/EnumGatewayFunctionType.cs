namespace Dratalix.CS.DaliGwDca {
   /// <summary>
   /// Explicit values; the gaps are intentional, so do not renumber.
   /// </summary>
   public enum EnumGatewayFunctionType {
      Global = 1,
      DaliSystemDaliCommissioning = 209,
      DaliSystemAccessProjectDeviceId = 212,
      DaliSystemDaliTest = 213
   };
}
