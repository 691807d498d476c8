using System;

using Dratalix.Knx.Ets.Sdk.Project;

namespace Dratalix.CS.DaliGwDca
{
    /// <summary>
    /// Base for all parameter views. It holds the shared parameter manager, which must not be null.
    /// </summary>
    public abstract class DeviceParameterBase : ICanFireDebugMsgEvent
    {
        #region Protected Variables

        protected IParameterManager m_parameterManager = null;

        #endregion

        #region Protected Properties

        protected IParameterManager Parameters { get { return m_parameterManager; } }

        #endregion

        #region Public Properties

        #endregion

        #region Public Events

        public event EventHandler<Events.DebugMessageEventArgs> DebugMessageEvent;

        #endregion

        #region Constructor

        /// <summary>
        /// A null manager is rejected here, so derived classes can use m_parameterManager without
        /// checking it.
        /// </summary>
        public DeviceParameterBase(IParameterManager _parameterManager)
        {
            if (_parameterManager == null)
            {
                throw new ArgumentNullException(string.Format("Argument is not valid. ['{0}' must not be 'null']", nameof(_parameterManager)));
            }

            m_parameterManager = _parameterManager;
        }

        #endregion

        #region Public Methods

        #endregion

        #region Protected Methods

        protected void FireDebugMessageEvent(Events.DebugMessageEventArgs e)
        {
            this.DebugMessageEvent?.Invoke(this, e);
        }

        /// <summary>
        /// The handler body is empty, so debug messages forwarded from children end here and are
        /// not re-fired.
        /// </summary>
        protected void OnDebugMessageEvent(object sender, Events.DebugMessageEventArgs e)
        {
        }

        protected virtual void ShowDebugMsg(string _sFormat, params object[] _obj)
        {
        }

        protected void ShowDebugMsgNewLine()
        {
            this.ShowDebugMsg(string.Empty);
        }

        #endregion
    }
}
