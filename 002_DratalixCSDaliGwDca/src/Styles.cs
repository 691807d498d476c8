/*
 * Paragraph styles of the configuration document. DocumentManager refers to them only by name:
 * Normal, Heading1 to Heading3 and Legend for headlines, and the Text* styles for table cells,
 * where "Bold" sets a bold font, "Cent(e)red" centres the paragraph and "Spaced1"/"Spaced2" add
 * space above and below. Every bold style sets Bold itself, because the cell measuring in
 * DocumentManager reads the style's own font and not the one of its base style. The fonts are
 * made available to PDFsharp before the first style is defined.
 */
using MigraDoc.DocumentObjectModel;

namespace Dratalix.CS.DaliGwDca
{
   public static class Styles
   {
      public static void DefineStyles(Document _document)
      {
         DocumentFontResolver.Register();

         Style style = _document.Styles["Normal"];
         style.Font.Name = "Arial";
         style.Font.Size = 9;

         style = _document.Styles["Heading1"];
         style.Font.Size = 16;
         style.Font.Bold = true;
         style.ParagraphFormat.SpaceAfter = "6mm";

         style = _document.Styles["Heading2"];
         style.Font.Size = 13;
         style.Font.Bold = true;
         style.ParagraphFormat.SpaceBefore = "6mm";
         style.ParagraphFormat.SpaceAfter = "3mm";

         style = _document.Styles["Heading3"];
         style.Font.Size = 11;
         style.Font.Bold = true;
         style.ParagraphFormat.SpaceBefore = "4mm";
         style.ParagraphFormat.SpaceAfter = "2mm";

         _document.Styles.AddStyle("Legend", "Heading2");

         style = _document.Styles.AddStyle("TextNormalBold", "Normal");
         style.Font.Bold = true;

         style = _document.Styles.AddStyle("TextNormalCenterd", "Normal");
         style.ParagraphFormat.Alignment = ParagraphAlignment.Center;

         style = _document.Styles.AddStyle("TextNormalBoldCentered", "Normal");
         style.Font.Bold = true;
         style.ParagraphFormat.Alignment = ParagraphAlignment.Center;

         style = _document.Styles.AddStyle("TextSpaced1", "Normal");
         style.ParagraphFormat.SpaceBefore = "1pt";
         style.ParagraphFormat.SpaceAfter = "1pt";

         style = _document.Styles.AddStyle("TextBoldSpaced1", "TextSpaced1");
         style.Font.Bold = true;

         style = _document.Styles.AddStyle("TextSpaced2", "Normal");
         style.ParagraphFormat.SpaceBefore = "2pt";
         style.ParagraphFormat.SpaceAfter = "2pt";

         style = _document.Styles.AddStyle("TextBoldSpaced2", "TextSpaced2");
         style.Font.Bold = true;
      }
   }
}
