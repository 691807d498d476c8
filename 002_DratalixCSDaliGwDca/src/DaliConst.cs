namespace Dratalix.CS.DaliGwDca
{
    /// <summary>
    /// Limits and special values of the lighting bus and its addressing as used by the gateway.
    /// </summary>
    public static class DaliConst
    {
        #region Numbers of possible objects

        public const uint nDALI_SYSTEMS_MAX = 2;
        public const uint nDALI_EVGS_MAX = 64;
        public const uint nDALI_GROUPS_MAX = 32;
        public const uint nDALI_SINGLE_DEVICES_MAX = 64;

        #endregion Numbers of possible objects

        /// <summary>
        /// Offset in instance numbers for groups that allow only the reduced count of devices.
        /// </summary>
        public const uint nINSTANCE_NUMBER_OFFSET_OF_DALI_GROUPS_WITH_REDUCED_DALI_DEVICES = 17;

        #region number of possible control gears per group

        /// <summary>
        /// A full group may hold every control gear of the bus, 64.
        /// </summary>
        public const uint nDALI_DEVICES_PER_DALI_GROUP_MAX = nDALI_EVGS_MAX;
        public const uint nDALI_DEVICES_PER_DALI_GROUP_MAX_REDUCED = 5;

        #endregion number of possible control gears per group

        #region instance number

        /// <summary>
        /// Instance numbers run from 1 to 64; all bits set marks an invalid number.
        /// </summary>
        public const uint nINSTANCE_NUMBER_INVALID = 0xFFFFFFFF;
        public const uint nINSTANCE_NUMBER_MIN = 1;
        public const uint nINSTANCE_NUMBER_MAX = nDALI_EVGS_MAX;

        #endregion instance number

        #region long address

        /// <summary>
        /// Long addresses use 24 bits, so the all-ones 24-bit value marks invalid.
        /// </summary>
        public const uint nLONG_ADDRESS_INVALID = 0x00FFFFFF;

        #endregion long address

        #region short address

        /// <summary>
        /// The ETS dali short address invalid.
        /// </summary>
        public const byte bETS_SHORT_ADDRESS_INVALID = 0;

        /// <summary>
        /// The ETS dali short address minimum
        /// </summary>
        public const byte bETS_SHORT_ADDRESS_MIN = 1;

        /// <summary>
        /// The ETS dali short address maximum
        /// </summary>
        public const byte bETS_SHORT_ADDRESS_MAX = (byte)nDALI_SINGLE_DEVICES_MAX;

        #endregion short address

        #region EVG number

        public const byte bEVG_NO_INVALID = 0;
        public const byte bEVG_NO_MIN = 1;
        public const byte bEVG_NO_MAX = 64;

        /// <summary>
        /// 0xFF addresses all control gears at once, outside the 1 to 64 range.
        /// </summary>
        public const byte bALL_EVGS = 0xFF;

        #endregion EVG number

        #region group number

        public const byte bGROUP_NO_MIN = 1;
        public const byte bGROUP_NO_MAX = 32;

        #endregion group number

        #region single device

        public const byte bSINGLE_DEVICE_NO_MIN = 1;
        public const byte bSINGLE_DEVICE_NO_MAX = 64;

        #endregion single device

        #region mask

        public const byte bMASK = 0xFF;

        #endregion mask

        #region arc_power_level

        public const byte bARC_POWER_LEVEL_MIN = 0;
        /// <summary>
        /// Levels run from 0 to 0xFE; 0xFF is kept apart as a mask value.
        /// </summary>
        public const byte bARC_POWER_LEVEL_MAX = 0xFE;
        public const byte bARC_POWER_LEVEL_MASK = 0xFF;

        #endregion arc_power_level

        #region Colour temperature

        public const ushort wCOLOUR_TEMP_K_MIN = 0;
        public const ushort wCOLOUR_TEMP_K_MAX = 10000;

        #endregion Colour temperature

        #region

        #region Project Device ID

        /// <summary>
        /// The value for a not initialized source device ID in an object request service context.
        /// </summary>
        public const ulong lPROJECT_DEVICE_ID_DEFAULT = 0;

        /// <summary>
        /// The project device identifier unknown
        /// </summary>
        public const ulong lPROJECT_DEVICE_ID_UNKNOWN = 0xFFFFFFFF_FFFFFFFF;

        #endregion Project Device ID

        #endregion
    }
}
