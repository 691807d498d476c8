using System.Globalization;
using System.Threading;
using Dratalix.Knx.Ets.Sdk.AddIns.AddInViews;

namespace Dratalix.CS.DaliGwDca {
   /// <summary>
   /// Built once in Initialize. The tool has set the UI culture of its thread to its presentation
   /// language by then, so that culture is taken over here.
   /// </summary>
   public class CSEtsInfo : IEtsInfo {
      private readonly CultureInfo m_presentationCulture;

      public CultureInfo PresentationCulture {
         get { return m_presentationCulture; }
      }

      public CSEtsInfo( ILogger _log, IInitializationContext _initializationContext, string _sAppId ) {
         m_presentationCulture = Thread.CurrentThread.CurrentUICulture;

         _log.Debug( "EtsInfo of '{0}': presentation culture '{1}'", _sAppId, m_presentationCulture.Name );
      }
   }
}
