using Dratalix.CS.DaliGwDca.Events;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Collections.Generic;

namespace Dratalix.CS.DaliGwDca
{
    /// <summary>
    /// Common base for sensor managers, bound to one DALI system and backed by a shared sensors
    /// cache.
    /// </summary>
    public interface IDaliSensorManager : ICanFireDebugMsgEvent
    {
        IDaliSensorsCache DaliSensorsCache { get; }
        EnumDaliSensorManagerState State { get; }
        EnumDaliSystem DaliSystem { get; }

        /// <summary>
        /// Raised when the set of sensors changes, with collection-change arguments.
        /// </summary>
        event System.EventHandler<NotifyCollectionChangedEventArgs> DaliSensorsChanged;
        /// <summary>
        /// Raised by the background load from the ETS project when it finishes, including when it
        /// is cancelled.
        /// </summary>
        event System.EventHandler<RunWorkerCompletedEventArgs> LoadDaliSensorsFromEtsProjectCompleteEvent;
        event System.EventHandler<ProgressChangedEventArgs> LoadDaliSensorsFromEtsProjectProgressChangedEvent;

        int CountSelectedDaliBaseSensors();
        int GetSelectedDaliBaseSensors(ref List<IDaliBaseSensor> _liSelectedDaliBaseSensors);
        bool HasDaliBaseSensor();
        bool HasDaliBaseSensor(bool? _fnIsSelected, EnumDaliSensorAssignmentState? _enState);
        /// <summary>
        /// A null selection flag or state matches any value.
        /// </summary>
        bool IsMatchDaliBaseSensor(IDaliBaseSensor _baseSensor, bool? _fnIsSelected, EnumDaliSensorAssignmentState? _enState);
    }
}
