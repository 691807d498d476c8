/*
 * Numbers the steps of the lighting-device search and commissioning sequences and the function
 * codes for commissioning and test requests, all with explicit values and gaps between them. It
 * also collects the file extension, dialog filter, progress stage markers and log messages for
 * exporting and importing parameter data. Test codes come in bands of ten: single real devices 10
 * to 18, channels 20 to 28, scenes 40 and 41, and sensor identification 80. No state is kept; each
 * member is a compile-time value.
 */
using System;

namespace Dratalix.CS.DaliGwDca
{
    /// <summary>
    /// Steps are numbered 1 to 7, 10 and 11 mark completion of devices and of groups, and 17 reuses
    /// the number of the matching member of the search states below. That match only counts after
    /// both values are cast to int, since C# does not compare different enum types directly.
    /// </summary>
    public enum EnumCommissionDaliEvgsState
    {
        CommissionDaliEvgs = 1,
        WriteDaliLongAddresses = 2,
        WriteDaliDeviceTypes = 3,
        WriteSubInfoOfDaliDeviceTypes = 4,
        WriteGroupAssignmentTables = 5,
        UpdateEvgGroupAssignments = 6,
        UpdateEvgShortAddressAssignments = 7,

        DaliEvgsCompleted = 10,
        DaliGroupsCompleted = 11,
        UpdateProjectDeviceId = 17,
    }

    public enum EnumDaliSystemFunctionIdDaliCommissioning
    {
        /// <summary>
        /// Zero is the default of any enum field, so a variable of this type that was never
        /// assigned reads as Idle.
        /// </summary>
        Idle = 0,
        SearchDaliEvgs = 1,

        DeleteDaliGroups = 2,

        UpdateDaliGroupAssignments = 3,
        UpdateDaliEvgShortAddressAssignments = 4,

        ResetDaliEvgs = 5,
        MaintenanceDaliLock = 6,

        /// <summary>
        /// Values 7, 8 and 10 have no name here; casting such an int to this enum still succeeds,
        /// but Enum.IsDefined returns false for it.
        /// </summary>
        SearchDaliControlDevices = 9,
        ResetDaliControlDevices = 11
    }

    public enum EnumDaliSystemFunctionIdDaliTest
    {
        Idle = 0,
        SwitchSelectedDaliRealDevices = 1,
        BlinkSelectedDaliRealDevices = 2,

        // Id's > 10 means function supports retries on error
        SwitchDaliRealDevice = 10,
        SetDaliRealDeviceBrightness = 12,
        ReadDaliRealDeviceBrightness = 13,
        ReadDaliRealDeviceState = 14,
        SetDaliRealDeviceColourTempAndBrightness = 15,
        ReadDaliRealDeviceColourTemp = 16,
        SetDaliRealDeviceColourAndBrightness = 17,
        ReadDaliRealDeviceColour = 18,

        SwitchDaliChannel = 20,
        SetDaliChannelBrightness = 22,
        ReadDaliChannelBrightness = 23,
        ReadDaliChannelRelDimm = 24,
        SetDaliChannelColourTemp = 25,
        ReadDaliChannelColourTemp = 26,
        SetDaliChannelColour = 27,
        ReadDaliChannelColour = 28,

        ActivateDaliScene = 40,
        LearnDaliScene = 41,
        IdentifySelectedDaliRealSensors = 80
    }

    /// <summary>
    /// Search steps are numbered 1 to 5, then 10, 15 and 17, where 17 is the same number as
    /// UpdateProjectDeviceId in the commissioning states.
    /// </summary>
    public enum EnumSearchDaliEvgsState
    {
        SearchDaliEvgs = 1,
        ReadDaliLongAddresses = 2,
        ReadDaliDeviceTypes = 3,
        ReadSubInfoOfDaliDeviceTypes = 4,
        CreateDaliRealDevices = 5,

        Completed = 10,
        UpdateData = 15,
        UpdateProjectDeviceId = 17,
    }

    public static class ExportImportConstants
    {
        /// <summary>
        /// Includes the leading dot, the same form Path.GetExtension returns, so the two can be
        /// compared directly.
        /// </summary>
        public const string sEXTENSION_PARAMETER_EXPORT = ".dgwd";
        /// <summary>
        /// File dialog filters take pairs separated by a pipe: the text before it is shown to the
        /// user, and the pattern after it selects which files are listed.
        /// </summary>
        public const string sFILTER_PARAMETER_EXPORT = " (.dgwd)|*.dgwd";

        /// <summary>
        /// The stage numbers -1 and -2 are negative and distinct from each other, so they differ
        /// from zero and from any positive stage count.
        /// </summary>
        public const int nPROGRESS_STAGE_START_IMPORT = -1;
        public const int nPROGRESS_STAGE_SET_PARAMETER_VALUES_TO_DEFAULT = -2;

        /// <summary>
        /// Composite format for string.Format with placeholders 0 to 2, while the next format adds
        /// a fourth for details; passing fewer arguments than the highest placeholder needs throws
        /// FormatException.
        /// </summary>
        public const string sFORMAT_UNSUPPORTED_PARAMETERTYPE =
            "ETS database parameter type not supported. [Type: '{0}'; Parameter id: '{1}'; ModuleInstanceId: '{2}']";
        public const string sFORMAT_PARAMETER_FROM_EXPORT_IS_INCOMPATIBLE =
            "Parameter from export data is incompatible. [Type: '{0}'; Id: '{1}'; ModuleInstanceId: '{2}'; Details: {3}]";
        public const string sFORMAT_PARAMETER_NOT_FOUND_IN_EXPORT =
            "Parameter not found in export data. [Type: '{0}'; Id: '{1}'; ModuleInstanceId: '{2}']";
        public const string sFORMAT_PARAMETER_NOT_HANDLED =
            "Parameter from export data not handled. [Type: '{0}'; Id: '{1}'; ModuleInstanceId: '{2}']";
        public const string sFORMAT_PROCESSING_PARAMETER =
            "Processing parameter: [Type: '{0}'; Parameter id: '{1}'; ModuleInstanceId: '{2}']";

        public const string sSTART_EXPORT = "Starting export";
        public const string sEND_EXPORT = "Export complete";
        public const string sERROR_EXPORT = "Error while saving export data";

        public const string sSTART_IMPORT = "Starting import";
        public const string sEND_IMPORT = "Import complete";
        public const string sERROR_IMPORT = "Error while importing data";

        public const string sLOAD_DATA_FROM_FILE = "Load data from file";
        public const string sGET_DATA_VERSION_FROM_IMPORT_FILE = "Get data version from import file";
        public const string sCHECK_DATA_VERSION = "Check data version";
        public const string sCHECK_LOADED_DATA = "Check loaded data";

        public const string sFORMAT_LOADED_DATA_HAS_DIFFERENT_DATA_VERSION = "Loaded data has different data version! [Expected: {0}; Actual: {1}]";
        /// <summary>
        /// The X4 specifier writes the argument as four uppercase hex digits after the literal 0x,
        /// so 197 becomes 0x00C5; X2 below gives two digits, so 10 becomes 0x0A.
        /// </summary>
        public const string sFORMAT_LOADED_DATA_HAS_DIFFERENT_MANUFACTURER_ID = "Loaded data has different manufacture id! [Expected: 0x{0:X4}; Actual: 0x{1:X4}]";
        public const string sFORMAT_LOADED_DATA_HAS_DIFFERENT_APPLICATION_NO = "Loaded data has different application number! [Expected: 0x{0:X4}; Actual: 0x{1:X4}]";
        public const string sFORMAT_LOADED_DATA_HAS_DIFFERENT_APPLICATION_VERSION = "Loaded data has different application version! [Expected: 0x{0:X2}; Actual: 0x{1:X2}]";
        public const string sFORMAT_LOADED_DATA_HAS_COMPATIBLE_APPLICATION_VERSION = "Loaded data has a compatible application version! [Expected: {0}; Actual: 0x{1:X2}]";
        public const string sFORMAT_LOADED_DATA_HAS_INCOMPATIBLE_APPLICATION_VERSION = "Loaded data has not a compatible application version! [Expected: {0}; Actual: 0x{1:X2}]";
        /// <summary>
        /// These placeholders have no format specifier, so each argument's ToString result follows
        /// the literal 0x unchanged.
        /// </summary>
        public const string sFORMAT_LOADED_DATA_HAS_DIFFERENT_APPLICATION_FINGERPRINT = "Loaded data has different application fingerprint! [Expected: 0x{0}; Actual: 0x{1}]";
        public const string sMSG_NO_COMPATIBLE_VERSIONS_FOUND = "No compatible application version found!";

        public const string sFORMAT_IMPORT_FROM_PREVIOUS_DATA_VERSION = "Import from previous data version! [Loaded: {0}; ETS project: {1}]";

        public const string sRESET_PARAS = "Resetting parameters to default";
    }
}
