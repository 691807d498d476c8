/*
 * Sets up the help tab in two steps: the constructor loads the markup, and Init, called
 * afterwards, keeps the log and ETS info objects and fills the headline with the application name
 * and the version text with the executing assembly's version in a resource format.
 */
using System;
using System.Windows.Controls;

namespace Dratalix.CS.DaliGwDca.Views
{
    /// <summary>
    /// The help tab: the plug-in's name and version above a short description of the tabs.
    /// </summary>
    public partial class TabItemHelpView : UserControl
    {
        private ILogger m_log;
        private IEtsInfo m_etsInfo;

        public TabItemHelpView()
        {
            this.InitializeComponent();
        }

        public void Init(ILogger _log, IEtsInfo _etsInfo)
        {
            // Both checks come before any assignment, so a null argument leaves the view
            // unchanged.
            if (_log == null)
                throw new ArgumentNullException(string.Format("Argument is not valid. ['{0}' must not be 'null']", nameof(_log)));
            if (_etsInfo == null)
                throw new ArgumentNullException(string.Format("Argument is not valid. ['{0}' must not be 'null']", nameof(_etsInfo)));

            m_log = _log;
            m_etsInfo = _etsInfo;

            lbHeadline.Text = DaliGwDca.GetAppName();
            lbVersion.Text = string.Format(Properties.Resources.sFormatVersion, CSHelper.GetVersionFromExecutingAssembly(false));
        }
    }
}
