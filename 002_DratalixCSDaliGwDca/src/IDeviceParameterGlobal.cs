namespace Dratalix.CS.DaliGwDca
{
    /// <summary>
    /// Parameters of the whole device, shared by both DALI systems.
    /// </summary>
    public interface IDeviceParameterGlobal : ICanFireDebugMsgEvent
    {
        EnumDaliSystemConfiguration DaliSystemConfiguration { get; }
        bool ErrorStateGlobal { get; }
        bool ErrorStateDaliSystem1 { get; }
        bool ErrorStateDaliSystem2 { get; }
        byte ProductVersion { get; }
    }
}
