/*
 * Shared compile-time constants for the add-in: the schema file name for checking parameter
 * exports, data version numbers, zero defaults for maker and application identifiers, and a
 * four-placeholder message for values that cannot be rebuilt. Because they are const, callers
 * compile these values in, so changing one means rebuilding every assembly that uses it.
 */
using System;
using System.Xml.Serialization;

namespace Dratalix.CS.DaliGwDca
{
    /// <summary>
    /// Static, so it only holds values and is never instantiated.
    /// </summary>
    public static class DataModelConstants
    {
        //##################################################################
		// The schema the parameter export file must comply with
		public const string sFILENAME_SCHEMA_PARAMETER_EXPORT = "ParameterExport.xsd";

		/// *****************
        /// General constants

        // Versions of the *.xml file
        public const uint nDATA_VERSION_0   = 0x00000000;
		public const uint nDATA_VERSION_1   = 0x00000001;

        /// <summary>
        /// Equals uint.MaxValue, with all bits set, so it never collides with versions 0 or 1
        /// above.
        /// </summary>
        public const uint nDATA_VERSION_INVALID = 0xFFFFFFFF;

        /// *************************
        /// Channel constants

        // Default manufacturer id
        public const ushort nDEFAULT_MANUFACTURER_ID = 0x0000;

        // Default application id
        public const ushort nDEFAULT_APPLICATION_NO = 0x0000;

        // Default application version
        public const byte bDEFAULT_APPLICATION_VERSION = 0x00;

        // Default application fingerprint
        public const string sDEFAULT_APPLICATION_FINGERPRINT = "0000";

        //##################################################################
		// Constants to use when creating parameter entries from their XML serialized string values
        public const string sFORMAT_CREATING_PARAMETERENTRY = "Could not create {0} for parameter: [Parameter id: '{1}'; Type: '{2}'; Value: '{3}']";
    }
}
