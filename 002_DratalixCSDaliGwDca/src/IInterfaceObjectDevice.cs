namespace Dratalix.CS.DaliGwDca
{
    /// <summary>
    /// The device object (index 0) with the identity properties read from the device.
    /// </summary>
    public interface IInterfaceObjectDevice : IInterfaceObject
    {
        ushort ManufacturerId { get; }
        byte[] HardwareType { get; }
        byte[] SerialNumber { get; }
        byte[] SwVersion { get; }
        /// <summary>
        /// Bytes 6 to 9 of SwVersion.
        /// </summary>
        byte[] BuildId { get; }
        ushort SchemaVersion { get; }
        string UserStackVersion { get; }
        string UserApplicationVersion { get; }
    }
}
