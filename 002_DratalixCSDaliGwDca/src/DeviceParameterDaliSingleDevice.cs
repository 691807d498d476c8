using System;
using Dratalix.CS.DaliGwDca.Exceptions;

namespace Dratalix.CS.DaliGwDca
{
  /// <summary>
  /// This class represents one DALI single device within the ETS.
  /// </summary>
  public class DeviceParameterDaliSingleDevice :
    DeviceParameterDaliSystemAndDeviceBase,
    IDeviceParameterDaliSingleDevice
  {
    #region Properties

    /// <summary>
    /// Gets/Sets the short address of the single device.
    /// </summary>
    public Byte ShortAddress //UInt08
    {
      get { return GetShortAddress(); }
      set { SetShortAddress(value); }
    }

    /// <summary>
    /// Gets the device type (set in the ETS parameters of the single device).
    /// </summary>
    public EnumDaliDeviceType DeviceType //Restriction
    {
      get { return GetDeviceType(); }
    }

    /// <summary>
    /// Gets the sub type, e.g. the colour type of a colour control gear (set in the ETS parameters
    /// of the single device).
    /// </summary>
    public Byte SubType //Restriction
    {
      get { return GetSubType(); }
    }

    /// <summary>
    /// Gets/Sets the name of the single device.
    /// </summary>
    public String Name //Text
    {
      get { return GetName(); }
      set { SetName(value); }
    }

    /// <summary>
    /// Gets/Sets whether a real device is assigned.
    /// </summary>
    public Boolean IsAssigned //UInt08
    {
      get { return GetIsAssigned(); }
      set { SetIsAssigned(value); }
    }

    /// <summary>
    /// Gets/Sets the commissioning state.
    /// </summary>
    public EnumDaliDeviceCommissioningState CommissioningState //UInt08
    {
      get { return GetCommissioningState(); }
      set { SetCommissioningState(value); }
    }

    #endregion


    #region Constructors

    /// <summary>
    /// Creates a new instance of this class.
    /// </summary>
    /// <param name="_parameterManager">IParameterManager object.</param>
    /// <param name="_nSystemNumber">Number of the system.</param>
    /// <param name="_nNumber">Number of the single device (1..64).</param>
    public DeviceParameterDaliSingleDevice(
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

    private Byte GetShortAddress()  //UInt08
    {
      UInt32 nParameterTypeId = GetParameterId(90101);
      Byte? oValue = Parameters.GetParameterValueUInt08(nParameterTypeId);

      if (oValue == null)
        throw new EtsDatabaseParameterExcpetion(nParameterTypeId);

      return oValue.Value;
    }
    private void SetShortAddress(Byte _bValue)  //UInt08
    {
      UInt32 nParameterTypeId = GetParameterId(90101);
      bool fResult = Parameters.SetParameterValueUInt08(_bValue, nParameterTypeId);

      if (!fResult)
        throw new EtsDatabaseParameterExcpetion(nParameterTypeId);
    }

    private EnumDaliDeviceType GetDeviceType()  //Restriction
    {
      String sText = String.Empty;

      UInt32 nParameterTypeId = GetParameterId(90102);
      EnumDaliDeviceType? oValue = DaliHelper.ToEnumDaliDeviceType((Byte?)m_parameterManager.GetParameterValueRestriction(nParameterTypeId), ref sText);
      if (!oValue.HasValue)
        throw new EtsDatabaseParameterExcpetion(nParameterTypeId);

      return oValue.Value;
    }

    private Byte GetSubType()  //Restriction
    {
      UInt32 nParameterTypeId = GetParameterId(90103);
      Byte? oValue = (Byte?)m_parameterManager.GetParameterValueRestriction(nParameterTypeId);

      if (oValue == null)
        throw new EtsDatabaseParameterExcpetion(nParameterTypeId);

      return oValue.Value;
    }

    private String GetName()  //Text
    {
      UInt32 nParameterTypeId = GetParameterId(90104);
      return Parameters.GetParameterValueText(nParameterTypeId);
    }
    /// <summary>
    /// A null name is ignored and leaves the stored name unchanged; overlong text is cut to the
    /// UTF-8 byte limit.
    /// </summary>
    private void SetName(String _sName)  //Text
    {
      //Checking for null is important because when clicking on this device in the Device Tree View of the ETS (Topology View)
      //the ETS is nuking my string parameter.
      if (null == _sName)
        return; //!!! EXIT POINT !!!

      Int64 nMaxTextSizeInByte = GetNameMaxSizeInByte();

      if (_sName.GetUtf8ByteLengthFromString() > nMaxTextSizeInByte)
      {
        _sName = _sName.ShortenTextToUtf8ByteLength((int)nMaxTextSizeInByte);
      }

      UInt32 nParameterTypeId = GetParameterId(90104);
      bool fResult = Parameters.SetParameterValueText(_sName, nParameterTypeId);
      if (!fResult)
        throw new EtsDatabaseParameterExcpetion(nParameterTypeId);
    }

    private Boolean GetIsAssigned()  //UInt08
    {
      UInt32 nParameterTypeId = GetParameterId(90105);
      Byte? oValue = Parameters.GetParameterValueUInt08(nParameterTypeId);

      if (oValue == null)
        throw new EtsDatabaseParameterExcpetion(nParameterTypeId);

      return Convert.ToBoolean(oValue.Value);
    }
    private void SetIsAssigned(Boolean _fValue)  //UInt08
    {
      UInt32 nParameterTypeId = GetParameterId(90105);
      bool fResult = Parameters.SetParameterValueUInt08(Convert.ToByte(_fValue), nParameterTypeId);

      if (!fResult)
        throw new EtsDatabaseParameterExcpetion(nParameterTypeId);
    }

    private EnumDaliDeviceCommissioningState GetCommissioningState()  //UInt08
    {
      UInt32 nParameterTypeId = GetParameterId(90106);
      Byte? oValue = Parameters.GetParameterValueUInt08(nParameterTypeId);

      if (oValue == null)
        throw new EtsDatabaseParameterExcpetion(nParameterTypeId);

      return DaliHelper.ToEnumDaliDeviceCommissioningState(oValue.Value);
    }
    private void SetCommissioningState(EnumDaliDeviceCommissioningState _eValue)  //UInt08
    {
      UInt32 nParameterTypeId = GetParameterId(90106);
      bool fResult = Parameters.SetParameterValueUInt08(Convert.ToByte(_eValue), nParameterTypeId);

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
      UInt32 nParameterTypeId = GetParameterId(90104);
      return Parameters.GetParameterValueTextSizeInByte(nParameterTypeId);
    }
    #endregion


    #region Reset to default methods

    /// <summary>
    /// Resets all properties to the default.
    /// </summary>
    public void ResetToDefault()
    {
      SetShortAddressToDefault();
      SetDeviceTypeToDefault();
      SetSubTypeToDefault();
      SetNameToDefault();
      SetAssignmentStateToDefault();
      SetCommissioningStateToDefault();
    }

    public void SetShortAddressToDefault()
    {
      SetToDefault(90101);
    }

    public void SetDeviceTypeToDefault()
    {
      SetToDefault(90102);
    }

    public void SetSubTypeToDefault()
    {
      SetToDefault(90103);
    }

    public void SetNameToDefault()
    {
      SetToDefault(90104);
    }

    public void SetAssignmentStateToDefault()
    {
      SetToDefault(90105);
    }

    public void SetCommissioningStateToDefault()
    {
      SetToDefault(90106);
    }

    private void SetToDefault(UInt32 _nParameterId)
    {
      UInt32 nParameterTypeId = GetParameterId(_nParameterId);
      bool fResult = Parameters.SetParameterDefaultValue(nParameterTypeId);
      if (!fResult)
        throw new EtsDatabaseParameterExcpetion(nParameterTypeId);
    }
    #endregion
  }
}
