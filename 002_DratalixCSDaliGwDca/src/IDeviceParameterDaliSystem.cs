/*
 * Parameters of one DALI system: its addressing mode, sections for commissioning, groups, single
 * devices, real devices, sensors and scenes, and its settings.
 */
using Dratalix.Knx.Ets.Sdk.Project;

namespace Dratalix.CS.DaliGwDca
{
    /// <summary>
    /// Parameters of one DALI system: addressing, devices, groups, sensors, scenes and settings.
    /// </summary>
    public interface IDeviceParameterDaliSystem : ICanFireDebugMsgEvent
    {
        EnumAddressing Addressing { get; }
        IDeviceParameterDaliCommissioning DaliCommissioning { get; }
        IDeviceParameterDaliGroups DaliGroups { get; }
        IDeviceParameterDaliSingleDevices DaliSingleDevices { get; }
        IDeviceParameterDaliRealDevices DaliRealDevices { get; }
        bool DaliSensorsEnabled { get; }
        IDeviceParameterDaliRealSensors DaliRealSensors { get; }
        IDeviceParameterDaliSensorChannels DaliSensorChannels { get; }
        IDeviceParameterDaliScenes DaliScenes { get; }
        IDeviceParameterSettings Settings { get; }
        /// <summary>
        /// ProjectDeviceId is the only member callers can also set.
        /// </summary>
        ulong ProjectDeviceId { get; set; }

        /// <summary>
        /// Returns the channel parameters for the given ETS module instance.
        /// </summary>
        IDeviceParameterDaliChannel GetDaliChannel(IModuleInstance _moduleInstance);
    }
}
