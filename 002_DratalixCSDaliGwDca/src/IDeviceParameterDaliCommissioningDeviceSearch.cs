using System.Collections.Generic;

namespace Dratalix.CS.DaliGwDca
{
    /// <summary>
    /// Stores the device search results, one list entry per found control gear.
    /// </summary>
    public interface IDeviceParameterDaliCommissioningDeviceSearch : ICanFireDebugMsgEvent
    {
        /// <summary>
        /// Each found device can report several device types, hence the nested lists.
        /// </summary>
        List<List<EnumDaliDeviceType>> FoundRealDevicesDeviceTypes { get; }
        List<List<SubInformationOfDaliDeviceType>> FoundRealDevicesSubInfos { get; }
        List<uint> FoundRealDevicesLongAddresses { get; }

        /// <summary>
        /// True when the given long addresses, keyed by device number, differ from those stored.
        /// </summary>
        bool HasChangedFoundRealDevicesLongAddresses(Dictionary<int, uint> _dicLongAddressesWithEvgNumber);
        
        void ResetToDefault();

        /// <summary>
        /// The dictionary keys are device numbers; they give the position of each entry.
        /// </summary>
        void SetFoundRealDevicesDeviceTypes(Dictionary<int, List<EnumDaliDeviceType>> _dicDaliDeviceTypesWithEvgNumber);
        void SetFoundRealDevicesDeviceTypesToDefault();
        void SetFoundRealDevicesSubInfos(Dictionary<int, List<SubInformationOfDaliDeviceType>> dicSubInfosOfDaliDeviceTypesWithEvgNumber);
        void SetFoundRealDevicesSubInfosToDefault();
        void SetFoundRealDevicesLongAddresses(Dictionary<int, uint> _dicLongAddressesWithEvgNumber);
        void SetFoundRealDevicesLongAddressesToDefault();
    }
}
