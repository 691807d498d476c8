using System;

namespace Dratalix.CS.DaliGwDca
{
  /// <summary>
  /// This class represents the settings object for the sensor part of the DALI system.
  /// </summary>
  public class DeviceParameterSettingsSensors :
    DeviceParameterDaliSystemBase,
    IDeviceParameterSettingsSensors
  {
    #region Properties

    /// <summary>
    /// Gets/Sets the flag partial commissioning.
    /// </summary>
    public bool FlagPartialCommissioning //UInt08
    {
      get { return GetFlagPartialCommissioning(); }
      set { SetFlagPartialCommissioning(value); }
    }

    /// <summary>
    /// Gets/Sets the flag use projected name.
    /// </summary>
    public bool FlagUseProjectedName //UInt08
    {
      get { return GetFlagUseProjectedName(); }
      set { SetFlagUseProjectedName(value); }
    }
    #endregion


    #region Constructors

    /// <summary>
    /// Creates a new instance of this class.
    /// </summary>
    /// <param name="_parameterManager">IParameterManager object.</param>
    /// <param name="_nSystemNumber">The system number to use.</param>
    public DeviceParameterSettingsSensors(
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
    #endregion


    #region Methods for Getter/Setter

    #region FlagPartialCommissioning
    /// <summary>
    /// The parameter numbers in this class get only the system offset, so each system has one copy
    /// of these flags.
    /// </summary>
    private bool GetFlagPartialCommissioning()  //UInt08
    {
      UInt32 nParameterTypeId = GetParameterId(90030);
      Byte? oValue = Parameters.GetParameterValueUInt08(nParameterTypeId);

      if (oValue == null)
        throw new Exceptions.EtsDatabaseParameterExcpetion(nParameterTypeId);

      // Any nonzero stored byte counts as set.
      return Convert.ToBoolean(oValue.Value);
    }
    private void SetFlagPartialCommissioning(bool _fFlag)  //UInt08
    {
      UInt32 nParameterTypeId = GetParameterId(90030);
      Byte bValue = (Byte)Convert.ToByte(_fFlag);
      bool fResult = Parameters.SetParameterValueUInt08(bValue, nParameterTypeId);

      if (!fResult)
        throw new Exceptions.EtsDatabaseParameterExcpetion(nParameterTypeId);
    }
    #endregion
    #region FlagUseProjectedName
    private bool GetFlagUseProjectedName()  //UInt08
    {
      UInt32 nParameterTypeId = GetParameterId(90031);
      Byte? oValue = Parameters.GetParameterValueUInt08(nParameterTypeId);

      if (oValue == null)
        throw new Exceptions.EtsDatabaseParameterExcpetion(nParameterTypeId);

      return Convert.ToBoolean(oValue.Value);
    }
    private void SetFlagUseProjectedName(bool _fFlag)  //UInt08
    {
      UInt32 nParameterTypeId = GetParameterId(90031);
      Byte bValue = (Byte)Convert.ToByte(_fFlag);
      bool fResult = Parameters.SetParameterValueUInt08(bValue, nParameterTypeId);

      if (!fResult)
        throw new Exceptions.EtsDatabaseParameterExcpetion(nParameterTypeId);
    }
    #endregion
    #endregion


    #region Reset to default methods

    /// <summary>
    /// Resets all properties to the default.
    /// </summary>
    public void ResetToDefault()
    {
      SetFlagPartialCommissioningToDefault();
      SetFlagUseProjectedNameToDefault();
    }

    /// <summary>
    /// Sets the flag partial commissioning to the default.
    /// </summary>
    public void SetFlagPartialCommissioningToDefault()
    {
      UInt32 nParameterTypeId = GetParameterId(90030);
      bool fResult = Parameters.SetParameterDefaultValue(nParameterTypeId);
      if (!fResult)
        throw new Exceptions.EtsDatabaseParameterExcpetion(nParameterTypeId);
    }

    /// <summary>
    /// Sets the flag use projected name to the default.
    /// </summary>
    public void SetFlagUseProjectedNameToDefault()
    {
      UInt32 nParameterTypeId = GetParameterId(90031);
      bool fResult = Parameters.SetParameterDefaultValue(nParameterTypeId);
      if (!fResult)
        throw new Exceptions.EtsDatabaseParameterExcpetion(nParameterTypeId);
    }
    #endregion
  }
}
