namespace Dratalix.CS.DaliGwDca
{
    /// <summary>
    /// One interface object of a device: its index, name, load state and version.
    /// </summary>
    public interface IInterfaceObject
    {
        byte ObjectIndex { get; set; }
        string ObjectName { get; set; }
        EnumbLoadState LoadState { get; set; }
        ushort Version { get; set; }
    }
}
