using Dratalix.CS.Base.Pattern;
using Dratalix.CS.DaliGwDca.Events;
using Dratalix.CS.DaliGwDca.Exceptions;
using Dratalix.Knx.Ets.Sdk.Network;
using System;
using System.Threading.Tasks;

namespace Dratalix.CS.DaliGwDca
{
    /// <summary>
    /// Common part of the gateway functions: the events, the bracket of a function call
    /// (BeginFunctionCall ... EndFunctionCall) and the run of a gateway action on its own
    /// connection to the device. The DALI system is null for the functions of the gateway as a
    /// whole.
    /// </summary>
    public abstract class GatewayFunctionsBase : DisposableBase, IGatewayFunctionsBase
    {
        #region Events

        public event EventHandler<FunctionCallIsActiveChangedEventArgs> FunctionCallIsActiveChanged;

        public event EventHandler<FunctionSequenceIsActiveChangedEventArgs> FunctionSequenceIsActiveChanged;

        public event EventHandler<UpdateConnectionStateEventArgs> UpdateConnectionState;

        public event EventHandler<UpdateGatewayFunctionStateEventArgs> UpdateGatewayFunctionState;

        public event EventHandler<DebugMessageEventArgs> DebugMessageEvent;

        #endregion Events

        #region Fields

        protected ILogger m_log;

        protected readonly IDeviceCommunication m_deviceCommunication;

        protected readonly EnumDaliSystem? m_neDaliSystem;

        private bool m_fFunctionCallIsActive;

        // Function of the call opened by BeginFunctionCall, reported again when it ends.
        private int m_nFunctionType;

        private int m_nFunctionId;

        #endregion Fields

        #region Properties

        /// <summary>
        /// The state the last FunctionCallIsActiveChanged event reported.
        /// </summary>
        public bool FunctionCallIsActive
        {
            get { return m_fFunctionCallIsActive; }
        }

        #endregion Properties

        #region Constructors

        protected GatewayFunctionsBase(ILogger _log, IDeviceCommunication _deviceCommunication, EnumDaliSystem? _neDaliSystem)
        {
            if (_log == null)
            {
                throw new ArgumentNullException(string.Format("Argument is not valid. ['{0}' must not be 'null']", nameof(_log)));
            }

            if (_deviceCommunication == null)
            {
                throw new ArgumentNullException(string.Format("Argument is not valid. ['{0}' must not be 'null']", nameof(_deviceCommunication)));
            }

            m_log = _log;
            m_deviceCommunication = _deviceCommunication;
            m_neDaliSystem = _neDaliSystem;
        }

        #endregion Constructors

        #region Function call

        /// <summary>
        /// Opens a function call: FunctionCallIsActive becomes true and FunctionCallIsActiveChanged
        /// reports the function. The function is the gateway function (EnumGatewayFunctionType,
        /// reported as FunctionType), the branch the function within it (reported as FunctionId).
        /// Every call must be closed with EndFunctionCall. The caching flag is accepted for the
        /// callers; no function result is cached here.
        /// </summary>
        protected void BeginFunctionCall(int _nFunctionId, int _nFunctionBranchId, bool _fFunctionResultCachingPriorityCritical)
        {
            m_nFunctionType = _nFunctionId;
            m_nFunctionId = _nFunctionBranchId;

            FireEventFunctionCallIsActiveChanged(m_nFunctionType, m_nFunctionId, true);
        }

        /// <summary>
        /// Closes the function call opened by BeginFunctionCall: the connection state and the
        /// function state are reported with the given errors (null when none), then the call is
        /// reported inactive.
        /// </summary>
        protected void EndFunctionCall(GatewayFunctionException _exFuncError, Exception _exConnectionError)
        {
            FireEventUpdateConnectionState(false, _exConnectionError);
            FireEventUpdateGatewayFunctionState(_exFuncError);

            FireEventFunctionCallIsActiveChanged(m_nFunctionType, m_nFunctionId, false);
        }

        /// <summary>
        /// Runs the gateway action on a background thread with a connection of its own: the
        /// connection is created, connected and checked (DeviceCommunication), the action runs, and
        /// the connection is closed again. The connection is reported pending meanwhile. An error of
        /// the connection, also one the action raises (e.g. an invalid project device id), is
        /// returned as ConnectionError; any other error of the action as FuncError.
        /// </summary>
        protected async Task<CallGatewayFunctionErrors> CallGatewayFunctionAsync(Action<IDeviceManagement> _gatewayAction)
        {
            FireEventUpdateConnectionState(true, null);

            return await Task.Run(() => CallGatewayFunction(_gatewayAction));
        }

        private CallGatewayFunctionErrors CallGatewayFunction(Action<IDeviceManagement> _gatewayAction)
        {
            GatewayFunctionException exFuncError = null;
            Exception exConnectionError = null;

            try
            {
                using (var devMgmnt = m_deviceCommunication.CreateDeviceManagement())
                {
                    try
                    {
                        m_deviceCommunication.TryConnectAndCheckDevice(devMgmnt);

                        try
                        {
                            _gatewayAction(devMgmnt);
                        }
                        catch (Exception ex) when (!IsConnectionError(ex))
                        {
                            exFuncError = ex as GatewayFunctionException ?? new GatewayFunctionException(ex);
                        }
                    }
                    finally
                    {
                        devMgmnt.Disconnect();
                    }
                }
            }
            catch (Exception ex)
            {
                exConnectionError = ex;
            }

            if (exConnectionError != null)
            {
                m_log.Error("Gateway function call failed. Connection error: {0}", exConnectionError.Message);
            }

            if (exFuncError != null)
            {
                m_log.Error("Gateway function call failed. Function error: {0}", exFuncError.Message);
            }

            return new CallGatewayFunctionErrors(exFuncError, exConnectionError);
        }

        /// <summary>
        /// The errors DeviceCommunication.GetConnectionState maps to a connection state of their own.
        /// </summary>
        private static bool IsConnectionError(Exception _ex)
        {
            return _ex is InvalidIndividualAddressException
                || _ex is NoConnectionAvailableException
                || _ex is NoResponseReceivedException
                || _ex is InvalidHardwareTypeException
                || _ex is InvalidProjectDeviceIdException;
        }

        #endregion Function call

        #region Fire events

        /// <summary>
        /// FunctionCallIsActive takes the state the event reports.
        /// </summary>
        protected void FireEventFunctionCallIsActiveChanged(FunctionCallIsActiveChangedEventArgs _eventArgs)
        {
            m_fFunctionCallIsActive = _eventArgs.IsActive;

            FunctionCallIsActiveChanged?.Invoke(this, _eventArgs);
        }

        public void FireEventFunctionCallIsActiveChanged(int _nFunctionType, int _nFunctionId, bool _fIsActive)
        {
            FireEventFunctionCallIsActiveChanged(new FunctionCallIsActiveChangedEventArgs(m_neDaliSystem, _nFunctionType, _nFunctionId, _fIsActive));
        }

        protected void FireEventFunctionSequenceIsActiveChanged(FunctionSequenceIsActiveChangedEventArgs _eventArgs)
        {
            FunctionSequenceIsActiveChanged?.Invoke(this, _eventArgs);
        }

        public void FireEventFunctionSequenceIsActiveChanged(int _nFunctionType, int _nFunctionId, bool _fIsActive)
        {
            FireEventFunctionSequenceIsActiveChanged(new FunctionSequenceIsActiveChangedEventArgs(m_neDaliSystem, _nFunctionType, _nFunctionId, _fIsActive));
        }

        protected void FireEventUpdateConnectionState(UpdateConnectionStateEventArgs _eventArgs)
        {
            UpdateConnectionState?.Invoke(this, _eventArgs);
        }

        public void FireEventUpdateConnectionState(bool _fIsPending, Exception _exError)
        {
            FireEventUpdateConnectionState(new UpdateConnectionStateEventArgs(m_neDaliSystem, _fIsPending, _exError));
        }

        protected void FireEventUpdateGatewayFunctionState(UpdateGatewayFunctionStateEventArgs _eventArgs)
        {
            UpdateGatewayFunctionState?.Invoke(this, _eventArgs);
        }

        public void FireEventUpdateGatewayFunctionState(GatewayFunctionException _exFuncError)
        {
            FireEventUpdateGatewayFunctionState(new UpdateGatewayFunctionStateEventArgs(m_neDaliSystem, _exFuncError));
        }

        #endregion Fire events

        #region Debug messages

        /// <summary>
        /// Writes to the log and raises DebugMessageEvent with the same format and arguments.
        /// </summary>
        protected void LogDebugMsg(string _sFormat, params object[] _obj)
        {
            m_log.Debug(_sFormat, _obj);

            DebugMessageEvent?.Invoke(this, new DebugMessageEventArgs(_sFormat, _obj));
        }

        /// <summary>
        /// Raises the message of another source as this object's DebugMessageEvent.
        /// </summary>
        public void OnDebugMessageEvent(object _objSender, DebugMessageEventArgs _e)
        {
            DebugMessageEvent?.Invoke(this, _e);
        }

        #endregion Debug messages
    }
}
