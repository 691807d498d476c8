using System;
using System.Collections.Generic;

namespace Dratalix.CS.DaliGwDca
{
  /// <summary>
  /// The empty containers of one DALI group, i.e. the short addresses kept in the group that have
  /// no real device assigned: 64 bits in 8 bytes, one bit per ETS short address 1..64, laid out as
  /// in GroupAssignmentTable (address n is bit (n - 1) % 8 of byte (n - 1) / 8). A list of the 32
  /// group tables in group order makes the 256-byte empty container parameter.
  /// </summary>
  public class EmptyContainerTable
  {
    public const int nSIZE_IN_BYTES = 8;

    private readonly byte[] m_baTable;

    /// <summary>
    /// True when the group has no empty container.
    /// </summary>
    public bool IsEmpty
    {
      get
      {
        return (GetShortAddresses().Count == 0);
      }
    }

    public EmptyContainerTable()
    {
      m_baTable = new byte[nSIZE_IN_BYTES];
    }

    /// <summary>
    /// Takes a copy of the 8 table bytes.
    /// </summary>
    public EmptyContainerTable(byte[] _baTable)
    {
      if (_baTable == null) throw new ArgumentNullException(string.Format("Argument is not valid. ['{0}' must not be 'null']", nameof(_baTable)));

      if (_baTable.Length != nSIZE_IN_BYTES) throw new ArgumentOutOfRangeException(string.Format("Argument is out of range. [{0} = {1}]", nameof(_baTable.Length), _baTable.Length));

      m_baTable = (byte[])_baTable.Clone();
    }

    public bool Contains(byte _bShortAddress)
    {
      CheckShortAddress(_bShortAddress);

      return ((m_baTable[(_bShortAddress - 1) / 8] & GetBitMask(_bShortAddress)) != 0);
    }

    public void Add(byte _bShortAddress)
    {
      CheckShortAddress(_bShortAddress);

      m_baTable[(_bShortAddress - 1) / 8] |= GetBitMask(_bShortAddress);
    }

    public void Remove(byte _bShortAddress)
    {
      CheckShortAddress(_bShortAddress);

      m_baTable[(_bShortAddress - 1) / 8] &= (byte)~GetBitMask(_bShortAddress);
    }

    /// <summary>
    /// The short addresses of the empty containers in ascending order.
    /// </summary>
    public List<byte> GetShortAddresses()
    {
      List<byte> liShortAddresses = new List<byte>();

      for (byte bShortAddress = DaliConst.bETS_SHORT_ADDRESS_MIN; bShortAddress <= DaliConst.bETS_SHORT_ADDRESS_MAX; bShortAddress++)
      {
        if (Contains(bShortAddress))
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
