using System.Diagnostics;
using System.Reflection;
using System.Windows;
using Knx.Ets.Sdk;

namespace Dratalix.CS.DaliGwDca
{
   /// <summary>
   /// ILogger that forwards each level to the tool's Logger; the *_Message variants also show a
   /// modal message box after logging.
   /// </summary>
   public sealed class CSLoggerEts : ILogger
   {
      #region constants

      private const string sSPACE = " ";

      private const string sLOG_PREFIX_PLUG_IN_NAME = "";
      public const string sLOG_PREFIX_REPORT = "ReportEntry: ";

      private const string sFORMAT_TIMESTAMP = "HH:mm:ss.fff";

      private const string sLOG_LEVEL_INTERN = "int";
      private const string sLOG_LEVEL_DEBUG  = "dbg";
      private const string sLOG_LEVEL_INFO   = "inf";
      private const string sLOG_LEVEL_WARN   = "wrn";
      private const string sLOG_LEVEL_ERROR  = "err";
      private const string sLOG_LEVEL_FATAL  = "ftl";

      #endregion constants

      #region variables

      private Logger m_log;
      private string m_sPluginName;

      #endregion variables


      #region properties

      public bool IsWarnEnabled
      {
         get { return m_log.IsWarnEnabled; }
      }

      public bool IsInfoEnabled 
      {
         get { return m_log.IsInfoEnabled; }
      }

      public bool IsDebugEnabled 
      {
         get { return m_log.IsDebugEnabled; }
      }

      public bool IsErrorEnabled
      {
         get { return m_log.IsErrorEnabled; }
      }

      public bool IsFatalEnabled 
      {
         get { return m_log.IsFatalEnabled; }
      }

      public string PluginName
      {
         get { return m_sPluginName; }
      }

      #endregion properties


      #region constructors

      public CSLoggerEts(string _sPluginName)
      {
         m_sPluginName = _sPluginName;

         m_log = new Logger(m_sPluginName == null ? "" : m_sPluginName);
         // Runs after m_log is assigned, since Debug writes through m_log; a null plug-in name is
         // passed to Logger as an empty string but PluginName still returns null.
         Debug("Log created");
      }

      #endregion constructors


      #region interface ILogger

      public void Intern(string _sFormat, params object[] _obj)
      {
         WriteToConsole(sLOG_LEVEL_INTERN, _sFormat, _obj);
      }

      /// <summary>
      /// Intern only goes to WriteToConsole, which does nothing, so Intern_Message shows the dialog
      /// without writing anything to the log.
      /// </summary>
      public void Intern_Message(string _sFormat, params object[] _obj)
      {
         Intern(_sFormat, _obj);
         ShowMessageDialog(_sFormat, _obj);
      }

      public void Debug(string _sFormat, params object[] _obj)
      {
         WriteToConsole(sLOG_LEVEL_DEBUG, _sFormat, _obj);
         m_log.DebugFormat(_sFormat, _obj);
      }

      public void Debug_Message(string _sFormat, params object[] _obj)
      {
         Debug(_sFormat, _obj);
         ShowMessageDialog(_sFormat, _obj);
      }

      public void Info(string _sFormat, params object[] _obj)
      {
         WriteToConsole(sLOG_LEVEL_INFO, _sFormat, _obj);
         m_log.InfoFormat(_sFormat, _obj);
      }

      public void Info_Message(string _sFormat, params object[] _obj)
      {
         Info(_sFormat, _obj);
         ShowMessageDialog(_sFormat, _obj);
      }

      public void Warning(string _sFormat, params object[] _obj)
      {
         WriteToConsole(sLOG_LEVEL_WARN, _sFormat, _obj);
         m_log.WarnFormat(_sFormat, _obj);
      }

      public void Warning_Message(string _sFormat, params object[] _obj)
      {
         Warning(_sFormat, _obj);
         ShowMessageDialog(_sFormat, _obj);
      }

      public void Error(string _sFormat, params object[] _obj)
      {
         WriteToConsole(sLOG_LEVEL_ERROR, _sFormat, _obj);
         m_log.ErrorFormat(_sFormat, _obj);
      }

      public void Error_Message(string _sFormat, params object[] _obj)
      {
         Error(_sFormat, _obj);
         ShowMessageDialog(_sFormat, _obj);
      }

      public void Fatal(string _sFormat, params object[] _obj)
      {
         WriteToConsole(sLOG_LEVEL_FATAL, _sFormat, _obj);
         m_log.FatalFormat(_sFormat, _obj);
      }

      public void Fatal_Message(string _sFormat, params object[] _obj)
      {
         Fatal(_sFormat, _obj);
         ShowMessageDialog(_sFormat, _obj);
      }

      public void Report(string _sFormat, params object[] _obj)
      {
         // The prefix is prepended to the format string, so any braces in it would be read as
         // placeholders by the formatter.
         string sFormat = sLOG_PREFIX_REPORT + _sFormat;
         Info(sFormat, _obj);
      }

      public void Report_Message(string _sFormat, params object[] _obj)
      {
         string sFormat = sLOG_PREFIX_REPORT + _sFormat;
         Info_Message(sFormat, _obj);
      }

      /// <summary>
      /// Nothing is buffered here, so there is nothing to flush.
      /// </summary>
      public void Flush()
      {
      }

      #endregion interface ILogger


      #region help methods

      /// <summary>
      /// Shows the formatted text with the assembly's product name as caption and the Hand icon for
      /// every level, even Info.
      /// </summary>
      private void ShowMessageDialog(string _sFormat, params object[] _obj)
      {
         string sText = string.Empty;

         // if problems while creating message
         try
         {
            // A format string whose placeholders do not match the arguments throws
            // FormatException; the raw format is then shown instead so the dialog still appears.
            sText = string.Format(_sFormat, _obj);
         }
         catch
         {
            sText = _sFormat;
         }

         FileVersionInfo oInfo = FileVersionInfo.GetVersionInfo(this.GetType().Assembly.Location);

         MessageBox.Show(sText, oInfo.ProductName, MessageBoxButton.OK, MessageBoxImage.Hand);
      }

      /// <summary>
      /// The level tag and timestamp constants are only meant for this method, which writes
      /// nothing.
      /// </summary>
      private void WriteToConsole(string _sLogLevelString, string _sFormat, params object[] _obj)
      {
         // No further implementation. This function could be used during debugging.
      }

      #endregion help methods
   }
}
