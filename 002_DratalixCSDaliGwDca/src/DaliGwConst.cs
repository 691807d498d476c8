using System;

namespace Dratalix.CS.DaliGwDca
{
   /// <summary>
   /// Shared constants for the gateway plug-in; the log and report strings are composite format
   /// strings whose numbered placeholders must match the arguments passed.
   /// </summary>
   public static class DaliGwConst
   {
      /// <summary>
      /// Product version bytes compare numerically, so sensor features are enabled for V2 and
      /// anything higher.
      /// </summary>
      public const byte bPRODUCT_VERSION_V1 = 0x01;
      public const byte bPRODUCT_VERSION_V2 = 0x02;

      public const string sMULTI_ASSIGNED_TAG         = " *";
      public const string sNO_ADDRESS                 = "-";
      public const string sSHORT_ADDRESS_DUMMY        = "-";
      public const string sNO_DEVICE_TYPE             = "-";
      public const string sSEPARATOR_DEVICE_TYPE      = ", ";
      public const string sPREFIX_DEVICE_TYPE         = "DT";
      public const string sNO_SENSOR_TYPE             = "-";
      public const string sVALUE_INVALID              = "----";
      public const string sNEW_LINE                   = "\r\n";

      public const bool fDEFAULT_BLINK_SELECTED    = false;
      public const bool fDEFAULT_IDENTIFY_SELECTED = false;

      /// <summary>
      /// Smallest APDU length the code accepts, in bytes.
      /// </summary>
      public const int nMIN_APDU_LENGTH = 15;

      /// <summary>
      /// Masks for a 16-bit KNX individual address: area in the top 4 bits, line in the next 4,
      /// device in the low 8, e.g. 0x1203 gives area 1, line 2, device 3 after shifting the masked
      /// parts.
      /// </summary>
      public const UInt16 wMASK_AREA_ADDRESS   = 0xF000;
      public const UInt16 wMASK_LINE_ADDRESS   = 0x0F00;
      public const UInt16 wMASK_DEVICE_ADDRESS = 0x00FF;

      public const string sTWO_LETTER_LANGUAGE_NAME_GERMAN  = "de";
      public const string sTWO_LETTER_LANGUAGE_NAME_ENGLISH = "en";
      public const string sTWO_LETTER_LANGUAGE_NAME_FRENCH  = "fr";

      public const string sRELATIVE_HELP_FOLDER         = "help\\";
      public const string sRELATIVE_HELP_FOLDER_ENGLISH = @"help\en-US\";
      public const string sRELATIVE_HELP_FOLDER_GERMAN  = @"help\de-DE\";
      public const string sRELATIVE_HELP_FOLDER_FRENCH  = @"help\fr-FR\";
      public const string sHELP_INDEX_HTML              = "index.html";

      public const string sFORMAT_DALI_SYSTEM                   = "DALI system {0}";
      public const string sFORMAT_DALI_SYSTEM_SEPARATOR         = ">";
      /// <summary>
      /// Built at compile time, so it reads "DALI system {0}&gt; " and still needs the system
      /// number formatted in.
      /// </summary>
      public const string sFORMAT_DALI_SYSTEM_WITH_SEPARATOR    = sFORMAT_DALI_SYSTEM + sFORMAT_DALI_SYSTEM_SEPARATOR + " ";

      public const string sLOG_FUNCTION              = "Function '{0}.{1}(...)'";
      public const string sLOG_FUNCTION_CALLED       = "Function '{0}.{1}(...)' called";
      public const string sLOG_FUNCTION_CALLED_WITH_PARAMS = "Function '{0}.{1}({2})' called";

      public const string sLOG_FUNCTION_START        = "Function '{0}.{1}(...)' Start";
      public const string sLOG_FUNCTION_END          = "Function '{0}.{1}(...)' End";
      public const string sLOG_FUNCTION_END_RETURN_VALUE = "Function '{0}.{1}(...)' End; Return value: {2}";

      public const string sLOG_ERROR_READING_DB_PARAMS_REAL_DALI_DEVICES    = "{0} errors occurred while reading real DALI devices from database";
      public const string sLOG_ERROR_READING_DB_PARAMS_VIRTUAL_DALI_DEVICES = "{0} errors occurred while reading virtual DALI devices from database";
      public const string sLOG_ERROR_READING_DB_PARAMS_REAL_DALI_SENSORS    = "{0} errors occurred while reading real DALI-2 sensors from database";
      public const string sLOG_ERROR_READING_DB_PARAMS_DALI_SENSOR_CHANNELS = "{0} errors occurred while reading DALI-2 sensor channels from database";
      public const string sLOG_ERROR_READING_DB_PARAMS_DALI_SCENES          = "{0} errors occurred while reading DALI scenes from database";

      public const string sLOG_SUCCESS_READING_DB_PARAMS_REAL_DALI_DEVICES    = "Reading real DALI devices from database successful";
      public const string sLOG_SUCCESS_READING_DB_PARAMS_VIRTUAL_DALI_DEVICES = "Reading virtual DALI devices from database successful";
      public const string sLOG_SUCCESS_READING_DB_PARAMS_REAL_DALI_SENSORS    = "Reading real DALI-2 sensors from database successful";
      public const string sLOG_SUCCESS_READING_DB_PARAMS_DALI_SENSOR_CHANNELS = "Reading DALI-2 sensor channels from database successful";
      public const string sLOG_SUCCESS_READING_DB_PARAMS_DALI_SCENES          = "Reading DALI scenes from database successful";

      public const string sLOG_INFO_NUMBER_OF_FOUND_REAL_DALI_DEVICES    = "{0} real DALI devices found in database";
      public const string sLOG_INFO_NUMBER_OF_FOUND_VIRTUAL_DALI_DEVICES = "{0} virtual DALI devices found in database";
      public const string sLOG_INFO_NUMBER_OF_FOUND_REAL_DALI_SENSORS    = "{0} real DALI-2 sensors found in database";
      public const string sLOG_INFO_NUMBER_OF_FOUND_DALI_SENSOR_CHANNELS = "{0} DALI-2 sensor channels found in database";
      public const string sLOG_INFO_NUMBER_OF_FOUND_DALI_SCENES          = "{0} DALI scenes found in database";

      /// <summary>
      /// Static readonly rather than const because string.Format runs at type initialisation,
      /// giving e.g. "0 real DALI devices found in database".
      /// </summary>
      public static readonly string sLOG_INFO_NO_REAL_DALI_DEVICES_FOUND    = string.Format(sLOG_INFO_NUMBER_OF_FOUND_REAL_DALI_DEVICES, 0);
      public static readonly string sLOG_INFO_NO_VIRTUAL_DALI_DEVICES_FOUND = string.Format(sLOG_INFO_NUMBER_OF_FOUND_VIRTUAL_DALI_DEVICES, 0);
      public static readonly string sLOG_INFO_NO_REAL_DALI_SENSORS_FOUND    = string.Format(sLOG_INFO_NUMBER_OF_FOUND_REAL_DALI_SENSORS, 0);
      public static readonly string sLOG_INFO_NO_DALI_SENSOR_CHANNELS_FOUND = string.Format(sLOG_INFO_NUMBER_OF_FOUND_DALI_SENSOR_CHANNELS, 0);
      public static readonly string sLOG_INFO_NO_DALI_SCENES_FOUND          = string.Format(sLOG_INFO_NUMBER_OF_FOUND_DALI_SCENES, 0);

      public const string sLOG_ERROR_CONVERT_DB_ENUM_VALUE     = "Wrong Enum Value '{0}': '{1}'";
      public const string sLOG_ERROR_CONVERT_DB_ENUM_NULL      = "Enum Value '{0}': '<null>'";
      public const string sLOG_ERROR_CONVERT_DB_ENUM_EXCEPTION = "Exception converting Enum Value '{0}': '{1}'";

      public const string sLOG_ERROR_READING_DB_PARAMS = "Error occurred during reading parameters from database '{0}'";
      public const string sLOG_ERROR_WRITING_DB_PARAMS = "Error occurred during writing parameters to database '{0}'";

      public const string sREPORT_ERROR_ETS_VERSION_CONFLICT    = "Version conflict. [Expected ETS version={0}; Actual ETS version={1}]";
      public const string sREPORT_ERROR_REASON_MASKVERSION      = "Invalid mask version";
      public const string sREPORT_ERROR_REASON_HARDWARE_TYPE    = "Invalid hardware type";
      public const string sREPORT_ERROR_REASON_HARDWARE_TYPE_IGNORED = "Invalid hardware type ignored";
      public const string sREPORT_ERROR_REASON_MANUFACTURER_ID  = "Invalid manufacturer id";

      public const string sREPORT_ENTRY_ETS_VERSION                  = "ETS version: {0}";
      public const string sREPORT_ERROR_ETS_VERSION_NOT_DETECTED     = "Couldn't detect ETS version";
      public const string sREPORT_ENTRY_APP_LOADED                   = "App loaded";
      public const string sREPORT_ENTRY_APP_START_INITIALIZATION     = "App start initialization";
      public const string sREPORT_ENTRY_CHECK_DEVICE_PROPERTY_ERROR  = "Device property not valid - device {0} - {1}";
      public const string sREPORT_ENTRY_INVALID_HARDWARE_TYPE        = "Invalid hardware type: Database [{0}], Device [{1}]";
      public const string sREPORT_ENTRY_INVALID_MANUFACTURER_ID      = "Invalid manufacturer id: Database [{0}], Device [{1}]";
      public const string sREPORT_ENTRY_INVALID_MASK_VERSION_ID      = "Invalid mask version id: Database [{0}], Device [{1}]";

      public const string sDEBUG_MESSAGE_SEPARATOR = "-------------------------------------------------";
      /// <summary>
      /// The quoted dots, space and colons are literal, so the output is the same whatever the
      /// current culture's date and time separators are.
      /// </summary>
      public const string sFORMAT_DATE_TIME        = "dd'.'MM'.'yyyy' 'HH':'mm':'ss";

      public const string sDEV_MGMNT_CONNECT              = "Try to connect";
      public const string sDEV_MGMNT_DISCONNECT           = "Disconnect";
      public const string sDEV_MGMNT_START_COMMUNICATION  = "Start communication";
      public const string sDEV_MGMNT_STOP_COMMUNICATION   = "Stop communication";
   }
}
