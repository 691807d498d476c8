namespace Dratalix.CS.DaliGwDca
{
    /// <summary>
    /// Scene parameters; IsActive tells whether scenes are in use.
    /// </summary>
    public interface IDeviceParameterDaliScenes : ICanFireDebugMsgEvent
    {
        byte Count { get; }
        bool IsActive { get; }

        IDeviceParameterDaliScene GetDaliScene(uint _nNumber);
        
        void ResetToDefault();
    }
}
