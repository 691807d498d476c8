using System;
using System.Collections.Specialized;

namespace Dratalix.CS.DaliGwDca.Events {
   /// <summary>
   /// Source side of the ScenesCacheChanged event.
   /// </summary>
   public interface ICanFireScenesCacheChanged {
      event EventHandler<NotifyCollectionChangedEventArgs> ScenesCacheChanged;
   }
}
