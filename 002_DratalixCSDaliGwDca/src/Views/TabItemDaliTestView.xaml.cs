/*
 * Hosts the DALI test pages of up to two systems behind one tab. Init validates and stores the
 * shared services and sets up the first page with its error info view. InitSecondDaliSystemView
 * must come after it and reuses those services for the second page with its own device and scene
 * managers. No page events are relayed here; instead the host pushes the projected-name choice in
 * through SetUseProjectedName. The m_fIsInit flags decide which pages Reload and SelectTabItem
 * touch.
 */
using System;
using Dratalix.CS.DaliGwDca.Helper;
using System.Diagnostics;
using System.Windows;
using System.Windows.Controls;

using Dratalix.CS.DaliGwDca.Controls.StateControls;
using Dratalix.Knx.Ets.Sdk.Project;

namespace Dratalix.CS.DaliGwDca.Views
{
    /// <summary>
    /// The DALI test tab: one DaliSystemTestView per DALI system on its own sub-tab. The second
    /// sub-tab is shown once InitSecondDaliSystemView has run.
    /// </summary>
    public partial class TabItemDaliTestView : UserControl, IDisposable
    {
        /// <summary>
        /// Makes Dispose run its body only once.
        /// </summary>
        private bool m_fDisposed;

        private ILogger m_log;
        private IEtsInfo m_etsInfo;
        private IProject m_project;
        private IDatabaseManager m_databaseManager;
        private IDeviceCommunication m_deviceCommunication;

        /// <summary>
        /// Set at the end of the matching Init call. Reload and SelectTabItem use these flags to
        /// skip a page that has no managers.
        /// </summary>
        private bool m_fIsInitDaliSystem1;
        private bool m_fIsInitDaliSystem2;

        public TabItemDaliTestView()
        {
            this.InitializeComponent();

            m_fDisposed = false;
            m_fIsInitDaliSystem1 = false;
            m_fIsInitDaliSystem2 = false;
        }

        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool _fDisposing)
        {
            // Repeated calls return here.
            if (m_fDisposed)
                return;

            if (_fDisposing)
            {
                // Both pages are disposed without checking the init flags. This view attaches no
                // page handlers, so there is nothing to detach.
                ucDaliSystem1.Dispose();
                ucDaliSystem2.Dispose();
            }

            m_fDisposed = true;
        }

        public void Init(ILogger _log, IEtsInfo _etsInfo, IProject _project, IDatabaseManager _databaseManager, IDeviceCommunication _deviceCommunication,
                         IDaliVirtualDeviceManager _daliVirtualDeviceManager, IDaliRealDeviceManager _daliRealDeviceManager, IDaliSceneManager _daliSceneManager)
        {
            // Only the logger, ETS info and project are checked. The rest are passed on as they
            // come.
            if (_log == null)
                throw new ArgumentNullException(string.Format("Argument is not valid. ['{0}' must not be 'null']", nameof(_log)));
            if (_etsInfo == null)
                throw new ArgumentNullException(string.Format("Argument is not valid. ['{0}' must not be 'null']", nameof(_etsInfo)));
            if (_project == null)
                throw new ArgumentNullException(string.Format("Argument is not valid. ['{0}' must not be 'null']", nameof(_project)));

            _log.Debug("Function '{0}.{1}(...)' Start", GetType().Name, new StackFrame().GetMethod().Name);

            // Stored so InitSecondDaliSystemView can reuse the shared services for the second
            // page.
            m_log = _log;
            m_etsInfo = _etsInfo;
            m_project = _project;
            m_databaseManager = _databaseManager;
            m_deviceCommunication = _deviceCommunication;

            // The info view holds the error-state hint that UpdateErrorState shows in place of
            // page 1.
            ucInfoViewDaliSystem1.Init(m_log, Properties.Resources.sHintInfoErrorState, string.Empty);
            ucInfoViewDaliSystem1.HideBtnInfoAction();

            ucDaliSystem1.Init(m_log, m_databaseManager, m_deviceCommunication, _daliVirtualDeviceManager, _daliRealDeviceManager, _daliSceneManager);
            // Set after the page's Init, so a throwing Init leaves the page marked uninitialised.
            m_fIsInitDaliSystem1 = true;

            _log.Debug("Function '{0}.{1}(...)' End", GetType().Name, new StackFrame().GetMethod().Name);
        }

        public void InitSecondDaliSystemView(IDaliVirtualDeviceManager _daliVirtualDeviceManager, IDaliRealDeviceManager _daliRealDeviceManager, IDaliSceneManager _daliSceneManager)
        {
            // The second page needs the services that only Init stores, hence this order check.
            if (!m_fIsInitDaliSystem1)
                throw new InvalidOperationException("Incorrect function call. [Init must be called before InitSecondDaliSystemView]");

            ucInfoViewDaliSystem2.Init(m_log, Properties.Resources.sHintInfoErrorState, string.Empty);
            ucInfoViewDaliSystem2.HideBtnInfoAction();

            ucDaliSystem2.Init(m_log, m_databaseManager, m_deviceCommunication, _daliVirtualDeviceManager, _daliRealDeviceManager, _daliSceneManager);
            m_fIsInitDaliSystem2 = true;

            // The second sub-tab is revealed only after its page is set up.
            tiDaliSystem2.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// Follows the projected-name option of the commissioning page of the same DALI system.
        /// </summary>
        public void SetUseProjectedName(EnumDaliSystem _eDaliSystem, bool _fUseProjectedName)
        {
            // Any value other than Dali2 is routed to the first page.
            if (_eDaliSystem == EnumDaliSystem.Dali2)
            {
                ucDaliSystem2.SetUseProjectedName(_fUseProjectedName);
            }
            else
            {
                ucDaliSystem1.SetUseProjectedName(_fUseProjectedName);
            }
        }

        /// <summary>
        /// A DALI system in error (its own flag or the global one) shows the error info in place
        /// of its page; the next Reload brings the pages back.
        /// </summary>
        public void UpdateErrorState(EnumErrorState _eErrorState)
        {
            // Bitwise test. For example, ErrorGlobal marks both pages, and ErrorDaliSystem2 alone
            // marks only page 2.
            bool fErrorGlobal = (_eErrorState & EnumErrorState.ErrorGlobal) != 0;

            HelperViews.ShowErrorStateOfDaliSystemPage(ucDaliSystem1, ucInfoViewDaliSystem1, fErrorGlobal || (_eErrorState & EnumErrorState.ErrorDaliSystem1) != 0);
            HelperViews.ShowErrorStateOfDaliSystemPage(ucDaliSystem2, ucInfoViewDaliSystem2, fErrorGlobal || (_eErrorState & EnumErrorState.ErrorDaliSystem2) != 0);
        }

        public void SelectTabItem(EnumDaliSystem _eDaliSystem)
        {
            // Dali2 is honoured only once the second page exists. Otherwise the first sub-tab is
            // selected.
            if (_eDaliSystem == EnumDaliSystem.Dali2 && m_fIsInitDaliSystem2)
            {
                tcDaliSystems.SelectedItem = tiDaliSystem2;
            }
            else
            {
                tcDaliSystems.SelectedItem = tiDaliSystem1;
            }
        }

        public void Reload()
        {
            // Clears the error display first, then reloads only initialised pages.
            this.UpdateErrorState(EnumErrorState.NoError);

            if (m_fIsInitDaliSystem1)
            {
                ucDaliSystem1.Reload();
            }

            if (m_fIsInitDaliSystem2)
            {
                ucDaliSystem2.Reload();
            }
        }
    }
}
