namespace Dratalix.CS.DaliGwDca {
   /// <summary>
   /// Unknown is zero, so an unset usage is Unknown.
   /// </summary>
   public enum EnumUpdateFileUsage {
      Unknown = 0,
      Application = 1,
      ApplicationAndStack = 2,
      Updater = 3
   }
}
