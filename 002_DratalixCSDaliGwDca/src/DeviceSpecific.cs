namespace Dratalix.CS.DaliGwDca
{
    /// <summary>
    /// Limits of the gateway's DALI-2 sensor search, which size the search result parameters
    /// (see DbConst: 2048 bytes of instance types, 4096 of sub-infos, 192 of long addresses).
    /// </summary>
    public static class DeviceSpecific
    {
        public const uint DALI_11_MAX_NUMBER_OF_SENSORS = 64;
        public const uint DALI_11_TYPES_OF_SENSORS_MAX_NUMBER_OF_SENSOR_INSTANCES = 32;
        public const uint DALI_11_TYPES_OF_SENSORS_SUB_INFORMATION_OF_SENSOR_INSTANCES_BYTE_MAX_SIZE = 2;
        public const uint DALI_11_GROUP_SENSOR_SERIAL_BYTE_MAX_ARRAY_LEN = 3;
    }
}
