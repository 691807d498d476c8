using System;
using Dratalix.Knx.Ets.Sdk.Project;

namespace Dratalix.CS.DaliGwDca {
   public interface ICommissionDaliDevicesWorker : IBackgroundWorker, IDisposable, ICanFireDebugMsgEvent {
      /// <summary>
      /// Starts commissioning on the background worker; results arrive through CompleteEvent and
      /// ProgressChangedEvent.
      /// </summary>
      void DoCommissionDaliDevicesAsync( IDevice _device, IDatabaseManager _databaseManager, EnumDaliSystem _eDaliSystem, bool _fCompatibilityMode, bool _fPartialCommissioning, IDeviceCommunication _deviceCommunication, IDaliAssignmentManager _daliAssignmentManager );
   }
}
