using System;
using System.Windows.Controls;

using Dratalix.CS.DaliGwDca.ViewModels;

namespace Dratalix.CS.DaliGwDca.Views
{
    /// <summary>
    /// The documentation tab. Init makes its view model over the document manager; the button is
    /// bound to the view model's command.
    /// </summary>
    public partial class TabItemDocumentationView : UserControl
    {
        private ILogger m_log;
        private ITabItemDocumentationViewModel m_viewModel;

        public TabItemDocumentationView()
        {
            this.InitializeComponent();
        }

        public void Init(ILogger _log, IDocumentManager _documentManager)
        {
            if (_log == null)
                throw new ArgumentNullException(string.Format("Argument is not valid. ['{0}' must not be 'null']", nameof(_log)));

            m_log = _log;
            m_viewModel = new TabItemDocumentationViewModel(_log, _documentManager);

            this.DataContext = m_viewModel;
        }
    }
}
