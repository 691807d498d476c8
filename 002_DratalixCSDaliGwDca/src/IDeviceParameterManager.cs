/*
 * Gives access to the global parameters, the raw parameter manager and the parameters of each DALI
 * system selected by EnumDaliSystem.
 */
using System;
using Dratalix.Knx.Ets.Sdk.Project;

namespace Dratalix.CS.DaliGwDca
{
    /// <summary>
    /// The gateway's ETS parameters: the global ones and those of each DALI system.
    /// </summary>
    public interface IDeviceParameterManager : IDisposable, ICanFireDebugMsgEvent
    {
        IDeviceParameterGlobal Global { get; }
        IParameterManager Parameters { get; }

        bool AreDaliSensorsEnabled(EnumDaliSystem _eDaliSystem);
        bool HasAddressingForCentralControl(EnumDaliSystem _eDaliSystem);
        /// <summary>
        /// Both addressing flags come back from a single call through out parameters.
        /// </summary>
        void GetHasAddressingFlags(EnumDaliSystem _eDaliSystem, out bool _fHasAddressingForDaliGroups, out bool _fHasAddressingForDaliSingleDevices);
        EnumDaliSystem GetDaliSystemFromModuleInstance(IModuleInstance _mi);
        IDeviceParameterDaliSystem GetDaliSystem(EnumDaliSystem _eDaliSystem);
    }
}
