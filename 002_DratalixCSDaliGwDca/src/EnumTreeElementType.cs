namespace Dratalix.CS.DaliGwDca {
   /// <summary>
   /// Kind of a node in the virtual devices tree (see Helper.TreeElementTag).
   /// </summary>
   public enum EnumTreeElementType {
      tetUnknown = 0,
      tetFolder,
      tetDaliGroup,
      tetDaliSingleDevice,
      tetDaliRealDevice,
      tetDaliScene
   }
}
