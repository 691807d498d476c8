/*
 * Backs the documentation tab with one command that asks for a target file in a save dialog and
 * passes the chosen path to the injected document manager, which builds and writes the report. The
 * constructor checks both dependencies, calls the manager's Init once and wires the command, with
 * the enabling flag starting true. Any exception from writing is caught and shown in an error
 * message box instead of leaving the command handler.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Windows.Input;

using Microsoft.Win32;

using Mvvm.Framework;

using Dratalix.CS.DaliGwDca.Events;
using Dratalix.CS.KnxEtsAppLibrary;
using Dratalix.CS.KnxEtsAppLibrary.MessageBoxes;

using P = Dratalix.CS.DaliGwDca.Properties;

namespace Dratalix.CS.DaliGwDca.ViewModels
{
    public class TabItemDocumentationViewModel : ViewModelBase, ITabItemDocumentationViewModel, ICanFireDebugMsgEvent
    {
        protected ILogger m_log;
        protected IDocumentManager m_documentMamager;

        #region ITabItemDocumentationViewModel Members

        #region Configuration Documentation View Model Methods

        /// <summary>
        /// The setter raises change notification only when the value really changes. The command's
        /// can-execute predicate returns this value, so setting it false disables the command.
        /// </summary>
        public bool CanBeApplyedCreateConfigDocumentation
        {
            get
            {
                return m_fCanBeApplyedCreateConfigDocumentation;
            }
            set
            {
                if (m_fCanBeApplyedCreateConfigDocumentation != value)
                {
                    m_fCanBeApplyedCreateConfigDocumentation = value;
                    RaisePropertyChanged("CanBeApplyedCreateConfigDocumentation");
                }
            }
        }

        public ICommand CommandCreateConfigDocumentation { get; private set; }

        #endregion

        #endregion

        private bool m_fCanBeApplyedCreateConfigDocumentation;

        #region Constructor and Destructor

        public TabItemDocumentationViewModel(ILogger _log, IDocumentManager _documentManager)
        {
            // Both dependencies are checked before anything is logged or stored, so a half-built
            // instance is never produced.
            if (_log == null)
            {
                throw new ArgumentNullException(String.Format("Argument is not valid. ['{0}' must not be 'null']", "_log"));
            }
            if (_documentManager == null)
            {
                throw new ArgumentNullException(String.Format("Argument is not valid. ['{0}' must not be 'null']", "_documentManager"));
            }

            _log.Debug("Function '{0}.{1}(...)' Start", GetType().Name, new StackFrame().GetMethod().Name);

            m_log = _log;
            m_documentMamager = _documentManager;

            m_fCanBeApplyedCreateConfigDocumentation = true;

            // Init runs here, before the command is created, so the manager is prepared before any
            // click can reach CreateAndSaveDocument.
            m_documentMamager.Init();

            // The execute action ignores its parameter.
            CommandCreateConfigDocumentation = new RelayCommand(exec => { OnCreateConfigDocumentation_Clicked(); }, can => CanBeApplyedCreateConfigDocumentation);

            _log.Debug("Function '{0}.{1}(...)' End", GetType().Name, new StackFrame().GetMethod().Name);
        }

        #endregion

        #region Buttons

        private void OnCreateConfigDocumentation_Clicked()
        {
            // The flag is checked again here, so a call while it is false does nothing, even if
            // the command is executed without consulting CanExecute.
            if (CanBeApplyedCreateConfigDocumentation == true)
            {
                ShowDebugMsg("Create config documentation clicked!");

                SaveFileDialog dialog = new SaveFileDialog();

                dialog.FileName = m_documentMamager.GetDefaultFileName();
                // With the dialog's default settings, a name typed without an extension gets .pdf
                // appended.
                dialog.DefaultExt = ".pdf";
                dialog.Filter = m_documentMamager.GetFileFilter();

                bool? final = dialog.ShowDialog();
                // ShowDialog returns a nullable bool. Only true, meaning the user confirmed, goes
                // on to write; false or null ends without writing.
                if (final == true)
                {
                    string sFileName = dialog.FileName;

                    // Only the exception's Message text reaches the user.
                    try
                    {
                        m_documentMamager.CreateAndSaveDocument(sFileName);
                    }
                    catch (Exception exception)
                    {
                        ShowMessageBoxFailure(exception);
                    }
                }
            }
        }

        private MessageBoxResult ShowMessageBoxFailure(Exception _exception)
        {
            // The application name fills the caption's format placeholder, and the exception
            // message fills the body's placeholder.
            string sCaption = string.Format(P::Resources.sCaptionError, DaliGwDca.GetAppName());
            MessageBoxResult result = EtsMessageBox.Show(string.Format(P::Resources.sMessageCreateConfigDocumentationFailure, _exception.Message), sCaption,
                string.Empty, MessageBoxButton.OK, MessageBoxImage.Error);
            return result;
        }

        #endregion

        #region Property Changed

        protected void RaisePropertyChanged(String _sPropertyName)
        {
            // Forwards to the base class with this instance as the sender.
            NotifyPropertyChanged(this, new PropertyChangedEventArgs(_sPropertyName));
        }

        #endregion

        #region ICanFireDebugMsgEvents Members

        public event EventHandler<DebugMessageEventArgs> DebugMessageEvent;

        private void FireDebugMessageEvent(DebugMessageEventArgs e)
        {
            // The null-conditional invoke makes raising the event with no subscribers do nothing.
            DebugMessageEvent?.Invoke(this, e);
        }

        private void OnDebugMessageEvent(object sender, DebugMessageEventArgs e)
        {
            ShowDebugMsg(e.Format, e.Obj);
        }

        public void ShowDebugMsg(String _sFormat, params Object[] _obj)
        {
        }

        #endregion
    }
}
