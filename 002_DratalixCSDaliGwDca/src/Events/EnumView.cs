namespace Dratalix.CS.DaliGwDca.Events { 
  /// <summary>
  /// The views of the plug-in that a NavigateToViewCalled event can ask for, one per tab.
  /// </summary>
  public enum EnumView
  {
    Welcome,
    DaliCommissioning,
    DaliCommissioningSensors,
    DaliTest,
    ConfigExportImport,
    ConfigDocumentation,
    Help
  }
}
