using System;

namespace Dratalix.CS.DaliGwDca.Events {
   /// <summary>
   /// Source side of the SelectedTreeViewItemChanged event.
   /// </summary>
   public interface ICanFireSelectedTreeViewItemChanged {
      event EventHandler<SelectedTreeViewItemChangedEventArgs> SelectedTreeViewItemChanged;
   }
}
