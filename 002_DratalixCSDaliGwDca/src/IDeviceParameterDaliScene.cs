namespace Dratalix.CS.DaliGwDca
{
    /// <summary>
    /// Parameters of one DALI scene, linked to a KNX scene number.
    /// </summary>
    public interface IDeviceParameterDaliScene : ICanFireDebugMsgEvent
    {
        uint Number { get; }
        string Name { get; set; }
        byte KnxSceneNumber { get; set; }

        long GetNameMaxSizeInByte();
        
        void ResetToDefault();

        void SetNameToDefault();
        void SetKnxSceneNumberToDefault();
    }
}
