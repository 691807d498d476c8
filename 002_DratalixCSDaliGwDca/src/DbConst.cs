/*
 * Defines every database parameter id as a base offset times a multiplier plus a small index, so
 * each family of ids lands in its own numeric band. Settings, modules, single devices,
 * commissioning blobs and real devices sit around 90'000, groups at 100'000, global values at
 * 200'000, the project device id at 300'000, sensors from 400'000 and scenes at 500'000. Next to
 * the ids are byte sizes for the commissioning blobs, each a per-device entry size times 64
 * entries, along with sentinel and default values. Every member is a constant, so there is no
 * state and no call order.
 */
namespace Dratalix.CS.DaliGwDca
{
    /// <summary>
    /// Holds only const members. C# copies a const value into every assembly that reads it at
    /// compile time, so after a value here changes, every dependent assembly must be rebuilt or it
    /// keeps the old number.
    /// </summary>
    public static class DbConst
    {
        #region ===== const

        // const for export
        public const int nMAX_TEXT_BYTES_LENGTH = 40;

        /// <summary>
        /// Zero lies below every id defined here, the lowest being 90'010. It is also the default
        /// of an unassigned uint, so an id field that was never set compares equal to this value.
        /// </summary>
        public const uint nPARA_ID_INVALID = 0;

        /// <summary>
        /// Declared as long so that a byte count multiplied by it is computed in 64-bit arithmetic;
        /// for example the 4096-byte sensor sub-info blob times 8 gives 32768 bits.
        /// </summary>
        public const long lBITS_PER_BYTE = 8;

        /// <summary>
        /// These match the storage widths of the CLR types byte, sbyte, short, ushort, int and
        /// uint; each signed and unsigned pair shares a width, since the sign only changes how the
        /// same bits are read.
        /// </summary>
        public const long lBITSIZEOF_BYTE = 8;
        public const long lBITSIZEOF_SBYTE = 8;
        public const long lBITSIZEOF_INT16 = 16;
        public const long lBITSIZEOF_UINT16 = 16;
        public const long lBITSIZEOF_INT32 = 32;
        public const long lBITSIZEOF_UINT32 = 32;


        /// <summary>
        /// Multiplied by 3 this gives the 90'000 band used by settings, modules, single devices,
        /// commissioning blobs, real devices and the empty container, and multiplied by 10 it gives
        /// the project device id 300'000. The highest id in the 90'000 band is 90'000 + 7011 =
        /// 97'011, still below the group band at 100'000, so new ids added there must stay under
        /// that limit to avoid overlap.
        /// </summary>
        public const uint nPARA_ID_SYSTEM_OFFSET = 30000;
        /// <summary>
        /// Multiplied by 4 this gives the sensor band starting at 400'000. Sensor ids run from
        /// 400'001 for the channel count up to 400'000 + 17000 = 417'000, with real sensors at
        /// 410'100 to 410'107, all below 500'000 where scenes begin.
        /// </summary>
        public const uint nPARA_ID_SYSTEM_OFFSET_DALI_SENSORS = 100000; // using dedicated parameter id range for dali sensors
        /// <summary>
        /// Multiplied by 1000 this gives the group band at 100'000, by 2000 the global band at
        /// 200'000 and by 5000 the scene band at 500'000; for example 100 * 5000 + 102 = 500'102
        /// for the scene number.
        /// </summary>
        public const uint nPARA_ID_OFFSET = 100;

        /// <summary>
        /// Every bit is set, which equals ulong.MaxValue (18446744073709551615), so this value
        /// differs from the zero default of a ulong.
        /// </summary>
        public const ulong lHARDWARE_TYPE_UNKNOWN = 0xFFFFFFFFFFFFFFFF; // If changing the value, change the value also in configData.models, commissioningMachine.cs, daliDca.cs

        // Public const for the search for devices with a deviating brightness ---
        // Offset for short address of devices with a deviating brightness 
        public const ushort wASSIGNED_SENSOR_INSTANCE_DEFAULT = 0xFFFF;     // = 65535

        // Public const for realSensorLongAddressesXml
        public const ushort wSENSOR_INSTANCE_TYPE_SUB_INFO_DEFAULT = 0x0000;

        #endregion

        #region ===== ids

        #region ===== Global

        // 200'001
        public const uint nPARA_ID_GLOBAL_DALI_SYSTEM_CONFIGURATION = nPARA_ID_OFFSET * 2000 + 1;

        // 200'002
        public const uint nPARA_ID_GLOBAL_GROUP_ERROR_STATE_GLOBAL = nPARA_ID_OFFSET * 2000 + 2;

        // 200'003
        public const uint nPARA_ID_GLOBAL_GROUP_ERROR_STATE_DALI_SYSTEM_1 = nPARA_ID_OFFSET * 2000 + 3;

        // 200'004
        public const uint nPARA_ID_GLOBAL_GROUP_ERROR_STATE_DALI_SYSTEM_2 = nPARA_ID_OFFSET * 2000 + 4;

        // 200'005
        public const uint nPARA_ID_GLOBAL_PRODUCT_VERSION = nPARA_ID_OFFSET * 2000 + 5;
         
        #endregion

        #region ===== Project

        #region ===== DeviceId = 300'000

        // 300'000
        public const uint nPARA_ID_PROJECT_DEVICE_ID = nPARA_ID_SYSTEM_OFFSET * 10 + 00;
        /// <summary>
        /// Six bytes carry 6 * 8 = 48 bits, so the id fits in the ulong used for its default with
        /// the upper two bytes left zero; the largest value six bytes can hold is 281474976710655.
        /// </summary>
        public const int nSIZEOF_PROJECT_DEVICE_ID = 6;
        public const ulong lPROJECT_DEVICE_ID_DEFAULT = 0;

        #endregion

        #region ===== Setting = 90'02X

        #region ===== Flags

        #region ===== Bool flags

        // 90'021
        public const uint nPARA_ID_SETTING_FLAG_COMPATIBILITY_MODE = nPARA_ID_SYSTEM_OFFSET * 3 + 21;
       
        // 90'022
        public const uint nPARA_ID_SETTING_FLAG_PARTIAL_COMMISSIONING = nPARA_ID_SYSTEM_OFFSET * 3 + 22; 
       
        // 90'023
        public const uint nPARA_ID_SETTING_FLAG_BRIGHTNESS_DEVICE_SEARCH = nPARA_ID_SYSTEM_OFFSET * 3 + 23;

        // 90'024
        public const uint nPARA_ID_SETTING_FLAG_USE_PROJECTED_NAME = nPARA_ID_SYSTEM_OFFSET * 3 + 24;

        // 90'025
        public const uint nPARA_ID_SETTING_FLAG_ALLOW_MULTI_ASSIGN = nPARA_ID_SYSTEM_OFFSET * 3 + 25;

        // 90'030
        public const uint nPARA_ID_SETTING_SENSORS_FLAG_PARTIAL_COMMISSIONING = nPARA_ID_SYSTEM_OFFSET * 3 + 30;

        // 90'031
        public const uint nPARA_ID_SETTING_SENSORS_FLAG_USE_PROJECTED_NAME = nPARA_ID_SYSTEM_OFFSET * 3 + 31;

        #endregion

        #endregion  

        #endregion

        #region ===== SingleDevice = 90'10X

        //90'101
        public const uint nPARA_ID_SINGLEDEVICE_SHORT_ADDRESS = nPARA_ID_SYSTEM_OFFSET * 3 + 101; // No use yet

        //90'102
        public const uint nPARA_ID_SINGLEDEVICE_DEVICE_TYPE = nPARA_ID_SYSTEM_OFFSET * 3 + 102;

        //90'103
        public const uint nPARA_ID_SINGLEDEVICE_SUB_TYPE = nPARA_ID_SYSTEM_OFFSET * 3 + 103;

        //90'104
        public const uint nPARA_ID_SINGLEDEVICE_NAME = nPARA_ID_SYSTEM_OFFSET * 3 + 104;

        //90'105
        public const uint nPARA_ID_SINGLEDEVICE_ASSIGNMENT_STATE = nPARA_ID_SYSTEM_OFFSET * 3 + 105; // No use yet

        //90'106
        public const uint nPARA_ID_SINGLEDEVICE_COMMISSIONING_STATE = nPARA_ID_SYSTEM_OFFSET * 3 + 106; // No use yet

        #endregion

        #region ===== Module = 90'01X

        //90'010
        public const uint nMODULE_PARA_ID_CHANNEL_TYPE = nPARA_ID_SYSTEM_OFFSET * 3 + 10;

        //90'011
        public const uint nMODULE_PARA_ID_NUMBER = nPARA_ID_SYSTEM_OFFSET * 3 + 11;

        #endregion

        #region ===== Sensor

        #region ===== SensorChannel = 400'100

        // 400'100
        public const uint nPARA_ID_SENSOR_CHANNEL_SENSOR_TYPE = nPARA_ID_SYSTEM_OFFSET_DALI_SENSORS * 4 + 100;

        // 400'101
        public const uint nPARA_ID_SENSOR_CHANNEL_NAME = nPARA_ID_SYSTEM_OFFSET_DALI_SENSORS * 4 + 101;

        // 400'102
        public const uint nPARA_ID_SENSOR_CHANNEL_INSTANCE_1_TYPE = nPARA_ID_SYSTEM_OFFSET_DALI_SENSORS * 4 + 102;

        // 400'103
        public const uint nPARA_ID_SENSOR_CHANNEL_INSTANCE_1_ASSIGNED_SENSOR_INSTANCE = nPARA_ID_SYSTEM_OFFSET_DALI_SENSORS * 4 + 103;

        // 400'104
        public const uint nPARA_ID_SENSOR_CHANNEL_INSTANCE_2_TYPE = nPARA_ID_SYSTEM_OFFSET_DALI_SENSORS * 4 + 104;

        // 400'105
        public const uint nPARA_ID_SENSOR_CHANNEL_INSTANCE_2_ASSIGNED_SENSOR_INSTANCE = nPARA_ID_SYSTEM_OFFSET_DALI_SENSORS * 4 + 105;

        #endregion

        #region ===== Commissioning

        #region ===== RealDevice - DeviceTypes = 90'070

        //90'070 In this case the Module-Container should be left empty because
        // management functions (e.g. commissioning functions) need to read multiple instances
        // within a domain. The cases in which this occurs are
        // 1.) import of the commissioning files
        // 2.) commissioning of DALI-devices
        public const uint nPARA_ID_COMMISSIONING_REALDEVICE_DEVICE_TYPES = nPARA_ID_SYSTEM_OFFSET * 3 + 70;

        // [DEF]
        public const uint nSIZEOF_COMMISSIONING_REALDEVICE_DEVICE_TYPE = 10;

        // = 64 * nSIZEOF_COMMISSIONING_REALDEVICE_DEVICE_TYPE
        public const uint nSIZEOF_COMMISSIONING_REALDEVICE_DEVICE_TYPES = 640;

        #endregion

        #region ===== RealDevice - SubInfos = 90'071

        //90'071
        public const uint nPARA_ID_COMMISSIONING_REALDEVICE_SUB_INFOS = nPARA_ID_SYSTEM_OFFSET * 3 + 71;

        //10 -> Is the same value as for the DeviceType, but here for better maintainability separated
        public const uint nSIZEOF_COMMISSIONING_REALDEVICE_SUB_INFO = 10;

        // = 64 * nSIZEOF_COMMISSIONING_REALDEVICE_SUB_INFO
        public const uint nSIZEOF_COMMISSIONING_REALDEVICE_SUB_INFOS = 640;

        #endregion

        #region ===== RealDevice - LongAddresses = 90'072


        //90'072
        public const uint nPARA_ID_COMMISSIONING_REALDEVICE_LONG_ADDRESSES = nPARA_ID_SYSTEM_OFFSET * 3 + 72;

        /// <summary>
        /// Three bytes per device give 24 bits, so a long address ranges from 0 to 16777215. The
        /// blob for 64 devices is 64 * 3 = 192 bytes, and the total below is a literal rather than
        /// a product, so it has to be changed by hand if either factor changes.
        /// </summary>
        public const uint nSIZEOF_COMMISSIONING_REALDEVICE_LONG_ADDRESS = 3; // = 24bit = 3byte

        // = 64 * nSIZEOF_COMMISSIONING_REALDEVICE_LONG_ADDRESS
        public const uint nSIZEOF_COMMISSIONING_REALDEVICE_LONG_ADDRESSES = 192;

        #endregion

        #region ===== RealDevice - GroupAssignment = 90'073

        //90'073
        public const uint nPARA_ID_COMMISSIONING_REALDEVICE_GROUPASSIGNMENT = nPARA_ID_SYSTEM_OFFSET * 3 + 73;

        /// <summary>
        /// Evaluated at compile time to 256. Unlike the uint sizes around it this is an int, and C#
        /// promotes an int combined with a uint to long, so arithmetic that mixes this value with
        /// those sizes yields a long rather than a uint.
        /// </summary>
        public const int nSIZEOF_GROUPASSIGNMENT_TABLES = 16 * 16;

        #endregion




        #region ===== RealSensorChannel - SensorInstanceTypes = 400'010

        //400'010
        public const uint nPARA_ID_COMMISSIONING_REALSENSOR_INSTANCE_TYPES = nPARA_ID_SYSTEM_OFFSET_DALI_SENSORS * 4 + 10;

        // [DEF]
        public const uint nSIZEOF_COMMISSIONING_REALSENSOR_INSTANCE_TYPE = 32;

        // = 64 * nSIZEOF_COMMISSIONING_REALSENSOR_INSTANCE_TYPE
        public const uint nSIZEOF_COMMISSIONING_REALSENSOR_INSTANCE_TYPES = 2048;

        #endregion

        #region ===== RealSensorChannel - SensorInstanceSubInfos = 400'011

        //400'011
        public const uint nPARA_ID_COMMISSIONING_REALSENSOR_INSTANCE_SUB_INFOS = nPARA_ID_SYSTEM_OFFSET_DALI_SENSORS * 4 + 11;

        // [DEF]
        public const uint nNUMBEROF_COMMISSIONING_REALSENSOR_INSTANCE_SUB_INFO = 32;

        // [DEF] 2 * nNUMBEROF_COMMISSIONING_REALSENSOR_INSTANCE_SUB_INFO
        public const uint nSIZEOF_COMMISSIONING_REALSENSOR_INSTANCE_SUB_INFO = 64;

        // = nNUMBEROF_COMMISSIONING_REALSENSOR_INSTANCE_SUB_INFO * nSIZEOF_COMMISSIONING_REALSENSOR_INSTANCE_SUB_INFO
        public const uint nSIZEOF_COMMISSIONING_REALSENSOR_INSTANCE_SUB_INFOS = 4096;

        #endregion

        #region ===== RealSensorChannel - LongAddresses = 400'012

        //400'012
        public const uint nPARA_ID_COMMISSIONING_REALSENSOR_LONG_ADDRESSES = nPARA_ID_SYSTEM_OFFSET_DALI_SENSORS * 4 + 12;

        /// <summary>
        /// Defined separately from the real-device long address size even though both are 3 bytes,
        /// so changing one leaves the other alone. Here 64 sensor entries of 3 bytes give the
        /// 192-byte total below, while the type blob above uses 64 * 32 = 2048 bytes and the
        /// sub-info blob 32 * 64 = 4096 bytes.
        /// </summary>
        public const uint nSIZEOF_COMMISSIONING_REALSENSOR_LONG_ADDRESS = 3; // = 24bit = 3byte

        // = 64 * nSIZEOF_COMMISSIONING_REALSENSOR_LONG_ADDRESS
        public const uint nSIZEOF_COMMISSIONING_REALSENSOR_LONG_ADDRESSES = 192;

        #endregion

        #endregion

        #region ===== Common

        //90'074
        public const uint nPARA_ID_ADDRESSING = nPARA_ID_SYSTEM_OFFSET * 3 + 74; // No use yet

        #endregion
        #endregion
        #region ===== Comm Object

        // 417'000
        public const uint nPARA_ID_DALI_SENSORS_ENABLED = nPARA_ID_SYSTEM_OFFSET_DALI_SENSORS * 4 + 17000;

        #endregion

        #region ===== Daten ohne hohen Verwaltungsaufwand (z.B. Configuration) = 90'080

        #region ===== Config count = 90'080

        // 90'080
        public const uint nPARA_ID_CONFIG_SINGLE_DEVICES_COUNT = nPARA_ID_SYSTEM_OFFSET * 3 + 80;

        #endregion

        #endregion
        #endregion
        #region ===== Group

        #region ===== Config count = 100'080

        // 100'080
        public const uint nPARA_ID_CONFIG_GROUPS_COUNT = nPARA_ID_OFFSET * 1000 + 80;

        // 400'001
        public const uint nPARA_ID_CONFIG_SENSOR_CHANNELS_COUNT = nPARA_ID_SYSTEM_OFFSET_DALI_SENSORS * 4 + 1;

        #endregion

        #region ===== Group = 100'10X

        // 100'101
        public const uint nPARA_ID_GROUP_GROUP_TYPE = nPARA_ID_OFFSET * 1000 + 101;

        // 100'102
        public const uint nPARA_ID_GROUP_NAME = nPARA_ID_OFFSET * 1000 + 102;

        #endregion
        #endregion

        #region ===== RealDevice = 90'110 - 90'19X

        // 90'111
        public const uint nPARA_ID_REALDEVICE_SHORT_ADDRESS = nPARA_ID_SYSTEM_OFFSET * 3 + 111;

        // 90'112
        public const uint nPARA_ID_REALDEVICE_DEVICE_TYPES = nPARA_ID_SYSTEM_OFFSET * 3 + 112;

        // 90'113
        public const uint nPARA_ID_REALDEVICE_SUB_INFOS = nPARA_ID_SYSTEM_OFFSET * 3 + 113;

        // 90'114
        public const uint nPARA_ID_REALDEVICE_NAME = nPARA_ID_SYSTEM_OFFSET * 3 + 114;

        // 90'115
        public const uint nPARA_ID_REALDEVICE_LONG_ADDRESS = nPARA_ID_SYSTEM_OFFSET * 3 + 115;

        // 90'116
        public const uint nPARA_ID_REALDEVICE_COMMISSIONING_STATE = nPARA_ID_SYSTEM_OFFSET * 3 + 116;


        // 90'117
        public const uint nPARA_ID_REALDEVICE_ASSIGNED_SHORT_ADDRESS = nPARA_ID_SYSTEM_OFFSET * 3 + 117;

        // 90'118
        public const uint nPARA_ID_REALDEVICE_ASSIGNED_NAME = nPARA_ID_SYSTEM_OFFSET * 3 + 118;
        #endregion

        #region ===== EmptyContainer = 97'010 - 97'011

        // 97'010
        public const uint nPARA_ID_EMPTY_CONTAINER = nPARA_ID_SYSTEM_OFFSET * 3 + 7010;

    
        // Dummy ID for group assignments to use only addinstance functions.
        // Because client functions accept only numbers from 0 to 9999 in this case
        public const uint nPARA_ID_GROUP_ASSIGNMENTS = nPARA_ID_SYSTEM_OFFSET * 3 + 7011;

        #endregion

        #region ===== RealSensor = 410'100 - 410'19X

        // 410'100
        public const uint nPARA_ID_REALSENSOR_SHORT_ADDRESS = nPARA_ID_SYSTEM_OFFSET_DALI_SENSORS * 4 + 10100;

        // 410'102
        public const uint nPARA_ID_REALSENSOR_LONG_ADDRESS = nPARA_ID_SYSTEM_OFFSET_DALI_SENSORS * 4 + 10102;

        // 410'103
        public const uint nPARA_ID_REALSENSOR_INSTANCE_TYPES = nPARA_ID_SYSTEM_OFFSET_DALI_SENSORS * 4 + 10103;
        // 410'104
        public const uint nPARA_ID_REALSENSOR_INSTANCE_SUB_INFOS = nPARA_ID_SYSTEM_OFFSET_DALI_SENSORS * 4 + 10104;

        // [DEF]
        public const uint nSIZEOF_REALSENSOR_INSTANCE_SUB_INFO = 2;
        // [DEF] 2 * nNUMBEROF_COMMISSIONING_REALSENSOR_INSTANCE_SUB_INFO
        public const uint nSIZEOF_REALSENSOR_INSTANCE_SUB_INFOS = 64;

        // 410'105
        public const uint nPARA_ID_REALSENSOR_NAME = nPARA_ID_SYSTEM_OFFSET_DALI_SENSORS * 4 + 10105;

        //410'101
        public const uint nPARA_ID_REALSENSOR_ASSIGNED_SHORT_ADDRESS = nPARA_ID_SYSTEM_OFFSET_DALI_SENSORS * 4 + 10101;

        //410'106
        public const uint nPARA_ID_REALSENSOR_ASSIGNED_NAME = nPARA_ID_SYSTEM_OFFSET_DALI_SENSORS * 4 + 10106;

        // 410'107
        public const uint nPARA_ID_REALSENSOR_COMMISSIONING_STATE = nPARA_ID_SYSTEM_OFFSET_DALI_SENSORS * 4 + 10107;
        #endregion
        #region ===== Scene Function

        #region ===== Scene Function Flag = 500'000

        // 500'000
        public const uint nPARA_ID_CONFIG_SCENE_FUNCTION_IS_ACTIVE = nPARA_ID_OFFSET * 5000 + 00;

        #endregion

        #region ===== Config count = 500'080

        // 500'080
        public const uint nPARA_ID_CONFIG_SCENES_COUNT = nPARA_ID_OFFSET * 5000 + 80;

        #endregion

        #region ===== Scene = 500'101 - 500'102

        // 500'101
        public const uint nPARA_ID_SCENE_NAME = nPARA_ID_OFFSET * 5000 + 101;

        // 500'102
        public const uint nPARA_ID_SCENE_KNX_SCENE_NUMBER = nPARA_ID_OFFSET * 5000 + 102;

        #endregion

        #endregion

        #endregion
    }
}
