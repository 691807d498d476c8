using System;
using System.Collections.Generic;

namespace Dratalix.CS.DaliGwDca
{
  /// <summary>
  /// Which control gears belong to one DALI group: 64 bits in 8 bytes, one bit per ETS short address
  /// 1..64. Short address n is bit (n - 1) % 8 of byte (n - 1) / 8, so address 1 is bit 0 of byte 0
  /// and address 64 is bit 7 of byte 7. A list of the 32 group tables in group order makes the
  /// 256-byte group assignment parameter and the gateway's group assignment property.
  /// </summary>
  public class GroupAssignmentTable
  {
    public const int nSIZE_IN_BYTES = 8;

    private readonly byte[] m_baTable;

    /// <summary>
    /// True when no control gear is assigned.
    /// </summary>
    public bool IsEmpty
    {
      get
      {
        return (GetShortAddresses().Count == 0);
      }
    }

    public GroupAssignmentTable()
    {
      m_baTable = new byte[nSIZE_IN_BYTES];
    }

    /// <summary>
    /// Takes a copy of the 8 table bytes.
    /// </summary>
    public GroupAssignmentTable(byte[] _baTable)
    {
      if (_baTable == null) throw new ArgumentNullException(string.Format("Argument is not valid. ['{0}' must not be 'null']", nameof(_baTable)));

      if (_baTable.Length != nSIZE_IN_BYTES) throw new ArgumentOutOfRangeException(string.Format("Argument is out of range. [{0} = {1}]", nameof(_baTable.Length), _baTable.Length));

      m_baTable = (byte[])_baTable.Clone();
    }

    public bool IsAssigned(byte _bShortAddress)
    {
      CheckShortAddress(_bShortAddress);

      return ((m_baTable[(_bShortAddress - 1) / 8] & GetBitMask(_bShortAddress)) != 0);
    }

    public void Assign(byte _bShortAddress)
    {
      CheckShortAddress(_bShortAddress);

      m_baTable[(_bShortAddress - 1) / 8] |= GetBitMask(_bShortAddress);
    }

    public void DeAssign(byte _bShortAddress)
    {
      CheckShortAddress(_bShortAddress);

      m_baTable[(_bShortAddress - 1) / 8] &= (byte)~GetBitMask(_bShortAddress);
    }

    /// <summary>
    /// The assigned short addresses in ascending order.
    /// </summary>
    public List<byte> GetShortAddresses()
    {
      List<byte> liShortAddresses = new List<byte>();

      for (byte bShortAddress = DaliConst.bETS_SHORT_ADDRESS_MIN; bShortAddress <= DaliConst.bETS_SHORT_ADDRESS_MAX; bShortAddress++)
      {
        if (IsAssigned(bShortAddress))
        {
          liShortAddresses.Add(bShortAddress);
        }
      }
      return liShortAddresses;
    }

    /// <summary>
    /// A copy of the 8 table bytes.
    /// </summary>
    public byte[] ToByteArray()
    {
      return (byte[])m_baTable.Clone();
    }

    private static byte GetBitMask(byte _bShortAddress)
    {
      return (byte)(1 << ((_bShortAddress - 1) % 8));
    }

    private static void CheckShortAddress(byte _bShortAddress)
    {
      if (_bShortAddress < DaliConst.bETS_SHORT_ADDRESS_MIN || _bShortAddress > DaliConst.bETS_SHORT_ADDRESS_MAX) throw new ArgumentOutOfRangeException(string.Format("Argument is out of range. [{0} = {1}]", nameof(_bShortAddress), _bShortAddress));
    }
  }
}
