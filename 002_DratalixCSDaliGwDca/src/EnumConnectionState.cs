namespace Dratalix.CS.DaliGwDca {
   /// <summary>
   /// NotConnected is zero, so a default value reads as not connected; later members are implicitly
   /// numbered, so insert new ones only at the end.
   /// </summary>
   public enum EnumConnectionState {
      NotConnected = 0,
      Connected,
      ConnectionPending,
      ConnectionError,
      ConnectionErrorInvalidIndividualAddress,
      ConnectionErrorNoConnectionAvailable,
      ConnectionErrorNoResponseReceived,
      ConnectionErrorInvalidHardwareType,
      ConnectionErrorInvalidProjectDeviceId
   }
}
