using Dratalix.CS.DaliGwDca.Events;
using Dratalix.Knx.Ets.Sdk.Project;
using Knx.Ets.Sdk;
using System.Collections.Generic;

namespace Dratalix.CS.DaliGwDca
{
    /// <summary>
    /// Manages the sensor channels of one DALI system and loads them from the ETS project on a
    /// background worker; dispose it to release that worker and its event links.
    /// </summary>
    public interface IDaliSensorChannelManager : IDaliSensorManager, ICanFireDebugMsgEvent, IHasBackgroundWorker, System.IDisposable, Dratalix.CS.DaliGwDca.Events.ICanFireSensorChannelChanged
    {
        // Properties
        bool UseProjectedName { get; set; }

        // Methods
        void DoCancelLoadDaliSensorChannelsFromEtsProject();
        /// <summary>
        /// Runs asynchronously; check IsLoadDaliSensorChannelsFromEtsProjectWorkerBusy before
        /// starting another load.
        /// </summary>
        void DoLoadDaliSensorChannelsFromEtsProject();
        /// <summary>
        /// Both arguments are instance numbers: first the channel, then the container inside that
        /// channel.
        /// </summary>
        IDaliRealSensorInstanceContainer GetDaliRealSensorInstanceContainer(uint _nInstanceNumberSensorChannel, uint _nInstanceNumberSensorInstanceContainer);
        IDaliSensorChannel GetDaliSensorChannelFromInstanceNumber(uint _nInstanceNumber);
        IDaliBaseSensor GetSelectedDaliBaseSensor();
        IDaliSensorChannel GetSelectedDaliSensorChannel();
        IDaliRealSensorInstanceContainer GetSelectedDaliRealSensorInstanceContainer();
        /// <summary>
        /// Fills the caller's list and returns the count; the list is passed by ref so it can be
        /// replaced.
        /// </summary>
        int GetDaliSensorChannels(ref List<IDaliSensorChannel> _liDaliSensorChannels);
        /// <summary>
        /// A null filter argument means that criterion is not applied.
        /// </summary>
        int GetDaliSensorChannels(ref List<IDaliSensorChannel> _liDaliSensorChannels, bool? _fnIsSelected, EnumDaliSensorAssignmentState? _enState);
        IEnumerable<IDaliSensorChannel> GetEnumerableOfDaliSensorChannels();
        bool HasDaliSensorChannel();
        bool IsLoadDaliSensorChannelsFromEtsProjectWorkerBusy();
        /// <summary>
        /// Returns a name string, which can differ from the one passed in.
        /// </summary>
        string RenameDaliSensorChannel(IDaliSensorChannel _daliSensorChannel, string _sName);
        void SaveDaliSensorChannel(IDaliSensorChannel _daliSensorChannel);
        void SaveDaliRealSensorInstanceContainer(IDaliRealSensorInstanceContainer _daliRealSensorInstanceContainer);
        void UpdateAssignmentStateOfAllDaliSensorChannels();
    }
}
