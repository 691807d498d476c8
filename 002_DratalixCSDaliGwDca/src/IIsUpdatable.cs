namespace Dratalix.CS.DaliGwDca {
   /// <summary>
   /// Nested update bracket: while IsUpdating is true the implementer holds back its change events.
   /// </summary>
   public interface IIsUpdatable {
      void BeginUpdate();
      bool IsUpdating();
      void EndUpdate();
   }
}
