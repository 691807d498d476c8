/*
 * Font files for the PDF documentation. The PDFsharp build used here finds no fonts by itself:
 * under Windows its own resolver is switched on for the Windows fonts, and wherever that finds
 * none, this fallback maps every family to DejaVu Sans (Debian package fonts-dejavu-core), the
 * bold face for bold, with italic simulated.
 */
using System.IO;

using PdfSharp.Fonts;

namespace Dratalix.CS.DaliGwDca
{
   public class DocumentFontResolver : IFontResolver
   {
      private const string sFONT_FOLDER = "/usr/share/fonts/truetype/dejavu";
      private const string sFACE_REGULAR = "DejaVuSans";
      private const string sFACE_BOLD = "DejaVuSans-Bold";

      private static readonly object s_lock = new object();
      private static bool s_fRegistered;

      /// <summary>
      /// PDFsharp accepts its font settings only once per process, before the first font is used,
      /// so later calls do nothing.
      /// </summary>
      public static void Register()
      {
         lock (s_lock)
         {
            if (s_fRegistered == true)
            {
               return;
            }
            GlobalFontSettings.UseWindowsFontsUnderWindows = true;
            GlobalFontSettings.FallbackFontResolver = new DocumentFontResolver();
            s_fRegistered = true;
         }
      }

      public FontResolverInfo ResolveTypeface(string _sFamilyName, bool _fIsBold, bool _fIsItalic)
      {
         return new FontResolverInfo(_fIsBold ? sFACE_BOLD : sFACE_REGULAR, false, _fIsItalic);
      }

      public byte[] GetFont(string _sFaceName)
      {
         return File.ReadAllBytes(Path.Combine(sFONT_FOLDER, _sFaceName + ".ttf"));
      }
   }
}
