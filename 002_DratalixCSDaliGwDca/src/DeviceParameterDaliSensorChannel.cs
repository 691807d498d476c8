using System;
using Dratalix.CS.DaliGwDca.Exceptions;

namespace Dratalix.CS.DaliGwDca
{
  /// <summary>
  /// This class represents one DALI sensor channel within the ETS.
  /// </summary>
  public class DeviceParameterDaliSensorChannel :
    DeviceParameterDaliSystemAndSensorBase,
    IDeviceParameterDaliSensorChannel
  {
    #region Properties

    /// <summary>
    /// Gets the type of the sensor.
    /// </summary>
    public EnumAppSensorType SensorType
    {
      // Read only, so the sensor type can only be changed through SetSensorTypeToDefault.
      get { return GetSensorType(); }
    }

    /// <summary>
    /// Gets/Sets the name of the channel.
    /// </summary>
    public String Name //Text
    {
      get { return GetName(); }
      set { SetName(value); }
    }

    /// <summary>
    /// Gets/Sets the type of instance 1.
    /// </summary>
    public EnumDaliSensorInstanceType Instance_1_Type //UInt32 Restriction
    {
      get { return GetInstance_1_Type(); }
      set { SetInstance_1_Type(value); }
    }

    /// <summary>
    /// Gets/Sets the assigned id of instance 1.
    /// </summary>
    public UInt16 Instance_1_AssignedDaliSensorInstance //UInt16
    {
      get { return GetInstance_1_AssignedDaliSensorInstance(); }
      set { SetInstance_1_AssignedDaliSensorInstance(value); }
    }

    /// <summary>
    /// Gets/Sets the type of instance 2.
    /// </summary>
    public EnumDaliSensorInstanceType Instance_2_Type //UInt32 Restriction
    {
      get { return GetInstance_2_Type(); }
      set { SetInstance_2_Type(value); }
    }

    /// <summary>
    /// Gets/Sets the assigned id of instance 2.
    /// </summary>
    public UInt16 Instance_2_AssignedDaliSensorInstance //UInt16
    {
      get { return GetInstance_2_AssignedDaliSensorInstance(); }
      set { SetInstance_2_AssignedDaliSensorInstance(value); }
    }
    #endregion


    #region Constructors

    /// <summary>
    /// Creates a new instance of this class.
    /// </summary>
    /// <param name="_parameterManager">IParameterManager object.</param>
    /// <param name="_nSystemNumber">Number of the system (1..64).</param>
    /// <param name="_nNumber">Number of the sensor channel (1..64).</param>
    public DeviceParameterDaliSensorChannel(
      IParameterManager _parameterManager,
      UInt32 _nSystemNumber,
      UInt32 _nNumber
    ) :
      //Calling constructor of base class:
      base(
        _parameterManager,
        _nSystemNumber,
        _nNumber,
        _nParaIdSystemOffset: 30000,
        _nParaIdOffset: 100)
    {
    }
    #endregion

    #region Methods for Getter/Setter

    #region SensorType
    /// <summary>
    /// The restriction value is read as a nullable byte; a missing value or one that the helper
    /// cannot map throws instead of returning stUnused.
    /// </summary>
    private EnumAppSensorType GetSensorType()  //UInt32 Restriction to string
    {
      EnumAppSensorType eResult = EnumAppSensorType.stUnused;
      String sText = String.Empty;

      UInt32 nParameterTypeId = GetParameterId(400100);
      // The text output of the helper is filled but not used here.
      EnumAppSensorType? oValue = DaliSensorHelper.ToEnumAppSensorType((Byte?)m_parameterManager.GetParameterValueRestriction(nParameterTypeId, null, 32), ref sText);
      if (oValue.HasValue)
      {
        eResult = oValue.Value;
      }
      else
        throw new EtsDatabaseParameterExcpetion(nParameterTypeId);

      return eResult;
    }
    #endregion
    #region Name

    private String GetName()  //Text
    {
      UInt32 nParameterTypeId = GetParameterId(400101);
      return Parameters.GetParameterValueText(nParameterTypeId);
    }
    /// <summary>
    /// A null name is ignored and the stored name stays as it was; only non-null text is cut to the
    /// UTF-8 byte limit and written.
    /// </summary>
    private void SetName(String _sName)  //Text
    {
      //Checking for null is important because when you click on this Output in the Device Tree View of the ETS (Topology View)
      //the ETS is nuking my string parameter.
      if (null == _sName)
        return; //!!! EXIT POINT !!!

      Int64 nMaxTextSizeInByte = GetNameMaxSizeInByte();

      if (_sName.GetUtf8ByteLengthFromString() > nMaxTextSizeInByte)
      {
        // Names longer than the parameter allows are shortened to fit instead of being rejected.
        _sName = _sName.ShortenTextToUtf8ByteLength((int)nMaxTextSizeInByte);
      }

      UInt32 nParameterTypeId = GetParameterId(400101);
      bool fResult = Parameters.SetParameterValueText(_sName, nParameterTypeId);
      if (!fResult)
        throw new EtsDatabaseParameterExcpetion(nParameterTypeId);
    }
    #endregion
    #region Instance_1
    /// <summary>
    /// The initial itUnused value is never returned, because a missing value throws.
    /// </summary>
    private EnumDaliSensorInstanceType GetInstance_1_Type()  //UInt32 Restriction to string
    {
      EnumDaliSensorInstanceType eResult = EnumDaliSensorInstanceType.itUnused;
      String sText = String.Empty;

      UInt32 nParameterTypeId = GetParameterId(400102);
      EnumDaliSensorInstanceType? oValue = DaliSensorHelper.ToEnumDaliSensorInstanceType((Byte?)m_parameterManager.GetParameterValueRestriction(nParameterTypeId, null, 32), ref sText);
      if (oValue.HasValue)
      {
        eResult = oValue.Value;
      }
      else
        throw new EtsDatabaseParameterExcpetion(nParameterTypeId);

      return eResult;
    }
    private void SetInstance_1_Type(EnumDaliSensorInstanceType _eDaliSensorInstanceType)  //UInt32 Restriction to string
    {
      UInt32 nParameterTypeId = GetParameterId(400102);
      // The enum is stored as its numeric value through the restriction parameter.
      bool fResult = Parameters.SetParameterValueRestriction(Convert.ToUInt32(_eDaliSensorInstanceType), nParameterTypeId, null, 32);
      if (!fResult)
        throw new EtsDatabaseParameterExcpetion(nParameterTypeId);
    }

    /// <summary>
    /// The word holds the DALI short address in the high byte and the instance number in the low
    /// byte, as read by the helper functions below.
    /// </summary>
    private UInt16 GetInstance_1_AssignedDaliSensorInstance()  //UInt16
    {
      UInt32 nParameterTypeId = GetParameterId(400103);
      UInt16? oValue = Parameters.GetParameterValueUInt16(nParameterTypeId);

      if (oValue == null)
        throw new EtsDatabaseParameterExcpetion(nParameterTypeId);

      return oValue.Value;
    }
    private void SetInstance_1_AssignedDaliSensorInstance(UInt16 _wValue)  //UInt16
    {
      UInt32 nParameterTypeId = GetParameterId(400103);
      bool fResult = Parameters.SetParameterValueUInt16(_wValue, nParameterTypeId);

      if (!fResult)
        throw new EtsDatabaseParameterExcpetion(nParameterTypeId);
    }
    #endregion
    #region Instance_2
    private EnumDaliSensorInstanceType GetInstance_2_Type()  //UInt32 Restriction to string
    {
      EnumDaliSensorInstanceType eResult = EnumDaliSensorInstanceType.itUnused;
      String sText = String.Empty;

      UInt32 nParameterTypeId = GetParameterId(400104);
      EnumDaliSensorInstanceType? oValue = DaliSensorHelper.ToEnumDaliSensorInstanceType((Byte?)m_parameterManager.GetParameterValueRestriction(nParameterTypeId, null, 32), ref sText);
      if (oValue.HasValue)
      {
        eResult = oValue.Value;
      }
      else
        throw new EtsDatabaseParameterExcpetion(nParameterTypeId);

      return eResult;
    }
    private void SetInstance_2_Type(EnumDaliSensorInstanceType _eDaliSensorInstanceType)  //UInt32 Restriction to string
    {
      UInt32 nParameterTypeId = GetParameterId(400104);
      bool fResult = Parameters.SetParameterValueRestriction(Convert.ToUInt32(_eDaliSensorInstanceType), nParameterTypeId, null, 32);
      if (!fResult)
        throw new EtsDatabaseParameterExcpetion(nParameterTypeId);
    }

    private UInt16 GetInstance_2_AssignedDaliSensorInstance()  //UInt16
    {
      UInt32 nParameterTypeId = GetParameterId(400105);
      UInt16? oValue = Parameters.GetParameterValueUInt16(nParameterTypeId);

      if (oValue == null)
        throw new EtsDatabaseParameterExcpetion(nParameterTypeId);

      return oValue.Value;
    }
    private void SetInstance_2_AssignedDaliSensorInstance(UInt16 _wValue)  //UInt16
    {
      UInt32 nParameterTypeId = GetParameterId(400105);
      bool fResult = Parameters.SetParameterValueUInt16(_wValue, nParameterTypeId);

      if (!fResult)
        throw new EtsDatabaseParameterExcpetion(nParameterTypeId);
    }
    #endregion
    #endregion


    #region Maximum size methods

    /// <summary>
    /// Gets the maximum name size in byte.
    /// </summary>
    /// <returns>Maximum size in Byte.</returns>
    public Int64 GetNameMaxSizeInByte()
    {
      UInt32 nParameterTypeId = GetParameterId(400101);
      return Parameters.GetParameterValueTextSizeInByte(nParameterTypeId);
    }
    #endregion

    #region Reset to default methods

    /// <summary>
    /// Resets all properties to the default.
    /// </summary>
    public void ResetToDefault()
    {
      SetSensorTypeToDefault();
      SetNameToDefault();
      SetInstance_1_TypeToDefault();
      SetInstance_1_AssignedDaliSensorInstanceToDefault();
      SetInstance_2_TypeToDefault();
      SetInstance_2_AssignedDaliSensorInstanceToDefault();
    }

    /// <summary>
    /// Sets the sensor type to the default.
    /// </summary>
    public void SetSensorTypeToDefault()
    {
      UInt32 nParameterTypeId = GetParameterId(400100);
      bool fResult = Parameters.SetParameterDefaultValue(nParameterTypeId);
      if (!fResult)
        throw new EtsDatabaseParameterExcpetion(nParameterTypeId);
    }

    /// <summary>
    /// Sets the name to the default.
    /// </summary>
    public void SetNameToDefault()
    {
      UInt32 nParameterTypeId = GetParameterId(400101);
      bool fResult = Parameters.SetParameterDefaultValue(nParameterTypeId);
      if (!fResult)
        throw new EtsDatabaseParameterExcpetion(nParameterTypeId);
    }

    /// <summary>
    /// Sets the instance 1 type to the default.
    /// </summary>
    public void SetInstance_1_TypeToDefault()
    {
      UInt32 nParameterTypeId = GetParameterId(400102);
      bool fResult = Parameters.SetParameterDefaultValue(nParameterTypeId);
      if (!fResult)
        throw new EtsDatabaseParameterExcpetion(nParameterTypeId);
    }

    /// <summary>
    /// Sets the instance 1 assigned short address  to the default.
    /// </summary>
    public void SetInstance_1_AssignedDaliSensorInstanceToDefault()
    {
      UInt32 nParameterTypeId = GetParameterId(400103);
      bool fResult = Parameters.SetParameterDefaultValue(nParameterTypeId);
      if (!fResult)
        throw new EtsDatabaseParameterExcpetion(nParameterTypeId);
    }

    /// <summary>
    /// Sets the instance 2 type to the default.
    /// </summary>
    public void SetInstance_2_TypeToDefault()
    {
      UInt32 nParameterTypeId = GetParameterId(400104);
      bool fResult = Parameters.SetParameterDefaultValue(nParameterTypeId);
      if (!fResult)
        throw new EtsDatabaseParameterExcpetion(nParameterTypeId);
    }

    /// <summary>
    /// Sets the instance 2 assigned short address  to the default.
    /// </summary>
    public void SetInstance_2_AssignedDaliSensorInstanceToDefault()
    {
      UInt32 nParameterTypeId = GetParameterId(400105);
      bool fResult = Parameters.SetParameterDefaultValue(nParameterTypeId);
      if (!fResult)
        throw new EtsDatabaseParameterExcpetion(nParameterTypeId);
    }

    #endregion


    #region Helper functions

    /// <summary>
    /// Gets the DALI short address from the given assigned DALI sensor instance.
    /// </summary>
    /// <param name="_wAssignedDaliSensorInstance">Assigned sensor instance (use fucntion CreateAssignedDaliSensorInstance to create a valid instance).</param>
    /// <returns>DALI short address.</returns>
    public static Byte GetShortAddressFromAssignedDaliSensor(UInt16 _wAssignedDaliSensorInstance)
    {
      return _wAssignedDaliSensorInstance.GetHiByteFromWord();
    }

    /// <summary>
    /// Gets the DALI instance number (sensor number of the device) from the given assigned daLI sensor instance.
    /// </summary>
    /// <param name="_wAssignedDaliSensorInstance">Assigned sensor instance (use fucntion CreateAssignedDaliSensorInstance to create a valid instance).</param>
    /// <returns>DALI sensor instance number.</returns>
    public static Byte GetInstanceNumberFromAssignedDaliSensorInstance(UInt16 _wAssignedDaliSensorInstance)
    {
      return _wAssignedDaliSensorInstance.GetLoByteFromWord();
    }
    #endregion
  }
}
