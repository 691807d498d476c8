using System.Collections.Generic;

namespace Dratalix.CS.DaliGwDca
{
    public static class DocumentConstantsDaliSensors
    {
        /// <summary>
        /// Reuses the device state images: assigned maps to the commissioned image and partial
        /// assignment to the assigned image.
        /// </summary>
        public const string sIMAGE_ASSIGNED = "Commissioned.png";
        public const string sIMAGE_PARTIALLY_ASSIGNED = "Assigned.png";
        public const string sIMAGE_NOT_ASSIGNED = "NotCommissioned.png";

        public const string sHEIGHT_STATE_IMAGE = "3mm";

        /// <summary>
        /// The same "+", "/" and "-" markers as devices, so both reports read the same.
        /// </summary>
        public const string sTEXT_ASSIGNED = " +";
        public const string sTEXT_PARTIALLY_ASSIGNED = " /";
        public const string sTEXT_NOT_ASSIGNED = " -";

        public static List<string> liCOLUMN_SIZES_EXPLANATION_SENSOR_CHANNEL_TYPES = new List<string>() { "50mm", "110mm" };

        public static List<string> liCOLUMN_SIZES_EXPLANATION_SENSOR_INSTANCE_TYPES = new List<string>() { "50mm", "110mm" };

        public static List<string> liCOLUMN_SIZES_EXPLANATION_SENSOR_STATES = new List<string>() { "50mm", "110mm" };

        /// <summary>
        /// Five columns summing to 160mm, matching the device group table layout.
        /// </summary>
        public static List<string> liCOLUMN_SIZES_SENSOR_CHANNELS = new List<string>() { "15mm", "85mm", "20mm", "20mm", "20mm" };

        public static List<string> liCOLUMN_SIZES_REAL_SENSORS = new List<string>() { "15mm", "85mm", "20mm", "20mm", "20mm" };
    }
}
