namespace Dratalix.CS.DaliGwDca
{
    /// <summary>
    /// Scene limits of the lighting bus (16) and of KNX (64); both are numbered from 1.
    /// </summary>
    public static class DaliSceneConst
    {
        public const uint nDALI_SCENES_MAX = 16;
        public const uint nKNX_SCENES_MAX = 64;

        #region nummber of scene

        public const byte bSCENE_NUMBER_INVALID = 0;
        public const byte bSCENE_NUMBER_MIN = 1;
        public const byte bSCENE_NUMBER_MAX = 16;

        #endregion nummber of scene

        #region nummber of scene

        /// <summary>
        /// KNX scene 0 means no scene is active, not a scene number.
        /// </summary>
        public const byte bKNX_SCENE_NUMBER_SCENE_INACTIVE = 0;
        public const byte bKNX_SCENE_NUMBER_MIN = 1;
        public const byte bKNX_SCENE_NUMBER_MAX = 64;

        #endregion nummber of scene

    }
}
