namespace Dratalix.CS.DaliGwDca
{
    /// <summary>
    /// One DALI channel as set in the device parameters.
    /// </summary>
    public interface IDeviceParameterDaliChannel : ICanFireDebugMsgEvent
    {
        EnumDaliChannelType ChannelType { get; }
        byte Number { get; }
    }
}
