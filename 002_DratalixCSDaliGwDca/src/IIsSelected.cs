namespace Dratalix.CS.DaliGwDca {
   /// <summary>
   /// Selection flag of a model object, mirrored from the tree views.
   /// </summary>
   public interface IIsSelected {
      bool IsSelected {
         get;
         set;
      }
   }
}
