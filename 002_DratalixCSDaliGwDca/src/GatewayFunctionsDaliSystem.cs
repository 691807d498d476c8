using Dratalix.CS.DaliGwDca.Events;
using Dratalix.CS.DaliGwDca.Exceptions;
using Dratalix.Knx.Ets.Common.Types;
using Dratalix.Knx.Ets.Sdk.Network;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Dratalix.CS.DaliGwDca
{
    /// <summary>
    /// The gateway functions of one DALI system, on its interface object (0x0B or 0x0C):
    /// - the DALI commissioning functions (property 0xD1: a 4-byte command is written, the state
    ///   [function, byte 1, byte 2, state] is read back and polled until the function has ended),
    ///   the lock of the DALI system among them;
    /// - the tables the commissioning writes (long addresses, device types and their sub
    ///   information, group assignments) and the project device id;
    /// - the DALI test functions (function property 0xD5), which switch, dim and colour EVGs,
    ///   groups and single devices, activate and learn scenes and identify control devices.
    /// The functions that take an IDeviceManagement run on the caller's open connection; the
    /// others are function calls of their own (BeginFunctionCall ... EndFunctionCall) on a
    /// connection of their own.
    /// </summary>
    public class GatewayFunctionsDaliSystem : GatewayFunctionsBase, IGatewayFunctionsDaliSystem
    {
        #region Constants

        /// <summary>
        /// Time between two reads of the state of a running commissioning function.
        /// </summary>
        private const int nPOLLING_INTERVAL_IN_MS = 500;

        /// <summary>
        /// A running function whose state has not changed after this many reads is given up.
        /// </summary>
        private const int nMAX_NUMBER_OF_SAME_DATA_PACKAGES = 50;

        /// <summary>
        /// Error id of the gateway function errors of the DALI commissioning.
        /// </summary>
        private const int nERROR_ID_DALI_COMMISSIONING = (int)EnumGatewayFunctionType.DaliSystemDaliCommissioning;

        #endregion Constants

        #region Events

        public event EventHandler<InvalidProjectDeviceIdDetectedEventArgs> InvalidProjectDeviceIdDetected;

        #endregion Events

        #region Fields

        private readonly EnumDaliSystem m_eDaliSystem;

        private readonly EnumIntObjectDaliSystem m_eIntObjectDaliSystem;

        #endregion Fields

        #region Properties

        public EnumDaliSystem DaliSystem
        {
            get { return m_eDaliSystem; }
        }

        private byte ObjectIndex
        {
            get { return (byte)m_eIntObjectDaliSystem; }
        }

        #endregion Properties

        #region Constructors

        /// <summary>
        /// Throws InvalidEnumArgumentException for a value that names no DALI system.
        /// </summary>
        public GatewayFunctionsDaliSystem(ILogger _log, IDeviceCommunication _deviceCommunication, EnumDaliSystem _eDaliSystem)
            : base(_log, _deviceCommunication, _eDaliSystem)
        {
            m_eDaliSystem = _eDaliSystem;
            m_eIntObjectDaliSystem = CSInterfaceObjectDaliSystem.GetIntObjectIdFromDaliSystemNo(_eDaliSystem);
        }

        #endregion Constructors

        #region Function state

        /// <summary>
        /// The state of the DALI system that the gateway gave as the reason for refusing a function
        /// call: for the DALI commissioning the state byte of its reply, for the DALI test the first
        /// returned byte. A code the enum does not declare gives Error; a refusal of another
        /// function type gives ErrorCallingFunction.
        /// </summary>
        public static EnumDaliSystemFunctionState GetFunctionState(InvalidGatewayFunctionCallException _exInvalidGatewayFunctionCall)
        {
            byte bErrorCode;

            switch (_exInvalidGatewayFunctionCall.FunctionType)
            {
                case EnumGatewayFunctionType.DaliSystemDaliCommissioning:
                    bErrorCode = CSPropertyAccessDaliSystem.GetDaliCommissioningErrorCode(_exInvalidGatewayFunctionCall.ReturnedBytes);
                    break;
                case EnumGatewayFunctionType.DaliSystemDaliTest:
                    bErrorCode = CSPropertyAccessDaliSystem.GetDaliTestErrorCode(_exInvalidGatewayFunctionCall.ReturnedBytes);
                    break;
                default:
                    return EnumDaliSystemFunctionState.ErrorCallingFunction;
            }

            if (Enum.IsDefined(typeof(EnumDaliSystemFunctionState), (int)bErrorCode))
            {
                return (EnumDaliSystemFunctionState)bErrorCode;
            }

            return EnumDaliSystemFunctionState.Error;
        }

        #endregion Function state

        #region Functions on an open connection

        /// <summary>
        /// True when no DALI commissioning function runs: the gateway reports no function, a lock
        /// that nobody holds, or a function that is no longer active.
        /// </summary>
        public bool IsIdle(IDeviceManagement _devMgmnt)
        {
            byte[] baData = CSPropertyAccessDaliSystem.ReadPropertyDaliCommissioning(_devMgmnt, ObjectIndex);
            var functionStateData = new FunctionStateData(baData, baData[0]);

            bool fIsIdle;
            switch (functionStateData.Function)
            {
                case CSPropertyAccessDaliSystem.bFUNC_IDLE:
                    fIsIdle = true;
                    break;
                case CSPropertyAccessDaliSystem.bFUNC_LOCK:
                    fIsIdle = (new LockData(baData).LockState == EnumLockState.Free);
                    break;
                default:
                    fIsIdle = (functionStateData.FunctionState != EnumFunctionState.Active);
                    break;
            }

            LogDebugMsg(GetDaliSystemPrefix() + "Is idle: {0} [Function: 0x{1:X2}; State: 0x{2:X2}]", fIsIdle, baData[0], baData[3]);

            return fIsIdle;
        }

        /// <summary>
        /// Requests the lock of the DALI system and waits while the gateway is requesting it. True
        /// when the lock is held then.
        /// </summary>
        public bool RequestLock(IDeviceManagement _devMgmnt)
        {
            CSPropertyAccessDaliSystem.WritePropertyLock(_devMgmnt, ObjectIndex, EnumLock.Request);

            byte[] baData = PollDaliCommissioning(_devMgmnt, "Request lock",
                (_baData) => new LockData(_baData).LockState == EnumLockState.Requesting);
            var lockData = new LockData(baData);

            LogDebugMsg(GetDaliSystemPrefix() + "Request lock: {0}", lockData.LockState);

            return (lockData.LockState == EnumLockState.Active);
        }

        /// <summary>
        /// Releases the lock of the DALI system and waits while the gateway is releasing it. Throws
        /// InvalidOperationException when the lock is not free then.
        /// </summary>
        public void ReleaseLock(IDeviceManagement _devMgmnt)
        {
            CSPropertyAccessDaliSystem.WritePropertyLock(_devMgmnt, ObjectIndex, EnumLock.Release);

            byte[] baData = PollDaliCommissioning(_devMgmnt, "Release lock",
                (_baData) => new LockData(_baData).LockState == EnumLockState.Releasing);
            var lockData = new LockData(baData);

            LogDebugMsg(GetDaliSystemPrefix() + "Release lock: {0}", lockData.LockState);

            if (lockData.LockState != EnumLockState.Free)
            {
                throw new InvalidOperationException(string.Format("Incorrect function call. [Couldn't release lock for DALI system {0}]", (int)m_eDaliSystem));
            }
        }

        /// <summary>
        /// Compares the project device id of the DALI system with the one of the ETS project. A
        /// gateway that holds no id (0 or all bits set) belongs to no project and is accepted.
        /// Another id raises InvalidProjectDeviceIdDetected and throws
        /// InvalidProjectDeviceIdException.
        /// </summary>
        public void CheckProjectDeviceIds(IDeviceManagement _devMgmnt, ulong _lProjectDeviceId)
        {
            ulong lProjectDeviceIdDb = _lProjectDeviceId & CSInterfaceObjectDaliSystem.lPROJECT_DEVICE_ID_MASK;
            ulong lProjectDeviceIdDevice = CSInterfaceObjectDaliSystem.ReadProjectDeviceIdOfDaliSystem(_devMgmnt, m_eIntObjectDaliSystem);

            LogDebugMsg(GetDaliSystemPrefix() + "Project device id (DB)    : {0}", CSInterfaceObjectDaliSystem.ConvertProjectDeviceIdToString(lProjectDeviceIdDb));
            LogDebugMsg(GetDaliSystemPrefix() + "Project device id (device): {0}", CSInterfaceObjectDaliSystem.ConvertProjectDeviceIdToString(lProjectDeviceIdDevice));

            if (lProjectDeviceIdDevice != lProjectDeviceIdDb &&
                lProjectDeviceIdDevice != DbConst.lPROJECT_DEVICE_ID_DEFAULT &&
                lProjectDeviceIdDevice != CSInterfaceObjectDaliSystem.lPROJECT_DEVICE_ID_MASK)
            {
                FireEventInvalidProjectDeviceIdDetected();

                throw new InvalidProjectDeviceIdException(lProjectDeviceIdDb, lProjectDeviceIdDevice);
            }
        }

        public void SetProjectDeviceId(IDeviceManagement _devMgmnt, ulong _lProjectDeviceId)
        {
            LogDebugMsg(GetDaliSystemPrefix() + "Set project device id: {0}", CSInterfaceObjectDaliSystem.ConvertProjectDeviceIdToString(_lProjectDeviceId));

            CSPropertyAccessDaliSystem.WritePropertyProjectId(_devMgmnt, ObjectIndex, CSHelper.To6ByteArray(_lProjectDeviceId, false));
        }

        /// <summary>
        /// Writes the device types of each EVG (one element of 10 bytes per EVG number, one type per
        /// byte, unused bytes EnumDaliDeviceType.Unused).
        /// </summary>
        public void SetDeviceTypesOfDaliDevices(IDeviceManagement _devMgmnt, Dictionary<int, List<EnumDaliDeviceType>> _dicDeviceTypesWithEvgNumber)
        {
            int nByteCount = CSPropertyAccessDaliSystem.ptPDT_DEVICE_TYPE.GetByteCountForReadAccess();

            foreach (KeyValuePair<int, List<EnumDaliDeviceType>> keyValuePair in _dicDeviceTypesWithEvgNumber)
            {
                byte[] baDeviceTypes = CSHelper.CreateAndInitByteArray(nByteCount, (byte)EnumDaliDeviceType.Unused);
                for (int i = 0; i < keyValuePair.Value.Count && i < nByteCount; i++)
                {
                    baDeviceTypes[i] = (byte)keyValuePair.Value[i];
                }

                CSPropertyAccessDaliSystem.WritePropertyDeviceTypes(_devMgmnt, ObjectIndex, (ushort)keyValuePair.Key, 1, baDeviceTypes);
            }

            LogDebugMsg(GetDaliSystemPrefix() + "Device types written for {0} EVGs", _dicDeviceTypesWithEvgNumber.Count);
        }

        /// <summary>
        /// Writes the sub information of the device types of each EVG (one element of 10 bytes per
        /// EVG number, paired by position with the device types).
        /// </summary>
        public void SetDeviceSubInfoOfDaliDevices(IDeviceManagement _devMgmnt, Dictionary<int, List<SubInformationOfDaliDeviceType>> _dicSubInfosWithEvgNumber)
        {
            int nByteCount = CSPropertyAccessDaliSystem.ptPDT_DEVICE_TYPE_SUB_INFO.GetByteCountForReadAccess();

            foreach (KeyValuePair<int, List<SubInformationOfDaliDeviceType>> keyValuePair in _dicSubInfosWithEvgNumber)
            {
                byte[] baSubInfos = CSHelper.CreateAndInitByteArray(nByteCount, SubInformationOfDaliDeviceType.bNO_SUBINFO);
                for (int i = 0; i < keyValuePair.Value.Count && i < nByteCount; i++)
                {
                    baSubInfos[i] = keyValuePair.Value[i].RawValue;
                }

                CSPropertyAccessDaliSystem.WritePropertySubInfoOfDeviceTypes(_devMgmnt, ObjectIndex, (ushort)keyValuePair.Key, 1, baSubInfos);
            }

            LogDebugMsg(GetDaliSystemPrefix() + "Sub information written for {0} EVGs", _dicSubInfosWithEvgNumber.Count);
        }

        /// <summary>
        /// Writes the whole long address table (64 elements of 3 bytes, highest byte first): the
        /// EVG numbers of the dictionary get their long address, every other EVG number is marked
        /// empty (EnumDaliControlDevice.DaliMasterAddress).
        /// </summary>
        public void SetLongAdressesOfDaliDevices(IDeviceManagement _devMgmnt, Dictionary<int, uint> _dicLongAddressesWithEvgNumber)
        {
            int nByteCount = CSPropertyAccessDaliSystem.ptPDT_LONG_ADDRESS.GetByteCountForReadAccess();
            ushort wCount = (ushort)DaliConst.nDALI_EVGS_MAX;

            byte[] baLongAddresses = new byte[nByteCount * wCount];
            for (int nEvgNumber = DaliConst.bEVG_NO_MIN; nEvgNumber <= DaliConst.bEVG_NO_MAX; nEvgNumber++)
            {
                uint uiLongAddress;
                if (!_dicLongAddressesWithEvgNumber.TryGetValue(nEvgNumber, out uiLongAddress))
                {
                    uiLongAddress = (uint)EnumDaliControlDevice.DaliMasterAddress;
                }

                Array.Copy(CSHelper.To3ByteArray(uiLongAddress, false), 0, baLongAddresses, (nEvgNumber - 1) * nByteCount, nByteCount);
            }

            CSPropertyAccessDaliSystem.WritePropertyLongAddresses(_devMgmnt, ObjectIndex, 1, wCount, baLongAddresses);

            LogDebugMsg(GetDaliSystemPrefix() + "Long addresses written for {0} EVGs", _dicLongAddressesWithEvgNumber.Count);
        }

        public EnumFunctionState UpdateEvgShortAddressAssigments(IDeviceManagement _devMgmnt, byte _bEvgShortAddress, bool _fCompatibilityMode)
        {
            CSPropertyAccessDaliSystem.WritePropertyUpdateEvgShortAddressAssignments(_devMgmnt, ObjectIndex, _bEvgShortAddress, _fCompatibilityMode);

            return WaitForEndOfUpdateAssignments(_devMgmnt, CSPropertyAccessDaliSystem.bFUNC_UPDATE_SHORTADDRESSES, "Update EVG short address assignments", _bEvgShortAddress);
        }

        public EnumFunctionState UpdateEvgGroupAssigments(IDeviceManagement _devMgmnt, byte _bEvgShortAddress)
        {
            CSPropertyAccessDaliSystem.WritePropertyUpdateEvgGroupAssignments(_devMgmnt, ObjectIndex, _bEvgShortAddress);

            return WaitForEndOfUpdateAssignments(_devMgmnt, CSPropertyAccessDaliSystem.bFUNC_UPDATE_GROUPASSIGNMENTS, "Update EVG group assignments", _bEvgShortAddress);
        }

        /// <summary>
        /// Writes the group assignment table of the gateway: one element of 8 bytes per group
        /// number, in group order. A group that _liGroupAssignmentsToWrite does not reach takes its
        /// table from _liAllGroupAssignments, else an empty table.
        /// </summary>
        public void SetGroupAssignments(IDeviceManagement _devMgmnt, List<GroupAssignmentTable> _liGroupAssignmentsToWrite, List<GroupAssignmentTable> _liAllGroupAssignments)
        {
            int nCountOfAll = (_liAllGroupAssignments != null) ? _liAllGroupAssignments.Count : 0;
            int nCount = Math.Min(Math.Max(_liGroupAssignmentsToWrite.Count, nCountOfAll), (int)DaliConst.nDALI_GROUPS_MAX);

            if (nCount == 0)
            {
                return;
            }

            byte[] baGroupAssignments = new byte[nCount * GroupAssignmentTable.nSIZE_IN_BYTES];
            for (int i = 0; i < nCount; i++)
            {
                GroupAssignmentTable groupAssignmentTable = (i < _liGroupAssignmentsToWrite.Count) ? _liGroupAssignmentsToWrite[i] : _liAllGroupAssignments[i];
                if (groupAssignmentTable == null)
                {
                    groupAssignmentTable = new GroupAssignmentTable();
                }

                Array.Copy(groupAssignmentTable.ToByteArray(), 0, baGroupAssignments, i * GroupAssignmentTable.nSIZE_IN_BYTES, GroupAssignmentTable.nSIZE_IN_BYTES);
            }

            CSPropertyAccessDaliSystem.WritePropertyGroupAssignments(_devMgmnt, ObjectIndex, 1, (ushort)nCount, baGroupAssignments);

            LogDebugMsg(GetDaliSystemPrefix() + "Group assignments written for {0} groups", nCount);
        }

        #endregion Functions on an open connection

        #region Function calls with their own connection

        public Task<CallGatewayFunctionErrors> CheckProjectDeviceIds(ulong _lProjectDeviceId)
        {
            return CallDaliSystemFunctionAsync(EnumGatewayFunctionType.DaliSystemAccessProjectDeviceId, (int)EnumDaliSystemFunctionIdAccessProjectDeviceId.CheckProjectDeviceId,
                (_devMgmnt) => CheckProjectDeviceIds(_devMgmnt, _lProjectDeviceId));
        }

        public Task<CallGatewayFunctionErrors> SetProjectDeviceId(ulong _lProjectDeviceId)
        {
            return CallDaliSystemFunctionAsync(EnumGatewayFunctionType.DaliSystemAccessProjectDeviceId, (int)EnumDaliSystemFunctionIdAccessProjectDeviceId.SetProjectDeviceId,
                (_devMgmnt) => SetProjectDeviceId(_devMgmnt, _lProjectDeviceId));
        }

        /// <summary>
        /// Resets all EVGs of the DALI system (commissioning function 5) while holding the lock of
        /// the DALI system. A state other than Complete at the end is a function error.
        /// </summary>
        public Task<CallGatewayFunctionErrors> ResetDaliEvgs()
        {
            return CallResetFunctionAsync(EnumDaliSystemFunctionIdDaliCommissioning.ResetDaliEvgs, CSPropertyAccessDaliSystem.bFUNC_RESET_DALI_EVGS, "DALI EVGs",
                CSPropertyAccessDaliSystem.WritePropertyResetDaliEvgs);
        }

        /// <summary>
        /// Resets all DALI control devices (sensors) of the DALI system (commissioning function 11),
        /// as ResetDaliEvgs does for the EVGs.
        /// </summary>
        public Task<CallGatewayFunctionErrors> ResetDaliControlDevices()
        {
            return CallResetFunctionAsync(EnumDaliSystemFunctionIdDaliCommissioning.ResetDaliControlDevices, CSPropertyAccessDaliSystem.bFUNC_RESET_DALI_CONTROL_DEVICES, "DALI control devices",
                CSPropertyAccessDaliSystem.WritePropertyResetDaliControlDevices);
        }

        /// <summary>
        /// Runs a reset commissioning function while holding the lock of the DALI system and waits
        /// for its end; a state other than Complete at the end is a function error.
        /// </summary>
        private Task<CallGatewayFunctionErrors> CallResetFunctionAsync(EnumDaliSystemFunctionIdDaliCommissioning _eFunctionId, byte _bFunction, string _sWhat,
                                                                      Action<IDeviceManagement, byte> _writeReset)
        {
            return CallDaliSystemFunctionAsync(EnumGatewayFunctionType.DaliSystemDaliCommissioning, (int)_eFunctionId,
                (_devMgmnt) =>
                {
                    if (!IsIdle(_devMgmnt))
                    {
                        throw new InvalidOperationException(string.Format("Incorrect function call. [DALI system {0} is not idle]", (int)m_eDaliSystem));
                    }

                    if (!RequestLock(_devMgmnt))
                    {
                        throw new InvalidOperationException(string.Format("Incorrect function call. [Couldn't get lock for DALI system {0}]", (int)m_eDaliSystem));
                    }

                    try
                    {
                        _writeReset(_devMgmnt, ObjectIndex);

                        byte[] baData = PollDaliCommissioning(_devMgmnt, "Reset " + _sWhat,
                            (_baData) => new FunctionStateData(_baData, _bFunction).FunctionState == EnumFunctionState.Active);
                        var functionStateData = new FunctionStateData(baData, _bFunction);

                        LogDebugMsg(GetDaliSystemPrefix() + "Reset " + _sWhat + ": {0}", functionStateData.FunctionState);

                        if (functionStateData.FunctionState != EnumFunctionState.Complete)
                        {
                            throw new GatewayFunctionReportsErrorException(nERROR_ID_DALI_COMMISSIONING, _bFunction,
                                GetDaliSystemPrefix() + string.Format("Reset of {0} failed [State: {1}]", _sWhat, functionStateData.FunctionState));
                        }
                    }
                    finally
                    {
                        ReleaseLock(_devMgmnt);
                    }
                });
        }

        public Task<CallGatewayFunctionErrors> ActivateDaliScene(IDaliScene _daliScene)
        {
            return CallDaliTestFunctionAsync(EnumDaliSystemFunctionIdDaliTest.ActivateDaliScene,
                (_devMgmnt) => CSPropertyAccessDaliSystem.InvokeFunctionPropertyActivateDaliScene(_devMgmnt, ObjectIndex, _daliScene.KnxSceneNumber));
        }

        public Task<CallGatewayFunctionErrors> LearnDaliScene(IDaliScene _daliScene)
        {
            return CallDaliTestFunctionAsync(EnumDaliSystemFunctionIdDaliTest.LearnDaliScene,
                (_devMgmnt) => CSPropertyAccessDaliSystem.InvokeFunctionPropertyLearnDaliScene(_devMgmnt, ObjectIndex, _daliScene.KnxSceneNumber));
        }

        public Task<CallGatewayFunctionErrors> SwitchAllDaliRealDevices(EnumSwitch _eSwitch)
        {
            return CallDaliTestFunctionAsync(EnumDaliSystemFunctionIdDaliTest.SwitchDaliRealDevice,
                (_devMgmnt) => CSPropertyAccessDaliSystem.InvokeFunctionPropertySwitchEvg(_devMgmnt, ObjectIndex, DaliConst.bALL_EVGS, _eSwitch));
        }

        public Task<CallGatewayFunctionErrors> SwitchDaliRealDevice(IDaliRealDevice _daliRealDevice, EnumSwitch _eSwitch)
        {
            return CallDaliTestFunctionAsync(EnumDaliSystemFunctionIdDaliTest.SwitchDaliRealDevice,
                (_devMgmnt) => CSPropertyAccessDaliSystem.InvokeFunctionPropertySwitchEvg(_devMgmnt, ObjectIndex, GetShortAddressOnGateway(_daliRealDevice), _eSwitch));
        }

        public Task<CallGatewayFunctionErrors> SwitchDaliGroup(IDaliGroup _daliGroup, EnumSwitch _eSwitch)
        {
            return CallDaliTestFunctionAsync(EnumDaliSystemFunctionIdDaliTest.SwitchDaliChannel,
                (_devMgmnt) => CSPropertyAccessDaliSystem.InvokeFunctionPropertySwitchChannel(_devMgmnt, ObjectIndex, EnumChannelType.DaliGroup, GetChannelNumber(_daliGroup), _eSwitch));
        }

        public Task<CallGatewayFunctionErrors> SwitchDaliSingleDevice(IDaliSingleDevice _daliSingleDevice, EnumSwitch _eSwitch)
        {
            return CallDaliTestFunctionAsync(EnumDaliSystemFunctionIdDaliTest.SwitchDaliChannel,
                (_devMgmnt) => CSPropertyAccessDaliSystem.InvokeFunctionPropertySwitchChannel(_devMgmnt, ObjectIndex, EnumChannelType.DaliSingleDevice, GetChannelNumber(_daliSingleDevice), _eSwitch));
        }

        public Task<CallGatewayFunctionErrors> SetDaliRealDeviceBrightness(IDaliRealDevice _daliRealDevice, byte _bBrightness)
        {
            return CallDaliTestFunctionAsync(EnumDaliSystemFunctionIdDaliTest.SetDaliRealDeviceBrightness,
                (_devMgmnt) => CSPropertyAccessDaliSystem.InvokeFunctionPropertySetEvgBrightness(_devMgmnt, ObjectIndex, GetShortAddressOnGateway(_daliRealDevice), _bBrightness));
        }

        public Task<CallGatewayFunctionErrors> SetDaliGroupBrightness(IDaliGroup _daliGroup, byte _bBrightness)
        {
            return CallDaliTestFunctionAsync(EnumDaliSystemFunctionIdDaliTest.SetDaliChannelBrightness,
                (_devMgmnt) => CSPropertyAccessDaliSystem.InvokeFunctionPropertySetChannelBrightness(_devMgmnt, ObjectIndex, EnumChannelType.DaliGroup, GetChannelNumber(_daliGroup), _bBrightness));
        }

        public Task<CallGatewayFunctionErrors> SetDaliSingleDeviceBrightness(IDaliSingleDevice _daliSingleDevice, byte _bBrightness)
        {
            return CallDaliTestFunctionAsync(EnumDaliSystemFunctionIdDaliTest.SetDaliChannelBrightness,
                (_devMgmnt) => CSPropertyAccessDaliSystem.InvokeFunctionPropertySetChannelBrightness(_devMgmnt, ObjectIndex, EnumChannelType.DaliSingleDevice, GetChannelNumber(_daliSingleDevice), _bBrightness));
        }

        public Task<CallGatewayFunctionErrors> SetDaliGroupColourTemp(IDaliGroup _daliGroup, ushort _wColourTemp)
        {
            return CallDaliTestFunctionAsync(EnumDaliSystemFunctionIdDaliTest.SetDaliChannelColourTemp,
                (_devMgmnt) => CSPropertyAccessDaliSystem.InvokeFunctionPropertySetChannelColourTemp(_devMgmnt, ObjectIndex, EnumChannelType.DaliGroup, GetChannelNumber(_daliGroup), _wColourTemp));
        }

        public Task<CallGatewayFunctionErrors> SetDaliSingleDeviceColourTemp(IDaliSingleDevice _daliSingleDevice, ushort _wColourTemp)
        {
            return CallDaliTestFunctionAsync(EnumDaliSystemFunctionIdDaliTest.SetDaliChannelColourTemp,
                (_devMgmnt) => CSPropertyAccessDaliSystem.InvokeFunctionPropertySetChannelColourTemp(_devMgmnt, ObjectIndex, EnumChannelType.DaliSingleDevice, GetChannelNumber(_daliSingleDevice), _wColourTemp));
        }

        public Task<CallGatewayFunctionErrors> SetDaliGroupColour(IDaliGroup _daliGroup, EnumColourType _eColourType, uint _dwColour)
        {
            return CallDaliTestFunctionAsync(EnumDaliSystemFunctionIdDaliTest.SetDaliChannelColour,
                (_devMgmnt) =>
                {
                    var colour = new RgbwColour(_dwColour);
                    CSPropertyAccessDaliSystem.InvokeFunctionPropertySetChannelColour(_devMgmnt, ObjectIndex, EnumChannelType.DaliGroup, GetChannelNumber(_daliGroup), _eColourType,
                        colour.R, colour.G, colour.B, GetWhite(colour, _eColourType));
                });
        }

        public Task<CallGatewayFunctionErrors> SetDaliSingleDeviceColour(IDaliSingleDevice _daliSingleDevice, EnumColourType _eColourType, uint _dwColour)
        {
            return CallDaliTestFunctionAsync(EnumDaliSystemFunctionIdDaliTest.SetDaliChannelColour,
                (_devMgmnt) =>
                {
                    var colour = new RgbwColour(_dwColour);
                    CSPropertyAccessDaliSystem.InvokeFunctionPropertySetChannelColour(_devMgmnt, ObjectIndex, EnumChannelType.DaliSingleDevice, GetChannelNumber(_daliSingleDevice), _eColourType,
                        colour.R, colour.G, colour.B, GetWhite(colour, _eColourType));
                });
        }

        public Task<CallGatewayFunctionErrors> SetDaliRealDeviceColourAndBrightness(IDaliRealDevice _daliRealDevice, EnumColourType _eColourType, uint _dwColour, byte _bBrightness)
        {
            return CallDaliTestFunctionAsync(EnumDaliSystemFunctionIdDaliTest.SetDaliRealDeviceColourAndBrightness,
                (_devMgmnt) =>
                {
                    var colour = new RgbwColour(_dwColour);
                    CSPropertyAccessDaliSystem.InvokeFunctionPropertySetEvgColourAndBrightness(_devMgmnt, ObjectIndex, GetShortAddressOnGateway(_daliRealDevice), _eColourType,
                        colour.R, colour.G, colour.B, GetWhite(colour, _eColourType), _bBrightness);
                });
        }

        public Task<CallGatewayFunctionErrors> SetDaliRealDeviceColourTempAndBrightness(IDaliRealDevice _daliRealDevice, ushort _wColourTemp, byte _bBrightness)
        {
            return CallDaliTestFunctionAsync(EnumDaliSystemFunctionIdDaliTest.SetDaliRealDeviceColourTempAndBrightness,
                (_devMgmnt) => CSPropertyAccessDaliSystem.InvokeFunctionPropertySetEvgColourTempAndBrightness(_devMgmnt, ObjectIndex, GetShortAddressOnGateway(_daliRealDevice), _wColourTemp, _bBrightness));
        }

        /// <summary>
        /// Starts or stops identifying the control devices (sensors) of the list, selected by their
        /// short address; a null list selects all control devices. Identifying is a function
        /// sequence: a successful start reports it active, a stop or a failed start reports it
        /// inactive (FunctionSequenceIsActiveChanged).
        /// </summary>
        public async Task<CallGatewayFunctionErrors> IdentifySelectedDaliRealSensors(List<IDaliRealSensor> _liDaliRealSensors, EnumIdentify _eIdentify)
        {
            var bitArraySelectedControlDevices = new BitArrayExtended(CreateSelection(_liDaliRealSensors?.Select(_daliRealSensor => _daliRealSensor.ShortAddress)));

            CallGatewayFunctionErrors errResult = await CallDaliTestFunctionAsync(EnumDaliSystemFunctionIdDaliTest.IdentifySelectedDaliRealSensors,
                (_devMgmnt) => CSPropertyAccessDaliSystem.InvokeFunctionPropertyIdentifySelectedControlDevices(_devMgmnt, ObjectIndex, bitArraySelectedControlDevices, _eIdentify));

            bool fSequenceIsActive = (_eIdentify == EnumIdentify.Start && !errResult.HasError);
            FireEventFunctionSequenceIsActiveChanged((int)EnumGatewayFunctionType.DaliSystemDaliTest, (int)EnumDaliSystemFunctionIdDaliTest.IdentifySelectedDaliRealSensors, fSequenceIsActive);

            return errResult;
        }

        /// <summary>
        /// Starts or stops blinking the EVGs of the list, selected by their short address on the
        /// gateway; a null list selects all EVGs. Blinking is a function sequence as identifying is.
        /// </summary>
        public async Task<CallGatewayFunctionErrors> BlinkSelectedDaliRealDevices(List<IDaliRealDevice> _liDaliRealDevices, EnumBlink _eBlink)
        {
            var bitArraySelectedEvgs = new BitArrayExtended(CreateSelection(_liDaliRealDevices?.Select(GetShortAddressOnGateway)));

            CallGatewayFunctionErrors errResult = await CallDaliTestFunctionAsync(EnumDaliSystemFunctionIdDaliTest.BlinkSelectedDaliRealDevices,
                (_devMgmnt) => CSPropertyAccessDaliSystem.InvokeFunctionPropertyBlinkSelectedEvgs(_devMgmnt, ObjectIndex, bitArraySelectedEvgs, _eBlink));

            bool fSequenceIsActive = (_eBlink == EnumBlink.Start && !errResult.HasError);
            FireEventFunctionSequenceIsActiveChanged((int)EnumGatewayFunctionType.DaliSystemDaliTest, (int)EnumDaliSystemFunctionIdDaliTest.BlinkSelectedDaliRealDevices, fSequenceIsActive);

            return errResult;
        }

        #endregion Function calls with their own connection

        #region Helpers

        /// <summary>
        /// Runs the gateway action as one function call of this DALI system.
        /// </summary>
        private async Task<CallGatewayFunctionErrors> CallDaliSystemFunctionAsync(EnumGatewayFunctionType _eFunctionType, int _nFunctionId, Action<IDeviceManagement> _gatewayAction)
        {
            BeginFunctionCall((int)_eFunctionType, _nFunctionId, false);

            CallGatewayFunctionErrors errResult = await CallGatewayFunctionAsync(_gatewayAction);

            EndFunctionCall(errResult.FuncError, errResult.ConnectionError);

            return errResult;
        }

        private Task<CallGatewayFunctionErrors> CallDaliTestFunctionAsync(EnumDaliSystemFunctionIdDaliTest _eFunctionId, Action<IDeviceManagement> _gatewayAction)
        {
            return CallDaliSystemFunctionAsync(EnumGatewayFunctionType.DaliSystemDaliTest, (int)_eFunctionId, _gatewayAction);
        }

        /// <summary>
        /// Reads the state of the DALI commissioning function until the function no longer runs
        /// and returns the last reply. Throws OperationCanceledException when the reply stays the
        /// same for nMAX_NUMBER_OF_SAME_DATA_PACKAGES reads while the function runs.
        /// </summary>
        private byte[] PollDaliCommissioning(IDeviceManagement _devMgmnt, string _sFunction, Func<byte[], bool> _fncIsRunning)
        {
            byte[] baData = CSPropertyAccessDaliSystem.ReadPropertyDaliCommissioning(_devMgmnt, ObjectIndex);
            byte[] baDataPrevious = null;
            int nCountSameDataPackages = 0;

            while (_fncIsRunning(baData))
            {
                if (baDataPrevious != null && CSHelper.ArraysEqual(baData, baDataPrevious, false))
                {
                    nCountSameDataPackages++;
                }
                else
                {
                    nCountSameDataPackages = 0;
                }

                if (nCountSameDataPackages >= nMAX_NUMBER_OF_SAME_DATA_PACKAGES)
                {
                    var sMessage = GetDaliSystemPrefix() + _sFunction + string.Format(" - Operation canceled. To many same data packages received [{0}].", nMAX_NUMBER_OF_SAME_DATA_PACKAGES);
                    m_log.Warning(sMessage);
                    throw new OperationCanceledException(sMessage);
                }

                baDataPrevious = baData;
                System.Threading.Thread.Sleep(nPOLLING_INTERVAL_IN_MS);

                baData = CSPropertyAccessDaliSystem.ReadPropertyDaliCommissioning(_devMgmnt, ObjectIndex);
            }

            return baData;
        }

        /// <summary>
        /// Waits for the end of an update of the EVG assignments and returns the state it ended
        /// with (Unknown when the gateway reports another function).
        /// </summary>
        private EnumFunctionState WaitForEndOfUpdateAssignments(IDeviceManagement _devMgmnt, byte _bFunction, string _sFunction, byte _bEvgNumber)
        {
            byte[] baData = PollDaliCommissioning(_devMgmnt, _sFunction,
                (_baData) => new UpdateAssignmentsData(_baData, _bFunction).FunctionState == EnumFunctionState.Active);
            var updateAssignmentsData = new UpdateAssignmentsData(baData, _bFunction);

            LogDebugMsg(GetDaliSystemPrefix() + "{0} [EVG: 0x{1:X2}]: {2}", _sFunction, _bEvgNumber, updateAssignmentsData.FunctionState);

            return updateAssignmentsData.FunctionState;
        }

        /// <summary>
        /// The 8-byte selection of EVGs or control devices, one bit per short address 1..64 (short
        /// address n is bit (n - 1) % 8 of byte (n - 1) / 8); null selects all.
        /// </summary>
        private static byte[] CreateSelection(IEnumerable<byte> _shortAddresses)
        {
            if (_shortAddresses == null)
            {
                return CSHelper.CreateAndInitByteArrayWith0xFF(8);
            }

            byte[] baSelection = new byte[8];
            foreach (byte bShortAddress in _shortAddresses)
            {
                if (bShortAddress >= DaliConst.bETS_SHORT_ADDRESS_MIN && bShortAddress <= DaliConst.bETS_SHORT_ADDRESS_MAX)
                {
                    baSelection[(bShortAddress - 1) / 8] |= (byte)(1 << ((bShortAddress - 1) % 8));
                }
            }
            return baSelection;
        }

        /// <summary>
        /// A found EVG is at the short address it was found at until it is commissioned;
        /// commissioning moves it to its short address for the assignment.
        /// </summary>
        private static byte GetShortAddressOnGateway(IDaliRealDevice _daliRealDevice)
        {
            return (_daliRealDevice.CommissioningState == EnumDaliDeviceCommissioningState.dcsCommissioned)
                ? _daliRealDevice.GetShortAddressForAssignment()
                : _daliRealDevice.ShortAddress;
        }

        /// <summary>
        /// Groups and single devices are addressed as channels by their number (groups 1..32,
        /// single devices 1..64).
        /// </summary>
        private static byte GetChannelNumber(IDaliVirtualDevice _daliVirtualDevice)
        {
            return (byte)_daliVirtualDevice.InstanceNumber;
        }

        /// <summary>
        /// White is sent for RGBW only.
        /// </summary>
        private static byte GetWhite(RgbwColour _colour, EnumColourType _eColourType)
        {
            return (_eColourType == EnumColourType.Rgbw) ? _colour.W : (byte)0x00;
        }

        private string GetDaliSystemPrefix()
        {
            return string.Format("DALI system {0}> ", (int)m_eDaliSystem);
        }

        private void FireEventInvalidProjectDeviceIdDetected()
        {
            InvalidProjectDeviceIdDetected?.Invoke(this, new InvalidProjectDeviceIdDetectedEventArgs(m_eDaliSystem));
        }

        #endregion Helpers
    }
}
