namespace Dratalix.CS.DaliGwDca
{
    /// <summary>
    /// Interface object indexes of the gateway; the DALI systems have theirs in
    /// EnumIntObjectDaliSystem.
    /// </summary>
    public enum CSObjectIndex : byte
    {
        DeviceObject = 0
    }
}
