namespace Dratalix.CS.DaliGwDca
{
    /// <summary>
    /// Limits for sensors, their instances, channels and instance containers.
    /// </summary>
    public static class DaliSensorConst
    {
        public const uint nDALI_SENSORS_MAX = 64;
        public const uint nDALI_SENSOR_INSTANCES_MAX = 32;
        public const uint nDALI_SENSOR_CHANNELS_MAX = 32;
        public const uint nDALI_SENSOR_INSTANCE_CONTAINERS_MAX = 2;


        #region instance number

        /// <summary>
        /// All bits set marks an invalid instance number; every valid range starts at 1.
        /// </summary>
        public const uint nINSTANCE_NUMBER_INVALID = 0xFFFFFFFF;

        public const uint nINSTANCE_NUMBER_SENSORS_MIN = 1;
        public const uint nINSTANCE_NUMBER_SENSOR_CHANNELS_MIN = 1;
        public const uint nINSTANCE_NUMBER_SENSOR_INSTANCES_MIN = 1;
        public const uint nINSTANCE_NUMBER_SENSOR_INSTANCE_CONTAINERS_MIN = 1;



        /// <summary>
        /// Each maximum instance number equals the matching count, so numbers run from 1 to that
        /// count.
        /// </summary>
        public const uint nINSTANCE_NUMBER_SENSORS_MAX = nDALI_SENSORS_MAX;
        public const uint nINSTANCE_NUMBER_SENSOR_CHANNELS_MAX = nDALI_SENSOR_CHANNELS_MAX;
        public const uint nINSTANCE_NUMBER_SENSOR_INSTANCES_MAX = nDALI_SENSOR_INSTANCES_MAX;
        public const uint nINSTANCE_NUMBER_SENSOR_INSTANCE_CONTAINERS_MAX = nDALI_SENSOR_INSTANCE_CONTAINERS_MAX;

        #endregion instance number
    }
}
