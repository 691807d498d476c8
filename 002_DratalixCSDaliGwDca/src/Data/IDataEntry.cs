namespace Dratalix.CS.DaliGwDca.Data
{
    /// <summary>
    /// A named block of binary data, as it is stored in the project's add-in data.
    /// </summary>
    public interface IDataEntry
    {
        string Name { get; }
        byte[] Data { get; }
    }
}
