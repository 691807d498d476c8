namespace Dratalix.CS.DaliGwDca {
   /// <summary>
   /// NotConnected is zero, so a default value reads as not connected.
   /// </summary>
   public enum EnumGatewayConnectionState {
      NotConnected = 0,
      Connected,
      Connecting
   }
}
