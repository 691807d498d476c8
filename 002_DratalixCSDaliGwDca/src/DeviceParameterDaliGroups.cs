using System;
using System.Linq;
using System.Collections.Generic;
using Dratalix.CS.DaliGwDca.Exceptions;

namespace Dratalix.CS.DaliGwDca
{
  /// <summary>
  /// This class allows to work with the groups of a DALI system: the group count, the groups and
  /// the two 256-byte tables of the system (empty containers and group assignments, one 8-byte
  /// table per group 1..32 in group order).
  /// </summary>
  public class DeviceParameterDaliGroups :
    DeviceParameterDaliSystemBase,
    IDeviceParameterDaliGroups
  {
    /// <summary>
    /// Gets the number of groups.
    /// </summary>
    public Byte Count //UInt08
    {
      get { return GetCount(); }
    }

    /// <summary>
    /// Gets/Sets the empty containers of all groups. The list is decoded on every read; changes
    /// to it persist only when it is assigned back.
    /// </summary>
    public List<EmptyContainerTable> EmptyContainers //Array of UInt08
    {
      get { return GetEmptyContainers(); }
      set { SetEmptyContainers(value); }
    }

    /// <summary>
    /// Gets/Sets the group assignments of all groups. The list is decoded on every read; changes
    /// to it persist only when it is assigned back.
    /// </summary>
    public List<GroupAssignmentTable> GroupAssignments //Array of UInt08
    {
      get { return GetGroupAssignments(); }
      set { SetGroupAssignments(value); }
    }


    /// <summary>
    /// Creates a new instance of this class.
    /// </summary>
    /// <param name="_parameterManager">IParameterManager object.</param>
    /// <param name="_nSystemNumber">Number of the system.</param>
    public DeviceParameterDaliGroups(
      IParameterManager _parameterManager,
      UInt32 _nSystemNumber
      ) :
      //Calling constructor of base class:
      base(
      _parameterManager,
      _nSystemNumber,
      _nParaIdSystemOffset: 30000)
    {
    }

    /// <summary>
    /// Uses only the system offset, so the count parameter is shared by all groups of one system.
    /// </summary>
    private Byte GetCount()  //UInt08
    {
      UInt32 nParameterTypeId = GetParameterId(100080);
      Byte? oValue = Parameters.GetParameterValueUInt08(nParameterTypeId);

      if (oValue == null)
        throw new EtsDatabaseParameterExcpetion(nParameterTypeId);

      return oValue.Value;
    }

    private List<EmptyContainerTable> GetEmptyContainers()
    {
      UInt32 nParameterTypeId = GetParameterId(97010);
      Byte[] baValue = Parameters.GetParameterValueRaw(DbConst.nSIZEOF_GROUPASSIGNMENT_TABLES, nParameterTypeId);

      if (baValue == null)
        throw new EtsDatabaseParameterExcpetion(nParameterTypeId);

      return CreateListFromEmptyContainers(baValue);
    }

    private void SetEmptyContainers(List<EmptyContainerTable> _liEmptyContainers)
    {
      UInt32 nParameterTypeId = GetParameterId(97010);
      Byte[] baValueToSet = CreateByteArrayFromEmptyContainers(_liEmptyContainers);

      bool fResult = Parameters.SetParameterValueRaw(baValueToSet, nParameterTypeId);
      if (!fResult)
        throw new EtsDatabaseParameterExcpetion(nParameterTypeId);
    }

    private List<GroupAssignmentTable> GetGroupAssignments()
    {
      UInt32 nParameterTypeId = GetParameterId(97011);
      Byte[] baValue = Parameters.GetParameterValueRaw(DbConst.nSIZEOF_GROUPASSIGNMENT_TABLES, nParameterTypeId);

      if (baValue == null)
        throw new EtsDatabaseParameterExcpetion(nParameterTypeId);

      return CreateListFromGroupAssignments(baValue);
    }

    private void SetGroupAssignments(List<GroupAssignmentTable> _liGroupAssignments)
    {
      UInt32 nParameterTypeId = GetParameterId(97011);
      Byte[] baValueToSet = CreateByteArrayFromGroupAssignments(_liGroupAssignments);

      bool fResult = Parameters.SetParameterValueRaw(baValueToSet, nParameterTypeId);
      if (!fResult)
        throw new EtsDatabaseParameterExcpetion(nParameterTypeId);
    }

    /// <summary>
    /// Gets the parameters of the desired group.
    /// </summary>
    /// <param name="_nNumber">Number of the group (1..32).</param>
    /// <returns>Instance of 'IDeviceParameterDaliGroup' interface.</returns>
    public IDeviceParameterDaliGroup GetDaliGroup(
      UInt32 _nNumber
      )
    {
      return new DeviceParameterDaliGroup(m_parameterManager, this.SystemNumber, _nNumber);
    }

    #region Reset to default methods

    /// <summary>
    /// Resets the two tables of the system to the default. Name and type of the groups are left as
    /// they are.
    /// </summary>
    public void ResetToDefault()
    {
      SetEmptyContainerToDefault();
      SetGroupAssignmentsToDefault();
    }

    /// <summary>
    /// Sets the empty containers to the default.
    /// </summary>
    public void SetEmptyContainerToDefault()
    {
      UInt32 nParameterTypeId = GetParameterId(97010);
      bool fResult = Parameters.SetParameterDefaultValue(nParameterTypeId);
      if (!fResult)
        throw new EtsDatabaseParameterExcpetion(nParameterTypeId);
    }

    /// <summary>
    /// Sets the group assignments to the default.
    /// </summary>
    public void SetGroupAssignmentsToDefault()
    {
      UInt32 nParameterTypeId = GetParameterId(97011);
      bool fResult = Parameters.SetParameterDefaultValue(nParameterTypeId);
      if (!fResult)
        throw new EtsDatabaseParameterExcpetion(nParameterTypeId);
    }

    #endregion


    #region Helper functions

    /// <summary>
    /// Creates one table per 8 bytes, so the 256 bytes give the tables of groups 1..32 in order.
    /// </summary>
    /// <param name="_baGroupAssignments">Array with the tables to convert.</param>
    /// <exception cref="System.ArgumentNullException">Is thrown when one or more arguments are null.</exception>
    public static List<GroupAssignmentTable> CreateListFromGroupAssignments(Byte[] _baGroupAssignments)
    {
      if (_baGroupAssignments == null)
        throw new ArgumentNullException(
          string.Format("Argument is not valid. ['{0}' must not be 'null']", nameof(_baGroupAssignments)));

      List<GroupAssignmentTable> liResult = new List<GroupAssignmentTable>();
      foreach (Byte[] baTable in SplitIntoTables(_baGroupAssignments))
      {
        liResult.Add(new GroupAssignmentTable(baTable));
      }

      return liResult;
    }

    /// <summary>
    /// Creates the 256 bytes from the tables of groups 1..32; a shorter list leaves the remaining
    /// groups without assignments.
    /// </summary>
    /// <param name="_liGroupAssignments">Tables to convert (at most 32).</param>
    /// <exception cref="System.ArgumentNullException">Is thrown when one or more arguments are null.</exception>
    public static Byte[] CreateByteArrayFromGroupAssignments(List<GroupAssignmentTable> _liGroupAssignments)
    {
      if (_liGroupAssignments == null)
        throw new ArgumentNullException(
          string.Format("Argument is not valid. ['{0}' must not be 'null']", nameof(_liGroupAssignments)));

      List<Byte[]> liTables = new List<Byte[]>();
      foreach (GroupAssignmentTable oTable in _liGroupAssignments)
      {
        liTables.Add(oTable.ToByteArray());
      }

      return JoinTables(liTables);
    }

    /// <summary>
    /// Creates one table per 8 bytes, so the 256 bytes give the empty containers of groups 1..32 in
    /// order.
    /// </summary>
    /// <param name="_baEmptyContainers">Array with the tables to convert.</param>
    /// <exception cref="System.ArgumentNullException">Is thrown when one or more arguments are null.</exception>
    public static List<EmptyContainerTable> CreateListFromEmptyContainers(Byte[] _baEmptyContainers)
    {
      if (_baEmptyContainers == null)
        throw new ArgumentNullException(
          string.Format("Argument is not valid. ['{0}' must not be 'null']", nameof(_baEmptyContainers)));

      List<EmptyContainerTable> liResult = new List<EmptyContainerTable>();
      foreach (Byte[] baTable in SplitIntoTables(_baEmptyContainers))
      {
        liResult.Add(new EmptyContainerTable(baTable));
      }

      return liResult;
    }

    /// <summary>
    /// Creates the 256 bytes from the empty containers of groups 1..32; a shorter list leaves the
    /// remaining groups without empty containers.
    /// </summary>
    /// <param name="_liEmptyContainers">Tables to convert (at most 32).</param>
    /// <exception cref="System.ArgumentNullException">Is thrown when one or more arguments are null.</exception>
    public static Byte[] CreateByteArrayFromEmptyContainers(List<EmptyContainerTable> _liEmptyContainers)
    {
      if (_liEmptyContainers == null)
        throw new ArgumentNullException(
          string.Format("Argument is not valid. ['{0}' must not be 'null']", nameof(_liEmptyContainers)));

      return CreateByteArrayFromGroupAssignments(_liEmptyContainers.Cast<GroupAssignmentTable>().ToList());
    }

    /// <summary>
    /// Splits the 256 bytes into 32 blocks of 8; a trailing part shorter than 8 bytes is dropped.
    /// </summary>
    private static List<Byte[]> SplitIntoTables(Byte[] _baTables)
    {
      const int nTableSize = GroupAssignmentTable.nSIZE_IN_BYTES;

      List<Byte[]> liTables = new List<Byte[]>();
      for (int nOffset = 0; nOffset + nTableSize <= _baTables.Length && nOffset < DbConst.nSIZEOF_GROUPASSIGNMENT_TABLES; nOffset += nTableSize)
      {
        Byte[] baTable = new Byte[nTableSize];
        Array.Copy(_baTables, nOffset, baTable, 0, nTableSize);
        liTables.Add(baTable);
      }

      return liTables;
    }

    private static Byte[] JoinTables(List<Byte[]> _liTables)
    {
      const int nTableSize = GroupAssignmentTable.nSIZE_IN_BYTES;

      if (_liTables.Count * nTableSize > DbConst.nSIZEOF_GROUPASSIGNMENT_TABLES)
        throw new ArgumentOutOfRangeException(
          string.Format("Argument is out of range. [{0} = {1}]", "Count", _liTables.Count));

      Byte[] baResult = CSHelper.CreateAndInitByteArrayWithZero(DbConst.nSIZEOF_GROUPASSIGNMENT_TABLES);
      for (int nIndex = 0; nIndex < _liTables.Count; nIndex++)
      {
        Array.Copy(_liTables[nIndex], 0, baResult, nIndex * nTableSize, nTableSize);
      }

      return baResult;
    }
    #endregion
  }
}
