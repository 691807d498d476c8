using System;

namespace Dratalix.CS.DaliGwDca.Events {
   /// <summary>
   /// Source side of the DeviceLastModifiedChanged event.
   /// </summary>
   public interface ICanFireDeviceLastModifiedChangedEvent {
      event EventHandler<DeviceLastModifiedChangedEventArgs> DeviceLastModifiedChanged;
   }
}
