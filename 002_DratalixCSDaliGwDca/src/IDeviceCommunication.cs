using System;
using System.Collections.Generic;
using System.ComponentModel;
using Knx.Ets.Sdk;
using Dratalix.CS.DaliGwDca.Events;
using Dratalix.Knx.Ets.Sdk.Project;
using Dratalix.Knx.Ets.Sdk.Network;

namespace Dratalix.CS.DaliGwDca
{
    /// <summary>
    /// Talks to the physical gateway over the KNX network: connecting, checking, searching and
    /// commissioning.
    /// </summary>
    public interface IDeviceCommunication : System.IDisposable , Dratalix.CS.DaliGwDca.Events.ICanFireConnectionStateChangedEvent , ICanFireDebugMsgEvent, ICanShowDebugMsgData , ICanShowDebugMsg , ICanShowDebugMsgUpdateFileUsage , ICanHandleDebugMsg
    {
        // Properties
        EnumConnectionState ConnectionState { get; }
        IDevice Device { get; }
        IGatewayFunctions GatewayFunctions { get; }

        // Methods
        Dratalix.Knx.Ets.Sdk.Network.IDeviceManagement CreateDeviceManagement();
        bool CheckDeviceProperties(Dratalix.Knx.Ets.Sdk.Network.IDeviceManagement _devMgmnt);
        /// <summary>
        /// The overload with the flag can also check the hardware type against the expected one.
        /// </summary>
        bool CheckDeviceProperties(Dratalix.Knx.Ets.Sdk.Network.IDeviceManagement _devMgmnt, bool _fVerifyHardwareType);
        bool CheckDeviceReachability();
        /// <summary>
        /// The Do... methods run inside a BackgroundWorker's DoWork and report progress and
        /// cancellation through the worker and its event arguments.
        /// </summary>
        bool DoCommissionDaliDevicesInGateway(BackgroundWorker _worker, DoWorkEventArgs _eventArgs);
        bool DoCommissionDaliGroupsInGateway(System.ComponentModel.BackgroundWorker _worker, System.ComponentModel.DoWorkEventArgs _eventArgs);
        /// <summary>
        /// Fills the caller's list of found devices and the count structure, both passed by ref.
        /// </summary>
        bool DoSearchForDaliDevices(System.ComponentModel.BackgroundWorker _worker, System.ComponentModel.DoWorkEventArgs _eventArgs, ref List<IDaliRealDevice> _liDaliDevices, ref CSCountOfDaliDevices _countedDevices);
        bool DoSearchForDaliSensors(BackgroundWorker _worker, DoWorkEventArgs _eventArgs, ref List<IDaliRealSensor> _liDaliSensors, ref CSCountOfDaliSensors _countedSensors);
        bool IsValidDeviceManagement(Dratalix.Knx.Ets.Sdk.Network.IDeviceManagement _devMgmnt);
        /// <summary>
        /// Returns false on failure and puts the message in _sError.
        /// </summary>
        bool SetMaxUsableApduLengthToDevice(Dratalix.Knx.Ets.Sdk.Network.IDeviceManagement _devMgmnt, int _nMaxUsableApduLengthApp, ref string _sError);
        /// <summary>
        /// Stores the project device id in the gateway for the given DALI system.
        /// </summary>
        bool SetProjectDeviceId(EnumDaliSystem _eDaliSystem, ulong _lProjectDeviceId);
        bool SetProjectDeviceId(EnumDaliSystem _eDaliSystem, IDatabaseManager _databaseManager);
        bool HasNoProjectDeviceId(EnumDaliSystem _eDaliSystem);
        void TryConnect(Dratalix.Knx.Ets.Sdk.Network.IDeviceManagement _devMgmnt);
        /// <summary>
        /// Connects, then checks the device properties.
        /// </summary>
        void TryConnectAndCheckDevice(Dratalix.Knx.Ets.Sdk.Network.IDeviceManagement _devMgmnt);
        void UpdateObjectInfoOfDevice(ICSDeviceDaliGateway _csDevice, Dratalix.Knx.Ets.Sdk.Network.IDeviceManagement _devMgmnt);
    }
}
