using Dratalix.Knx.Ets.Sdk.Network;
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Threading.Tasks;

namespace Dratalix.CS.DaliGwDca
{
    /// <summary>
    /// Gateway facade for the two lighting lines: owns one per-line function object each and
    /// forwards their events as its own.
    /// </summary>
    public class GatewayFunctions : GatewayFunctionsBase,
                                    IGatewayFunctions
    {
        private IGatewayFunctionsDaliSystem m_functionsDaliSystem1;
        private IGatewayFunctionsDaliSystem m_functionsDaliSystem2;
        /// <summary>
        /// Both line objects share the same logger and device communication; neither creates its
        /// own connection.
        /// </summary>
        public GatewayFunctions(ILogger _log, IDeviceCommunication _deviceCommunication)
            : base(_log, _deviceCommunication, null)
        {
            m_log.Debug("Function '{0}.{1}(...)' Start", GetType().Name, new StackFrame().GetMethod().Name);

            // Create DALI system functions...
            m_functionsDaliSystem1 = new GatewayFunctionsDaliSystem(_log, _deviceCommunication, EnumDaliSystem.Dali1);
            m_functionsDaliSystem2 = new GatewayFunctionsDaliSystem(_log, _deviceCommunication, EnumDaliSystem.Dali2);
            // Subscribing after both line objects exist means every event they raise is forwarded
            // from then on.
            RegisterEventHandler();

            m_log.Debug("Function '{0}.{1}(...)' End", GetType().Name, new StackFrame().GetMethod().Name);
        }


        protected override void Dispose(bool _fDisposing)
        {
            // Guards against a second Dispose, which would dispose the line objects twice.
            if (Disposed) return;

            if (_fDisposing)
            {
                // Handlers are removed before the line objects are disposed so a late event cannot
                // reach a half-disposed facade.
                UnregisterEventHandler();

                if (m_functionsDaliSystem1 != null) m_functionsDaliSystem1.Dispose();

                if (m_functionsDaliSystem2 != null) m_functionsDaliSystem2.Dispose();
            }

            base.Dispose(_fDisposing);
        }


        private void RegisterEventHandler()
        {
            // Unsubscribing first keeps a repeat call from attaching each handler twice and so
            // firing every event twice.
            UnregisterEventHandler();

            if (m_functionsDaliSystem1 != null)
                RegisterEventHandlerOfGatewayFunctionsDaliSystem(m_functionsDaliSystem1);

            if (m_functionsDaliSystem2 != null)
                RegisterEventHandlerOfGatewayFunctionsDaliSystem(m_functionsDaliSystem2);
        }


        private void UnregisterEventHandler()
        {
            if (m_functionsDaliSystem1 != null)
                UnregisterEventHandlerOfGatewayFunctionsDaliSystem(m_functionsDaliSystem1);

            if (m_functionsDaliSystem2 != null)
                UnregisterEventHandlerOfGatewayFunctionsDaliSystem(m_functionsDaliSystem2);
        }


        private void RegisterEventHandlerOfGatewayFunctionsDaliSystem(IGatewayFunctionsDaliSystem _functionsDaliSystem)
        {
            if (_functionsDaliSystem == null)
                return;

            // Removing with a new delegate still works because delegate equality compares target
            // and method, so this makes the subscription idempotent.
            UnregisterEventHandlerOfGatewayFunctionsDaliSystem(_functionsDaliSystem);

            _functionsDaliSystem.FunctionCallIsActiveChanged += new EventHandler<Events.FunctionCallIsActiveChangedEventArgs>(OnDaliSystemFunctions_FunctionCallIsActiveChanged);
            _functionsDaliSystem.FunctionSequenceIsActiveChanged += new EventHandler<Events.FunctionSequenceIsActiveChangedEventArgs>(OnDaliSystemFunctions_FunctionSequenceIsActiveChanged);
            _functionsDaliSystem.UpdateConnectionState += new EventHandler<Events.UpdateConnectionStateEventArgs>(OnDaliSystemFunctions_UpdateConnectionState);
            _functionsDaliSystem.UpdateGatewayFunctionState += new EventHandler<Events.UpdateGatewayFunctionStateEventArgs>(OnDaliSystemFunctions_UpdateGatewayFunctionState);
            _functionsDaliSystem.DebugMessageEvent += new EventHandler<Events.DebugMessageEventArgs>(OnDebugMessageEvent);
        }


        private void UnregisterEventHandlerOfGatewayFunctionsDaliSystem(IGatewayFunctionsDaliSystem _functionsDaliSystem)
        {
            if (_functionsDaliSystem == null)
                return;

            _functionsDaliSystem.FunctionCallIsActiveChanged -= new EventHandler<Events.FunctionCallIsActiveChangedEventArgs>(OnDaliSystemFunctions_FunctionCallIsActiveChanged);
            _functionsDaliSystem.FunctionSequenceIsActiveChanged -= new EventHandler<Events.FunctionSequenceIsActiveChangedEventArgs>(OnDaliSystemFunctions_FunctionSequenceIsActiveChanged);
            _functionsDaliSystem.UpdateConnectionState -= new EventHandler<Events.UpdateConnectionStateEventArgs>(OnDaliSystemFunctions_UpdateConnectionState);
            _functionsDaliSystem.UpdateGatewayFunctionState -= new EventHandler<Events.UpdateGatewayFunctionStateEventArgs>(OnDaliSystemFunctions_UpdateGatewayFunctionState);
            _functionsDaliSystem.DebugMessageEvent -= new EventHandler<Events.DebugMessageEventArgs>(OnDebugMessageEvent);
        }


        /// <summary>
        /// The original sender is dropped; subscribers see this facade as the source and must read
        /// the line from the event args if they need it.
        /// </summary>
        private void OnDaliSystemFunctions_FunctionCallIsActiveChanged(object _objSender, Events.FunctionCallIsActiveChangedEventArgs _e)
        {
            FireEventFunctionCallIsActiveChanged(_e);
        }


        private void OnDaliSystemFunctions_FunctionSequenceIsActiveChanged(object _objSender, Events.FunctionSequenceIsActiveChangedEventArgs _e)
        {
            FireEventFunctionSequenceIsActiveChanged(_e);
        }


        private void OnDaliSystemFunctions_UpdateConnectionState(object _objSender, Events.UpdateConnectionStateEventArgs _e)
        {
            FireEventUpdateConnectionState(_e);
        }


        private void OnDaliSystemFunctions_UpdateGatewayFunctionState(object _objSender, Events.UpdateGatewayFunctionStateEventArgs _e)
        {
            FireEventUpdateGatewayFunctionState(_e);
        }


        /// <summary>
        /// Only the two defined lines are valid; any other enum value, including a cast integer,
        /// throws rather than returning null.
        /// </summary>
        public IGatewayFunctionsDaliSystem GetDaliSystem(EnumDaliSystem _eDaliSystem)
        {
            switch (_eDaliSystem)
            {
                case EnumDaliSystem.Dali1:
                {
                    return m_functionsDaliSystem1;
                }
                case EnumDaliSystem.Dali2:
                {
                    return m_functionsDaliSystem2;
                }
                default:
                {
                    throw new InvalidEnumArgumentException(nameof(_eDaliSystem), (int)_eDaliSystem, typeof(EnumDaliSystem));
                }
            }
        }


        /// <summary>
        /// Tests reachability by running a function call whose gateway action does nothing, so
        /// success reflects only whether the call path connects.
        /// </summary>
        public async Task<CallGatewayFunctionErrors> TryToConnectGateway()
        {
            int nFunctionId = 1;
            int nFunctionBranchId = 1;
            bool fFunctionResultCachingPriorityCritical = true;
            // Every BeginFunctionCall here is matched by the EndFunctionCall below, which runs
            // after the await whatever the result.
            BeginFunctionCall(nFunctionId, nFunctionBranchId, fFunctionResultCachingPriorityCritical);

            // Connect to gateway...
            CallGatewayFunctionErrors errResult = await
                CallGatewayFunctionAsync
                    (
                        // Gateway action...
                        (_devMgmnt) =>
                        {
                            LogDebugMsg("Dummy action");
                        }
                    );

            // Both the function error and the connection error are reported before the combined
            // result is returned to the caller.
            EndFunctionCall(errResult.FuncError, errResult.ConnectionError);
            return errResult;
        }
    }
}
