using System;

namespace Dratalix.CS.DaliGwDca {
   /// <summary>
   /// Info hides the base member with the gateway-specific type.
   /// </summary>
   public interface ICSDeviceDaliGateway : ICSDevice {
      IDeviceInfoDaliGateway Info { get; }

      IInterfaceObjectDaliSystem GetInterfaceObjectDaliSystem( EnumDaliSystem _eDaliSystem, Func< bool > _fncDoCancel );
   }
}
