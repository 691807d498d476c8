namespace Dratalix.CS.DaliGwDca
{
  /// <summary>
  /// The empty containers of one DALI group, i.e. the short addresses kept in the group that have
  /// no real device assigned: 64 bits in 8 bytes, one bit per ETS short address 1..64, laid out as
  /// in GroupAssignmentTable (address n is bit (n - 1) % 8 of byte (n - 1) / 8). A list of the 32
  /// group tables in group order makes the 256-byte empty container parameter.
  /// </summary>
  public class EmptyContainerTable : GroupAssignmentTable
  {
    public EmptyContainerTable()
    {
    }

    /// <summary>
    /// Takes a copy of the 8 table bytes.
    /// </summary>
    public EmptyContainerTable(byte[] _baTable)
      : base(_baTable)
    {
    }
  }
}
