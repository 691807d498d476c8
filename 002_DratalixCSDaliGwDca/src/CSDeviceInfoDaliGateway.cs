using Knx.Ets.Sdk;
using System;

namespace Dratalix.CS.DaliGwDca
{
    public class CSDeviceInfoDaliGateway : CSDeviceInfo, IDeviceInfoDaliGateway
    {
        /// <summary>
        /// c-tor.
        /// </summary>
        public CSDeviceInfoDaliGateway() : 
            base ()
        {
            ;
        }

        /// <summary>
        /// Add a DALI system interface object to the module device info.
        /// </summary>
        /// <param name="_interfaceObject">Interface object.</param>
        public void AddInterfaceObjectDaliSystem(IInterfaceObjectDaliSystem _interfaceObject)
        {
            AddInterfaceObject(_interfaceObject);
        }

        /// <summary>
        /// Get the first interface object of a DALI system with a certain object type.
        /// </summary>
        /// <param name="_eDaliSystem">DALI system type.</param>
        /// <param name="_fncDoCancel">Cancel function.</param>
        /// <returns>The interface object, or null if none is found.</returns>
        public IInterfaceObjectDaliSystem GetInterfaceObjectDaliSystem(EnumDaliSystem _eDaliSystem, Func<bool> _fncDoCancel)
        {
            IInterfaceObjectDaliSystem tInterfaceObject = null;
            // Scans in the order InterfaceObjects yields them, so when several objects share the
            // same DALI system the earliest added one wins. The cancel function is never
            // consulted, so the scan always runs to a match or the end.
            foreach(IInterfaceObject tIf in InterfaceObjects)
            {
                // Objects that are not DALI system interfaces are skipped, so a module holding
                // other interface objects can still be searched.
                if(tIf is IInterfaceObjectDaliSystem)
                {
                    IInterfaceObjectDaliSystem tIfDaliSystem = tIf as IInterfaceObjectDaliSystem;
                    if(tIfDaliSystem.DaliSystem == _eDaliSystem)
                    {
                        tInterfaceObject = tIfDaliSystem;
                        break;
                    }
                }
            }
            // Stays null when the collection is empty or nothing matches.
            return tInterfaceObject;
        }
    }
}
