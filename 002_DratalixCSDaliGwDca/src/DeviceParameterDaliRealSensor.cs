using System;
using System.Collections.Generic;
using Dratalix.CS.DaliGwDca.Exceptions;

namespace Dratalix.CS.DaliGwDca
{
  /// <summary>
  /// This class represents one DALI real sensor within the ETS.
  /// </summary>
  public class DeviceParameterDaliRealSensor :
    DeviceParameterDaliSystemAndSensorBase,
    IDeviceParameterDaliRealSensor
  {
    #region Properties

    /// <summary>
    /// Gets/Sets the short address of the real sensor.
    /// </summary>
    public Byte ShortAddress //UInt08
    {
      get { return GetShortAddress(); }
      set { SetShortAddress(value); }
    }

    /// <summary>
    /// Gets/Sets the long address of the real sensor.
    /// </summary>
    public UInt32 LongAddress //UInt32
    {
      get { return GetLongAddress(); }
      set { SetLongAddress(value); }
    }

    /// <summary>
    /// Gets/Sets the sensor instance types of the real sensor.
    /// </summary>
    public List<EnumDaliSensorInstanceType> SensorInstanceTypes //Array of UInt08
    {
      get { return GetSensorInstanceTypes(); }
      set { SetSensorInstanceTypes(value); }
    }

    /// <summary>
    /// Gets/Sets the sensor instance sub information of the real sensor.
    /// </summary>
    public List<SubInformationOfDaliSensorInstanceType> SensorInstanceSubInfos //Array of UInt16
    {
      get { return GetSensorInstanceSubInfos(); }
      set { SetSensorInstanceSubInfos(value); }
    }

    /// <summary>
    /// Gets/Sets the name of the real sensor.
    /// </summary>
    public String Name //Text
    {
      get { return GetName(); }
      set { SetName(value); }
    }

    /// <summary>
    /// Gets/Sets the assigned name of the real sensor.
    /// </summary>
    public String AssignedName //Text
    {
      get { return GetAssignedName(); }
      set { SetAssignedName(value); }
    }

    #endregion


    #region Constructors

    /// <summary>
    /// Creates a new instance of this class.
    /// </summary>
    /// <param name="_parameterManager">IParameterManager object.</param>
    /// <param name="_nSystemNumber">Number of the system (1..64).</param>
    /// <param name="_nNumber">Number of the real sensor (1..64).</param>
    public DeviceParameterDaliRealSensor(
      IParameterManager _parameterManager,
      UInt32 _nSystemNumber,
      UInt32 _nNumber
      ) : 
      //Calling constructor of base class:
      base(
      _parameterManager,
      _nSystemNumber,
      _nNumber,
      _nParaIdSystemOffset: 100000,
      _nParaIdOffset: 100)
    {
    }
    #endregion


    #region Methods for Getter/Setter

    #region ShortAddress
    /// <summary>
    /// Reading a parameter that the ETS database cannot return throws EtsDatabaseParameterExcpetion
    /// instead of handing back a default, so callers never see a made-up address.
    /// </summary>
    private Byte GetShortAddress()  //UInt08
    {
      // The parameter number is the base number plus the offset for this system and this sensor,
      // so the same base number addresses a different stored value for every sensor.
      UInt32 nParameterTypeId = GetParameterId(410100);
      Byte? oValue = Parameters.GetParameterValueUInt08(nParameterTypeId);

      if (oValue == null)
        throw new EtsDatabaseParameterExcpetion(nParameterTypeId);

      return oValue.Value;
    }
    private void SetShortAddress(Byte _bValue)  //UInt08
    {
      UInt32 nParameterTypeId = GetParameterId(410100);
      // A false result from the parameter manager means the value was not stored, and this is
      // turned into an exception carrying the resolved parameter number.
      bool fResult = Parameters.SetParameterValueUInt08(_bValue, nParameterTypeId);

      if (!fResult)
        throw new EtsDatabaseParameterExcpetion(nParameterTypeId);
    }
    #endregion
    #region LongAddress
    private UInt32 GetLongAddress()  //UInt32
    {
      UInt32 nParameterTypeId = GetParameterId(410102);
      UInt32? oValue = Parameters.GetParameterValueUInt32(nParameterTypeId);

      if (oValue == null)
        throw new EtsDatabaseParameterExcpetion(nParameterTypeId);

      return oValue.Value;
    }
    private void SetLongAddress(UInt32 _nValue)  //UInt32
    {
      UInt32 nParameterTypeId = GetParameterId(410102);
      bool fResult = Parameters.SetParameterValueUInt32(_nValue, nParameterTypeId);

      if (!fResult)
        throw new EtsDatabaseParameterExcpetion(nParameterTypeId);
    }
    #endregion
    #region SensorInstanceTypes
    /// <summary>
    /// Returns one entry per stored byte, so the list always has 32 entries when the read succeeds,
    /// including unused slots.
    /// </summary>
    private List<EnumDaliSensorInstanceType> GetSensorInstanceTypes()  //Array of UInt08
    {
      List<EnumDaliSensorInstanceType> liDaliSensorInstanceTypes = 
        new List<EnumDaliSensorInstanceType>();

      UInt32 nParameterTypeId = GetParameterId(410103);

      // The instance type block is read as exactly 32 raw bytes, one byte per sensor instance.
      Byte[] baValue = Parameters.GetParameterValueRaw(32, nParameterTypeId);
      if (null != baValue)
      {
        liDaliSensorInstanceTypes = CreateListOfRealSensorInstanceTypesFromByteArray(baValue);
      }
      else
        throw new EtsDatabaseParameterExcpetion(nParameterTypeId);

      return liDaliSensorInstanceTypes;
    }

    private void SetSensorInstanceTypes(List<EnumDaliSensorInstanceType> _liDaliSensorInstanceTypes)
    {
      UInt32 nParameterTypeId = GetParameterId(410103);

      // The list is padded to 32 bytes before writing, so writing a short list still overwrites
      // every slot of the stored block.
      Byte[] baValueToSet = CreateByteArrayFromRealSensorInstanceTypes(_liDaliSensorInstanceTypes);

      bool fResult = Parameters.SetParameterValueRaw(baValueToSet, nParameterTypeId);

      if (!fResult)
        throw new EtsDatabaseParameterExcpetion(nParameterTypeId);
    }
    #endregion
    #region SensorInstanceDetails
    /// <summary>
    /// Returns one entry per two stored bytes, so a successful read of the 64 byte block gives 32
    /// entries.
    /// </summary>
    private List<SubInformationOfDaliSensorInstanceType> GetSensorInstanceSubInfos()  //Array of UInt16
    {
      List<SubInformationOfDaliSensorInstanceType> liSensorInstanceSubInfos = 
        new List<SubInformationOfDaliSensorInstanceType>();

      UInt32 nParameterTypeId = GetParameterId(410104);

      // The sub information block is read as 64 raw bytes, two bytes per sensor instance.
      Byte[] baValue = Parameters.GetParameterValueRaw(64, nParameterTypeId);
      if (null != baValue)
      {
        liSensorInstanceSubInfos = CreateListOfRealSensorInstanceSubInfosFromByteArray(baValue);
      }
      else
        throw new EtsDatabaseParameterExcpetion(nParameterTypeId);

      return liSensorInstanceSubInfos;
    }

    private void SetSensorInstanceSubInfos(List<SubInformationOfDaliSensorInstanceType> _liSensorInstanceSubInfos)
    {
      UInt32 nParameterTypeId = GetParameterId(410104);

      // The list is padded with zero bytes to 64 bytes before writing, so trailing slots are
      // cleared on every write.
      Byte[] baValueToSet = CreateByteArrayFromRealSensorInstanceSubInfos(_liSensorInstanceSubInfos);

      bool fResult = Parameters.SetParameterValueRaw(baValueToSet, nParameterTypeId);

      if (!fResult)
        throw new EtsDatabaseParameterExcpetion(nParameterTypeId);
    }
    #endregion

    /// <summary>
    /// The text is returned as the parameter manager delivers it, with no null check and no
    /// exception.
    /// </summary>
    private String GetName()  //Text
    {
      UInt32 nParameterTypeId = GetParameterId(410105);
      return Parameters.GetParameterValueText(nParameterTypeId);
    }
    /// <summary>
    /// A null name is ignored and leaves the stored name unchanged, while an empty string is
    /// written.
    /// </summary>
    private void SetName(String _sName)  //Text
    {
      //Checking for null is important because when clicking on this device in the Device Tree View of the ETS (Topology View)
      //the ETS is nuking my string parameter.
      if (null == _sName)
        return; //!!! EXIT POINT !!!

      // The limit is in UTF-8 bytes, not characters, so a name with multi-byte characters is cut
      // earlier than its character count suggests.
      Int64 nMaxTextSizeInByte = GetNameMaxSizeInByte();

      if (_sName.GetUtf8ByteLengthFromString() > nMaxTextSizeInByte)
      {
        // Names longer than the parameter allows are shortened to fit instead of being rejected,
        // so the stored name can differ from the one passed in.
        _sName = _sName.ShortenTextToUtf8ByteLength((int)nMaxTextSizeInByte);
      }

      UInt32 nParameterTypeId = GetParameterId(410105);
      bool fResult = Parameters.SetParameterValueText(_sName, nParameterTypeId);
      if (!fResult)
        throw new EtsDatabaseParameterExcpetion(nParameterTypeId);
    }

    private String GetAssignedName()  //Text
    {
      UInt32 nParameterTypeId = GetParameterId(410106);
      return Parameters.GetParameterValueText(nParameterTypeId);
    }
    /// <summary>
    /// Follows the same rules as SetName: null is ignored and overlong text is cut to the UTF-8
    /// byte limit of its own parameter.
    /// </summary>
    private void SetAssignedName(String _sName)  //Text
    {
      //Checking for null is important because when clicking on this device in the Device Tree View of the ETS (Topology View)
      //the ETS is nuking my string parameter.
      if (null == _sName)
        return; //!!! EXIT POINT !!!

      Int64 nMaxTextSizeInByte = GetAssignedNameMaxSizeInByte();

      if (_sName.GetUtf8ByteLengthFromString() > nMaxTextSizeInByte)
      {
        _sName = _sName.ShortenTextToUtf8ByteLength((int)nMaxTextSizeInByte);
      }

      UInt32 nParameterTypeId = GetParameterId(410106);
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
      UInt32 nParameterTypeId = GetParameterId(410105);
      return Parameters.GetParameterValueTextSizeInByte(nParameterTypeId);
    }

    /// <summary>
    /// Gets the maximum assigned name size in byte.
    /// </summary>
    /// <returns>Maximum size in Byte.</returns>
    public Int64 GetAssignedNameMaxSizeInByte()
    {
      UInt32 nParameterTypeId = GetParameterId(410106);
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
      SetSensorInstanceTypesToDefault();
      SetSensorInstanceSubInfosToDefault();
      SetNameToDefault();
      SetLongAddressToDefault();
      // The commissioning state and the assigned short address are reset here even though this
      // class exposes no property for them.
      SetCommissioningStateToDefault();
      SetAssignedNameToDefault();
      SetAssignedShortAddressToDefault();
    }

    /// <summary>
    /// Sets the short address to the default.
    /// </summary>
    public void SetShortAddressToDefault()
    {
      UInt32 nParameterTypeId = GetParameterId(410100);
      bool fResult = Parameters.SetParameterDefaultValue(nParameterTypeId);
      if (!fResult)
        throw new EtsDatabaseParameterExcpetion(nParameterTypeId);
    }

    /// <summary>
    /// Sets the sensor instance types to the default.
    /// </summary>
    public void SetSensorInstanceTypesToDefault()
    {
      UInt32 nParameterTypeId = GetParameterId(410103);
      bool fResult = Parameters.SetParameterDefaultValue(nParameterTypeId);
      if (!fResult)
        throw new EtsDatabaseParameterExcpetion(nParameterTypeId);
    }

    /// <summary>
    /// Sets the sensor instance details to the default.
    /// </summary>
    public void SetSensorInstanceSubInfosToDefault()
    {
      UInt32 nParameterTypeId = GetParameterId(410104);
      bool fResult = Parameters.SetParameterDefaultValue(nParameterTypeId);
      if (!fResult)
        throw new EtsDatabaseParameterExcpetion(nParameterTypeId);
    }

    /// <summary>
    /// Sets the name to the default.
    /// </summary>
    public void SetNameToDefault()
    {
      UInt32 nParameterTypeId = GetParameterId(410105);
      bool fResult = Parameters.SetParameterDefaultValue(nParameterTypeId);
      if (!fResult)
        throw new EtsDatabaseParameterExcpetion(nParameterTypeId);
    }

    /// <summary>
    /// Sets the long address to the default.
    /// </summary>
    public void SetLongAddressToDefault()
    {
      UInt32 nParameterTypeId = GetParameterId(410102);
      bool fResult = Parameters.SetParameterDefaultValue(nParameterTypeId);
      if (!fResult)
        throw new EtsDatabaseParameterExcpetion(nParameterTypeId);
    }

    /// <summary>
    /// Sets the commissioning state to the default.
    /// </summary>
    public void SetCommissioningStateToDefault()
    {
      UInt32 nParameterTypeId = GetParameterId(410107);
      bool fResult = Parameters.SetParameterDefaultValue(nParameterTypeId);
      if (!fResult)
        throw new EtsDatabaseParameterExcpetion(nParameterTypeId);
    }

    /// <summary>
    /// Sets the assigned name to the default.
    /// </summary>
    public void SetAssignedNameToDefault()
    {
      UInt32 nParameterTypeId = GetParameterId(410106);
      bool fResult = Parameters.SetParameterDefaultValue(nParameterTypeId);
      if (!fResult)
        throw new EtsDatabaseParameterExcpetion(nParameterTypeId);
    }

    /// <summary>
    /// Sets the assigned short address to the default.
    /// </summary>
    public void SetAssignedShortAddressToDefault()
    {
      UInt32 nParameterTypeId = GetParameterId(410101);
      bool fResult = Parameters.SetParameterDefaultValue(nParameterTypeId);
      if (!fResult)
        throw new EtsDatabaseParameterExcpetion(nParameterTypeId);
    }
    #endregion


    #region Helper functions

    /// <summary>
    /// Creates 32 Bytes from a sensor instance array.
    /// </summary>
    /// <param name="_liDaliSensorInstanceTypes">Sensor instances with enum types to convert.</param>
    /// <exception cref="System.ArgumentNullException">Is thrown when one or more arguments are null.</exception>
    /// <returns>32 Byte array.</returns>
    public static Byte[] CreateByteArrayFromRealSensorInstanceTypes(List<EnumDaliSensorInstanceType> _liDaliSensorInstanceTypes)
    {
      if (_liDaliSensorInstanceTypes == null)
        throw new ArgumentNullException(
          string.Format("Argument is not valid. ['{0}' must not be 'null']", nameof(_liDaliSensorInstanceTypes)));

      const int nSize = 32;
      Byte[] baResult = CSHelper.CreateAndInitByteArray(nSize, 0xFF);

      int nIndex = 0;
      // A list longer than 32 entries runs past the end of the array and throws
      // IndexOutOfRangeException.
      foreach (EnumDaliSensorInstanceType eValue in _liDaliSensorInstanceTypes)
      {
        baResult[nIndex] = (Byte)eValue;
        nIndex++;
      }

      return baResult;
    }

    /// <summary>
    /// Creates 64 Bytes from a sensor instance infos array.
    /// </summary>
    /// <param name="_liSensorInstanceSubInfos">Sensor instance details with uint types to convert.</param>
    /// <exception cref="System.ArgumentNullException">Is thrown when one or more arguments are null.</exception>
    /// <returns>64 Byte array.</returns>
    public static Byte[] CreateByteArrayFromRealSensorInstanceSubInfos(List<SubInformationOfDaliSensorInstanceType> _liSensorInstanceSubInfos)
    {
      if (_liSensorInstanceSubInfos == null)
        throw new ArgumentNullException(
          string.Format("Argument is not valid. ['{0}' must not be 'null']", nameof(_liSensorInstanceSubInfos)));

      const int nSize = 64;
      Byte[] baResult = CSHelper.CreateAndInitByteArrayWithZero(nSize);
      
      int nIndex = 1; //Start with 2 bytes.
      // A list longer than 32 entries runs past the 64 byte array and Array.Copy throws.
      foreach (var oItem in _liSensorInstanceSubInfos)
      {
        Byte[] baValue = CSHelper.To2ByteArray(oItem.RawValue);
        Int32 nSource = (nIndex - 1) * baValue.Length;
        Array.Copy(baValue, 0, baResult, nSource, baValue.Length);
        nIndex++;
      }

      return baResult;
    }


    /// <summary>
    /// Creates 32 Byte objects out of a sensor instance array.
    /// </summary>
    /// <param name="_baDaliSensorInstanceTypes">Array with UInt08 types to convert.</param>
    /// <returns>List with converted enum types.</returns>
    /// <exception cref="System.ArgumentNullException">Is thrown when one or more arguments are null.</exception>
    public static List<EnumDaliSensorInstanceType> CreateListOfRealSensorInstanceTypesFromByteArray(Byte[] _baDaliSensorInstanceTypes)
    {
      if (_baDaliSensorInstanceTypes == null)
        throw new ArgumentNullException(
          string.Format("Argument is not valid. ['{0}' must not be 'null']", nameof(_baDaliSensorInstanceTypes)));

      List<EnumDaliSensorInstanceType> liResult = new List<EnumDaliSensorInstanceType>();
      foreach (var oItem in _baDaliSensorInstanceTypes)
      {
        EnumDaliSensorInstanceType eValue = DaliSensorHelper.ToEnumDaliSensorInstanceType(oItem);
        liResult.Add(eValue);
      }

      return liResult;
    }

    /// <summary>
    /// Creates 64 Byte objects out of a sensor instance details array.
    /// </summary>
    /// <param name="_baDaliSensorInstanceSubInfos">Array with UInt16 types to convert.</param>
    /// <returns>List with converted uint type objects (including outerType number and detail type).</returns>
    /// <exception cref="System.ArgumentNullException">Is thrown when one or more arguments are null.</exception>
    public static List<SubInformationOfDaliSensorInstanceType> CreateListOfRealSensorInstanceSubInfosFromByteArray(Byte[] _baDaliSensorInstanceSubInfos)
    {
      if (_baDaliSensorInstanceSubInfos == null)
        throw new ArgumentNullException(
          string.Format("Argument is not valid. ['{0}' must not be 'null']", nameof(_baDaliSensorInstanceSubInfos)));

      List<SubInformationOfDaliSensorInstanceType> liResult = new List<SubInformationOfDaliSensorInstanceType>();

      const int nParaSize = 2;  //Every block consists of two bytes.
      // The loop increments the index twice per pass, once inside and once in the header, so it
      // steps over the bytes two at a time; an odd trailing byte is dropped.
      for (Int32 nIndex = 0; nIndex + nParaSize <= _baDaliSensorInstanceSubInfos.Length; nIndex++)
      {
        Byte bHi = _baDaliSensorInstanceSubInfos[nIndex++];
        SubInformationOfDaliSensorInstanceType oValue = new SubInformationOfDaliSensorInstanceType(_baDaliSensorInstanceSubInfos[nIndex],bHi);
        liResult.Add(oValue);
      }

      return liResult;
    }
    #endregion
  }
}
