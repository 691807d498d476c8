using MigraDoc.DocumentObjectModel;
using System.Collections.Generic;

namespace Dratalix.CS.DaliGwDca
{
    public static class DocumentConstants
    {
        public const string sFOLDER_IMAGES = "Images";

        public const string sIMAGE_HEADER = "DocumentationLogo.png";

        public const string sTEXT_UNKNOWN = " ???";

        public const string sTEXT_PAGENUM_SEPARATOR = "/";

        public const string sSPACE = " ";

        public const string sEXTENSION_DOCUMENTATION = ".pdf";

        /// <summary>
        /// Builds a file dialog filter, e.g. " (.pdf)|*.pdf": display text before the bar, pattern
        /// after it.
        /// </summary>
        public const string sFILTER_DOCUMENTATION = " (" + DocumentConstants.sEXTENSION_DOCUMENTATION + ")" + @"|*" + DocumentConstants.sEXTENSION_DOCUMENTATION;

        /// <summary>
        /// The long month pattern is meant to show the full month name, e.g. "05. March 2024".
        /// </summary>
        public const string sFORMAT_DATE = "dd. MMMMMMMMMMMMMMMMMMMM yyyy";

        public const string sFORMAT_TIME = "HH:mm";

        public const string sTOP_MARGIN_PAGE = "25mm";

        /// <summary>
        /// Header columns sum to 160mm, the same total as the two-column info tables below.
        /// </summary>
        public const string sWIDTH_HEADER_COLUMN_1 = "135mm";

        public const string sWIDTH_HEADER_COLUMN_2 = "5mm";

        public const string sWIDTH_HEADER_COLUMN_3 = "20mm";

        /// <summary>
        /// Footer columns sum to 159mm, just under the 160mm used by the other tables.
        /// </summary>
        public const string sWIDTH_FOOTER_COLUMN_1 = "53mm";

        public const string sWIDTH_FOOTER_COLUMN_2 = "53mm";

        public const string sWIDTH_FOOTER_COLUMN_3 = "53mm";

        public const int nSTRING_LENGTH_TABLE_DEVICEINFO = 40;

        public const int nSTRING_LENGTH_HEADER = 44;

        /// <summary>
        /// Each list gives one width per table column, so its count must match the number of
        /// columns the table is built with.
        /// </summary>
        public static List<string> liCOLUMN_SIZES_COMMON_INFO = new List<string>() { "40mm", "120mm" };

        public static List<string> liCOLUMN_SIZES_DEVICE_INFO = new List<string>() { "50mm", "110mm" };

        public static readonly Color 
            clTABLE_BORDER = Colors.Black,
            clTABLE_HEADLINE_BACKGROUND = new Color(0xF0, 0xF0, 0xF0);

    }
}
