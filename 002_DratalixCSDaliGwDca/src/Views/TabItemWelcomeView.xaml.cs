/*
 * Welcome tab that comes alive only when Init supplies a logger, ETS information and a product
 * version. Init switches the thread culture, fills the headline with the application name and
 * version, collapses the sensor commissioning row for product versions below 2, and wires the six
 * buttons. Each click becomes a NavigateToViewCalled event carrying the target EnumView, so
 * subscribers decide how the view actually changes. Until Init runs, the headline and version
 * are empty and no button does anything; the rows' texts are in the XAML. Dispose detaches the
 * same handlers that Init attached.
 */
using Dratalix.CS.DaliGwDca.Events;
using System;
using System.Diagnostics;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;

namespace Dratalix.CS.DaliGwDca.Views
{
	public partial class TabItemWelcomeView : UserControl, ICanFireNavigateToViewCalledEvent
	{
        #region Fields

        /// <summary>
        /// Set after the first Dispose so that later calls return at once and handlers are never
        /// detached twice.
        /// </summary>
        private bool m_fDisposed;
        private ILogger m_log;
        private IEtsInfo m_etsInfo;
        /// <summary>
        /// Starts at 1 in the constructor, so only an Init call with 2 or more keeps the sensor
        /// commissioning row visible.
        /// </summary>
        private Byte m_bProductVersion;

        #endregion

		#region Construction, Destruction, Initialization

        /// <summary>
        /// Every navigation button raises this with its target view; with no subscriber, a click
        /// has no effect.
        /// </summary>
        public event EventHandler<NavigateToViewCalledEventArgs> NavigateToViewCalled;

        public TabItemWelcomeView()
		{
			InitializeComponent();

            this.m_fDisposed = false;

            // Real values arrive only through Init; the constructor leaves headline and version
            // empty and buttons unwired.
            this.m_log = null;
            this.m_etsInfo = null;
            this.m_bProductVersion = 1;
        }

        /// <summary>
        /// Runs the managed cleanup path and skips finalization, following the standard dispose
        /// pattern.
        /// </summary>
        public void Dispose()
        {
            Dispose( true);
            GC.SuppressFinalize( this);
        }
        /// <summary>
        /// Only the managed path (true) unregisters the button handlers; the flag is set on both
        /// paths, so a second call is a no-op.
        /// </summary>
        protected virtual void Dispose( bool _fDisposing)
        {
            if ( this.m_fDisposed)
            {
                return;
            }

            if ( _fDisposing)
            {
                UnregisterEventHandler();
            }

            this.m_fDisposed = true;
        }
        
        /// <summary>
        /// Call once after construction. Both references are required, while any product version
        /// value is accepted.
        /// </summary>
        public void Init( ILogger _log, IEtsInfo _etsInfo, Byte _bProductVersion)
		{
            // Validate input arguments
            if ( _log == null)
            {
                throw new ArgumentNullException( String.Format( "Argument is not valid. ['{0}' must not be 'null']", "_log"));
            }
            if ( _etsInfo == null)
            {
                throw new ArgumentNullException( String.Format( "Argument is not valid. ['{0}' must not be 'null']", "_etsInfo"));
            }
            // The method name for the start and end log lines comes from a new StackFrame.
            _log.Debug( "Function '{0}.{1}(...)' Start", GetType().Name, new StackFrame().GetMethod().Name);

            this.m_log = _log;
            this.m_etsInfo = _etsInfo;
            this.m_bProductVersion = _bProductVersion;

            // Set current culture as we get it from Package(Presenter)Controller..
            // note: currency symbol, date/time format are taken form old module using Thread.CurrentThread.CurrentCulture.DateTimeFormat.ShortDatePattern
            System.Threading.Thread.CurrentThread.CurrentCulture = this.m_etsInfo.PresentationCulture;
            // Both cultures are set before InitControls, so the resource format strings and the
            // version text there use the ETS presentation culture.
            System.Threading.Thread.CurrentThread.CurrentUICulture = this.m_etsInfo.PresentationCulture;

			InitControls();

            _log.Debug( "Function '{0}.{1}(...)' End", GetType().Name, new StackFrame().GetMethod().Name);
        }

		#endregion

		#region Events fired


        /// <summary>
        /// Every button handler here leaves the DALI system null.
        /// </summary>
        private void FireEventNavigateToViewCalled( EnumView _eView, EnumDaliSystem? _neDaliSystem = null)
        {
            NavigateToViewCalledEventArgs eventArgs = new NavigateToViewCalledEventArgs( _eView, _neDaliSystem);
            FireEventNavigateToViewCalled( eventArgs);
        }
        private void FireEventNavigateToViewCalled( NavigateToViewCalledEventArgs _eventArgs)
        {
            // The null-conditional invoke means an event with no subscriber is silently skipped.
            NavigateToViewCalled?.Invoke( this, _eventArgs);
        }

        
        #endregion Events fired

        #region Control helper methods

        /// <summary>
        /// Groups everything that needs product version 2; at present that is only the sensor
        /// commissioning row.
        /// </summary>
        private void HideControlsV2()
        {
            HideControlsForDaliCommissioningSensors();
        }

        private void HideControlsForDaliCommissioningSensors()
        {
            // Collapsed rather than Hidden, so the elements take no space and their Auto-height
            // grid row shrinks instead of leaving a gap.
            Visibility v = Visibility.Collapsed;

            this.ccImgCommissioningSensors.Visibility = v;
            this.lbHeadlineDaliCommissioningSensors.Visibility = v;
            this.tbTextDaliCommissioningSensors.Visibility = v;
            this.btnNavigateToDaliCommmissioningSensors.Visibility = v;
        }

        private void InitControls()
        {
            InitNameAndVersionLabels();
            
            // Example: version 1 (also the constructor default) or 0 hides the sensor row; 2 or
            // higher shows it.
            if ( this.m_bProductVersion < 2)
            {
                HideControlsV2();
            }

            // Handlers are attached last, after text and visibility are final; the sensor button
            // is wired even when collapsed, but a collapsed button cannot be clicked.
            RegisterEventHandler();
        }

        private void InitNameAndVersionLabels()
        {
            // The format string comes from the resources, resolved with the UI culture set in
            // Init.
            lbHeadline.Text = String.Format( Properties.Resources.sFormatWelcome, DaliGwDca.GetAppName());
            lbSubHeadline.Text = String.Format( Properties.Resources.sFormatVersion, CSHelper.GetVersionFromExecutingAssembly( false)); // display without build number
        }
        
        /// <summary>
        /// Must list exactly the same buttons and handlers as UnregisterEventHandler, or Dispose
        /// would leave a handler attached.
        /// </summary>
        private void RegisterEventHandler()
        {
            this.btnNavigateToDaliCommmissioning.Click += OnBtnNavigateToDaliCommmissioning_Click;
            this.btnNavigateToDaliCommmissioningSensors.Click += OnBtnNavigateToDaliCommmissioningSensors_Click;
            this.btnNavigateToDaliTest.Click += OnBtnNavigateToDaliTest_Click;
            this.btnNavigateToConfigDocumentation.Click += OnBtnNavigateToConfigDocumentation_Click;
            this.btnNavigateToConfigExportImport.Click += OnBtnNavigateToConfigExportImport_Click;
            this.btnNavigateToHelp.Click += OnBtnNavigateToHelp_Click;
        }
        private void UnregisterEventHandler()
        {
            this.btnNavigateToDaliCommmissioning.Click -= OnBtnNavigateToDaliCommmissioning_Click;
            this.btnNavigateToDaliCommmissioningSensors.Click -= OnBtnNavigateToDaliCommmissioningSensors_Click;
            this.btnNavigateToDaliTest.Click -= OnBtnNavigateToDaliTest_Click;
            this.btnNavigateToConfigDocumentation.Click -= OnBtnNavigateToConfigDocumentation_Click;
            this.btnNavigateToConfigExportImport.Click -= OnBtnNavigateToConfigExportImport_Click;
            this.btnNavigateToHelp.Click -= OnBtnNavigateToHelp_Click;
        }

        #endregion

        #region Event handling

        /// <summary>
        /// Each handler maps one button to one EnumView and adds no DALI system.
        /// </summary>
        private void OnBtnNavigateToDaliCommmissioning_Click( object sender, RoutedEventArgs e)
        {
            FireEventNavigateToViewCalled( EnumView.DaliCommissioning);
        }
        private void OnBtnNavigateToDaliCommmissioningSensors_Click( object sender, RoutedEventArgs e)
        {
            FireEventNavigateToViewCalled( EnumView.DaliCommissioningSensors);
        }
        private void OnBtnNavigateToDaliTest_Click( object sender, RoutedEventArgs e)
        {
            FireEventNavigateToViewCalled( EnumView.DaliTest);
        }
        private void OnBtnNavigateToConfigDocumentation_Click( object sender, RoutedEventArgs e)
        {
            FireEventNavigateToViewCalled( EnumView.ConfigDocumentation);
        }
        private void OnBtnNavigateToConfigExportImport_Click( object sender, RoutedEventArgs e)
        {
            FireEventNavigateToViewCalled( EnumView.ConfigExportImport);
        }
        private void OnBtnNavigateToHelp_Click( object sender, RoutedEventArgs e)
        {
            FireEventNavigateToViewCalled( EnumView.Help);
        }

		#endregion
    }
}
