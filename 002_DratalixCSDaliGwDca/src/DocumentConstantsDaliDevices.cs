using System.Collections.Generic;

namespace Dratalix.CS.DaliGwDca
{
    public static class DocumentConstantsDaliDevices
    {
        /// <summary>
        /// State images pair with the text markers below; the marker is presumably shown when the
        /// image cannot be loaded.
        /// </summary>
        public const string sIMAGE_COMMISSIONED = "Commissioned.png";
        public const string sIMAGE_ASSIGNED = "Assigned.png";
        public const string sIMAGE_NOTCOMMISSIONED = "NotCommissioned.png";

        public const string sHEIGHT_STATE_IMAGE = "3mm";

        /// <summary>
        /// Leading spaces keep the marker off the preceding cell text.
        /// </summary>
        public const string sTEXT_COMMISSIONED = " +";
        public const string sTEXT_ASSIGNED = " /";
        public const string sTEXT_NOTCOMMISSIONED = " -";

        public static List<string> liCOLUMN_SIZES_EXPLANATION_GROUP = new List<string>() { "50mm", "110mm" };

        public static List<string> liCOLUMN_SIZES_EXPLANATION_DEVICE = new List<string>() { "50mm", "110mm" };

        public static List<string> liCOLUMN_SIZES_EXPLANATION_STATE = new List<string>() { "50mm", "110mm" };

        /// <summary>
        /// Four columns summing to 160mm; the first holds the name and the three 20mm columns hold
        /// state cells.
        /// </summary>
        public static List<string> liCOLUMN_SIZES_SINGLEDEVICES = new List<string>() { "100mm", "20mm", "20mm", "20mm" };

        public static List<string> liCOLUMN_SIZES_REALDEVICES = new List<string>() { "100mm", "20mm", "20mm", "20mm" };

        /// <summary>
        /// Five columns summing to 160mm; the extra 15mm leading column narrows the name column to
        /// 85mm.
        /// </summary>
        public static List<string> liCOLUMN_SIZES_GROUPS = new List<string>() { "15mm", "85mm", "20mm", "20mm", "20mm" };
    }
}
