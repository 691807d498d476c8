using System;

namespace Dratalix.CS.DaliGwDca.Events {
   /// <summary>
   /// Source side of the AssignmentChanged event.
   /// </summary>
   public interface ICanFireAssignmentChanged {
      event EventHandler<AssignmentChangedEventArgs> AssignmentChanged;
   }
}
