using System.Globalization;

namespace Dratalix.CS.DaliGwDca {
   /// <summary>
   /// What the plug-in knows about the hosting tool.
   /// </summary>
   public interface IEtsInfo {
      /// <summary>
      /// Culture the tool presents its UI in; the views switch their thread to it.
      /// </summary>
      CultureInfo PresentationCulture {
         get;
      }
   }
}
