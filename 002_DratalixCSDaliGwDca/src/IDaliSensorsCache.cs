using System;
using System.Collections.Generic;
using Dratalix.CS.DaliGwDca.Events;

namespace Dratalix.CS.DaliGwDca
{
    /// <summary>
    /// Cache of found sensors keyed by Guid; real sensors and sensor channels share the one
    /// dictionary.
    /// </summary>
    public interface IDaliSensorsCache : IDisposable , ICanFireSensorsCacheChanged , ICanFireDebugMsgEvent
    {
        // Properties
        Dictionary<Guid, IDaliBaseSensor> DaliSensors { get; }

        // Methods
        void Clear();
        void AddDaliSensor(IDaliBaseSensor _baseSensor);
        bool RemoveDaliSensor(IDaliBaseSensor _baseSensor);
        IDaliBaseSensor GetDaliBaseSensor(Guid _gId);
        /// <summary>
        /// Typed lookups over the shared dictionary.
        /// </summary>
        IDaliRealSensor GetDaliRealSensor(Guid _gId);
        IDaliSensorChannel GetDaliSensorChannel(Guid _gId);
        /// <summary>
        /// Returns a live view that changes as the cache does; use GetListOfDaliBaseSensors for a
        /// snapshot.
        /// </summary>
        Dictionary<Guid , IDaliBaseSensor>.ValueCollection GetDaliBaseSensors();
        List<IDaliBaseSensor> GetListOfDaliBaseSensors();
        List<IDaliRealSensor> GetDaliRealSensors();
        List<IDaliSensorChannel> GetDaliSensorChannels();
        bool HasDaliSensor();
        /// <summary>
        /// Adds to the existing entries, unlike the Fill methods below.
        /// </summary>
        void AddDaliRealSensorsFromListToCache(List<IDaliRealSensor> _liDaliRealSensors);
        void FillDaliSensorsCacheWithDaliSensorsFromList(List<IDaliBaseSensor> _liDaliBaseSensors);
        void FillDaliSensorsCacheWithDaliSensorsFromList(List<IDaliRealSensor> _liDaliRealSensors);
        void FillDaliSensorsCacheWithDaliSensorChannelsFromList(List<IDaliSensorChannel> _liDaliSensorChannels);
    }
}
