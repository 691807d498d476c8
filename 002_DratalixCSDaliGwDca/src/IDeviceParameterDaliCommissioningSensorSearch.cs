using System.Collections.Generic;

namespace Dratalix.CS.DaliGwDca
{
    /// <summary>
    /// Stores the sensor search results, one list entry per found sensor.
    /// </summary>
    public interface IDeviceParameterDaliCommissioningSensorSearch : ICanFireDebugMsgEvent
    {
        /// <summary>
        /// A sensor can have several instances, hence the nested lists.
        /// </summary>
        List<List<EnumDaliSensorInstanceType>> FoundRealSensorsInstanceTypes { get; }
        List<List<SubInformationOfDaliSensorInstanceType>> FoundRealSensorsInstanceSubInfos { get; }
        List<uint> FoundRealSensorsLongAddresses { get; }

        /// <summary>
        /// True when the given long addresses, keyed by sensor number, differ from those stored.
        /// </summary>
        bool HasChangedFoundRealSensorsLongAddresses(Dictionary<int, uint> _dicNewSensorsLongAddressesWithSensorNumber);
        
        void ResetToDefault();

        /// <summary>
        /// The dictionary keys are sensor numbers; they give the position of each entry.
        /// </summary>
        void SetFoundRealSensorsInstanceTypes(Dictionary<int, List<EnumDaliSensorInstanceType>> _dicDaliSensorsInstanceTypesWithSensorNumber);
        void SetFoundRealSensorsInstanceTypesToDefault();
        void SetFoundRealSensorsInstanceSubInfos(Dictionary<int, List<SubInformationOfDaliSensorInstanceType>> _dicSubInfosOfDaliSensorsInstanceTypesWithSensorNumber);
        void SetFoundRealSensorsInstanceSubInfosToDefault();
        void SetFoundRealSensorsLongAddresses(Dictionary<int, uint> _dicSensorsLongAddressesWithSensorNumber);
        void SetFoundRealSensorsLongAddressesToDefault();
    }
}
