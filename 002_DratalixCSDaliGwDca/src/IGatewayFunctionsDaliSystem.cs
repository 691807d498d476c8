using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Dratalix.CS.DaliGwDca.Events;
using Dratalix.Knx.Ets.Sdk.Network;

namespace Dratalix.CS.DaliGwDca
{
    /// <summary>
    /// The gateway functions of one DALI system. The methods that take an IDeviceManagement run on
    /// a connection the caller has opened and checked; the others open their own connection, run
    /// as one function call (FunctionCallIsActive) and return its errors.
    /// </summary>
    public interface IGatewayFunctionsDaliSystem : IDisposable, ICanFireDebugMsgEvent
    {
        // Properties
        EnumDaliSystem DaliSystem { get; }
        bool FunctionCallIsActive { get; }

        // Events
        event EventHandler<FunctionCallIsActiveChangedEventArgs> FunctionCallIsActiveChanged;
        event EventHandler<FunctionSequenceIsActiveChangedEventArgs> FunctionSequenceIsActiveChanged;
        event EventHandler<UpdateConnectionStateEventArgs> UpdateConnectionState;
        event EventHandler<UpdateGatewayFunctionStateEventArgs> UpdateGatewayFunctionState;
        event EventHandler<InvalidProjectDeviceIdDetectedEventArgs> InvalidProjectDeviceIdDetected;

        // Events fired for work that runs outside this object
        void FireEventFunctionCallIsActiveChanged(int _nFunctionType, int _nFunctionId, bool _fIsActive);
        void FireEventFunctionSequenceIsActiveChanged(int _nFunctionType, int _nFunctionId, bool _fIsActive);

        // Functions on an open connection
        bool IsIdle(IDeviceManagement _devMgmnt);
        bool RequestLock(IDeviceManagement _devMgmnt);
        void ReleaseLock(IDeviceManagement _devMgmnt);
        /// <summary>
        /// Throws InvalidProjectDeviceIdException when the gateway holds another project's id.
        /// </summary>
        void CheckProjectDeviceIds(IDeviceManagement _devMgmnt, ulong _lProjectDeviceId);
        void SetProjectDeviceId(IDeviceManagement _devMgmnt, ulong _lProjectDeviceId);
        /// <summary>
        /// The dictionaries are keyed by EVG number.
        /// </summary>
        void SetDeviceTypesOfDaliDevices(IDeviceManagement _devMgmnt, Dictionary<int, List<EnumDaliDeviceType>> _dicDeviceTypesWithEvgNumber);
        void SetDeviceSubInfoOfDaliDevices(IDeviceManagement _devMgmnt, Dictionary<int, List<SubInformationOfDaliDeviceType>> _dicSubInfosWithEvgNumber);
        void SetLongAdressesOfDaliDevices(IDeviceManagement _devMgmnt, Dictionary<int, uint> _dicLongAddressesWithEvgNumber);
        /// <summary>
        /// EVG 0xFF means all EVGs. Returns the function state the gateway reports at the end.
        /// </summary>
        EnumFunctionState UpdateEvgShortAddressAssigments(IDeviceManagement _devMgmnt, byte _bEvgShortAddress, bool _fCompatibilityMode);
        EnumFunctionState UpdateEvgGroupAssigments(IDeviceManagement _devMgmnt, byte _bEvgShortAddress);
        /// <summary>
        /// _liGroupAssignmentsToWrite are the tables to write; _liAllGroupAssignments are all
        /// tables stored in the project.
        /// </summary>
        void SetGroupAssignments(IDeviceManagement _devMgmnt, List<GroupAssignmentTable> _liGroupAssignmentsToWrite, List<GroupAssignmentTable> _liAllGroupAssignments);

        // Function calls with their own connection
        Task<CallGatewayFunctionErrors> CheckProjectDeviceIds(ulong _lProjectDeviceId);
        Task<CallGatewayFunctionErrors> SetProjectDeviceId(ulong _lProjectDeviceId);
        Task<CallGatewayFunctionErrors> ResetDaliEvgs();
        Task<CallGatewayFunctionErrors> ResetDaliControlDevices();
        Task<CallGatewayFunctionErrors> ActivateDaliScene(IDaliScene _daliScene);
        Task<CallGatewayFunctionErrors> LearnDaliScene(IDaliScene _daliScene);
        Task<CallGatewayFunctionErrors> SwitchAllDaliRealDevices(EnumSwitch _eSwitch);
        Task<CallGatewayFunctionErrors> SwitchDaliRealDevice(IDaliRealDevice _daliRealDevice, EnumSwitch _eSwitch);
        Task<CallGatewayFunctionErrors> SwitchDaliGroup(IDaliGroup _daliGroup, EnumSwitch _eSwitch);
        Task<CallGatewayFunctionErrors> SwitchDaliSingleDevice(IDaliSingleDevice _daliSingleDevice, EnumSwitch _eSwitch);
        Task<CallGatewayFunctionErrors> SetDaliRealDeviceBrightness(IDaliRealDevice _daliRealDevice, byte _bBrightness);
        Task<CallGatewayFunctionErrors> SetDaliGroupBrightness(IDaliGroup _daliGroup, byte _bBrightness);
        Task<CallGatewayFunctionErrors> SetDaliSingleDeviceBrightness(IDaliSingleDevice _daliSingleDevice, byte _bBrightness);
        Task<CallGatewayFunctionErrors> SetDaliGroupColourTemp(IDaliGroup _daliGroup, ushort _wColourTemp);
        Task<CallGatewayFunctionErrors> SetDaliSingleDeviceColourTemp(IDaliSingleDevice _daliSingleDevice, ushort _wColourTemp);
        Task<CallGatewayFunctionErrors> SetDaliGroupColour(IDaliGroup _daliGroup, EnumColourType _eColourType, uint _dwColour);
        Task<CallGatewayFunctionErrors> SetDaliSingleDeviceColour(IDaliSingleDevice _daliSingleDevice, EnumColourType _eColourType, uint _dwColour);
        Task<CallGatewayFunctionErrors> SetDaliRealDeviceColourAndBrightness(IDaliRealDevice _daliRealDevice, EnumColourType _eColourType, uint _dwColour, byte _bBrightness);
        Task<CallGatewayFunctionErrors> SetDaliRealDeviceColourTempAndBrightness(IDaliRealDevice _daliRealDevice, ushort _wColourTemp, byte _bBrightness);
        /// <summary>
        /// A null list with EnumIdentify.Stop stops identifying.
        /// </summary>
        Task<CallGatewayFunctionErrors> IdentifySelectedDaliRealSensors(List<IDaliRealSensor> _liDaliRealSensors, EnumIdentify _eIdentify);
        Task<CallGatewayFunctionErrors> BlinkSelectedDaliRealDevices(List<IDaliRealDevice> _liDaliRealDevices, EnumBlink _eBlink);
    }
}
