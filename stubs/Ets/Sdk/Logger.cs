// Stand-in for ETS's SDK (Knx.Ets.Sdk.Logger): the tool's log, written here to System.Diagnostics.Trace.
using System;
using System.Diagnostics;
using System.Globalization;

namespace Knx.Ets.Sdk
{
   /// <summary>
   /// A named log. Every level is enabled; each line carries the time, the level and the name.
   /// </summary>
   public class Logger
   {
      private readonly string m_sName;

      public Logger(string _sName)
      {
         m_sName = _sName;
      }

      public bool IsDebugEnabled { get { return true; } }
      public bool IsInfoEnabled  { get { return true; } }
      public bool IsWarnEnabled  { get { return true; } }
      public bool IsErrorEnabled { get { return true; } }
      public bool IsFatalEnabled { get { return true; } }

      public void DebugFormat(string _sFormat, params object[] _args) { Write("DEBUG", _sFormat, _args); }
      public void InfoFormat(string _sFormat, params object[] _args)  { Write("INFO", _sFormat, _args); }
      public void WarnFormat(string _sFormat, params object[] _args)  { Write("WARN", _sFormat, _args); }
      public void ErrorFormat(string _sFormat, params object[] _args) { Write("ERROR", _sFormat, _args); }
      public void FatalFormat(string _sFormat, params object[] _args) { Write("FATAL", _sFormat, _args); }

      private void Write(string _sLevel, string _sFormat, object[] _args)
      {
         string sText = (_args == null || _args.Length == 0) ? _sFormat : string.Format(CultureInfo.InvariantCulture, _sFormat, _args);
         Trace.WriteLine(string.Format("{0:HH:mm:ss.fff} {1} [{2}] {3}", DateTime.Now, _sLevel, m_sName, sText));
      }
   }
}
