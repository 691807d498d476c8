using System;
using Dratalix.CS.DaliGwDca.Exceptions;

namespace Dratalix.CS.DaliGwDca
{
  /// <summary>
  /// This class represents one DALI group within the ETS.
  /// </summary>
  public class DeviceParameterDaliGroup :
    DeviceParameterDaliSystemAndGroupBase,
    IDeviceParameterDaliGroup
  {
    #region Properties

    /// <summary>
    /// Gets the type of the group.
    /// </summary>
    public EnumDaliGroupType DaliGroupType //Restriction
    {
      // Read only: the group type is set in the ETS parameters of the group.
      get { return GetDaliGroupType(); }
    }

    /// <summary>
    /// Gets/Sets the name of the group.
    /// </summary>
    public String Name //Text
    {
      get { return GetName(); }
      set { SetName(value); }
    }

    #endregion


    #region Constructors

    /// <summary>
    /// Creates a new instance of this class.
    /// </summary>
    /// <param name="_parameterManager">IParameterManager object.</param>
    /// <param name="_nSystemNumber">Number of the system.</param>
    /// <param name="_nNumber">Number of the group (1..32).</param>
    public DeviceParameterDaliGroup(
      IParameterManager _parameterManager,
      UInt32 _nSystemNumber,
      UInt32 _nNumber
    ) :
      //Calling constructor of base class:
      base(
        _parameterManager,
        _nSystemNumber,
        _nNumber,
        _nParaIdOffset: 100)
    {
    }
    #endregion

    #region Methods for Getter/Setter

    /// <summary>
    /// A missing value or one that the helper cannot map throws.
    /// </summary>
    private EnumDaliGroupType GetDaliGroupType()  //Restriction
    {
      String sText = String.Empty;

      UInt32 nParameterTypeId = GetParameterId(100101);
      EnumDaliGroupType? oValue = DaliHelper.ToEnumDaliGroupType((Byte?)m_parameterManager.GetParameterValueRestriction(nParameterTypeId), ref sText);
      if (!oValue.HasValue)
        throw new EtsDatabaseParameterExcpetion(nParameterTypeId);

      return oValue.Value;
    }

    private String GetName()  //Text
    {
      UInt32 nParameterTypeId = GetParameterId(100102);
      return Parameters.GetParameterValueText(nParameterTypeId);
    }

    /// <summary>
    /// A null name is ignored and the stored name stays as it was; only non-null text is cut to the
    /// UTF-8 byte limit and written.
    /// </summary>
    private void SetName(String _sName)  //Text
    {
      //Checking for null is important because when you click on this group in the Device Tree View of the ETS (Topology View)
      //the ETS is nuking my string parameter.
      if (null == _sName)
        return; //!!! EXIT POINT !!!

      Int64 nMaxTextSizeInByte = GetNameMaxSizeInByte();

      if (_sName.GetUtf8ByteLengthFromString() > nMaxTextSizeInByte)
      {
        _sName = _sName.ShortenTextToUtf8ByteLength((int)nMaxTextSizeInByte);
      }

      UInt32 nParameterTypeId = GetParameterId(100102);
      bool fResult = Parameters.SetParameterValueText(_sName, nParameterTypeId);
      if (!fResult)
        throw new EtsDatabaseParameterExcpetion(nParameterTypeId);
    }
    #endregion


    #region Maximum size methods

    /// <summary>
    /// Gets the maximum name size in byte.
    /// </summary>
    /// <returns>Maximum size in Byte.</returns>
    public Int64 GetNameMaxSizeInByte()
    {
      UInt32 nParameterTypeId = GetParameterId(100102);
      return Parameters.GetParameterValueTextSizeInByte(nParameterTypeId);
    }
    #endregion

    #region Reset to default methods

    /// <summary>
    /// Resets all properties to the default.
    /// </summary>
    public void ResetToDefault()
    {
      SetNameToDefault();
      SetDaliGroupTypeToDefault();
    }

    /// <summary>
    /// Sets the name to the default.
    /// </summary>
    public void SetNameToDefault()
    {
      UInt32 nParameterTypeId = GetParameterId(100102);
      bool fResult = Parameters.SetParameterDefaultValue(nParameterTypeId);
      if (!fResult)
        throw new EtsDatabaseParameterExcpetion(nParameterTypeId);
    }

    /// <summary>
    /// Sets the group type to the default.
    /// </summary>
    public void SetDaliGroupTypeToDefault()
    {
      UInt32 nParameterTypeId = GetParameterId(100101);
      bool fResult = Parameters.SetParameterDefaultValue(nParameterTypeId);
      if (!fResult)
        throw new EtsDatabaseParameterExcpetion(nParameterTypeId);
    }

    #endregion
  }
}
