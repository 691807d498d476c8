using System;
using System.Collections.Generic;
using Dratalix.CS.DaliGwDca.Exceptions;

namespace Dratalix.CS.DaliGwDca
{
  /// <summary>
  /// This class represents one DALI real device (control gear) within the ETS.
  /// </summary>
  public class DeviceParameterDaliRealDevice :
    DeviceParameterDaliSystemAndDeviceBase,
    IDeviceParameterDaliRealDevice
  {
    #region Properties

    /// <summary>
    /// Gets/Sets the short address of the real device.
    /// </summary>
    public Byte ShortAddress //UInt08
    {
      get { return GetShortAddress(); }
      set { SetShortAddress(value); }
    }

    /// <summary>
    /// Gets/Sets the device types of the real device (10 entries, Unused for a free entry).
    /// </summary>
    public List<EnumDaliDeviceType> DeviceTypes //Array of UInt08
    {
      get { return GetDeviceTypes(); }
      set { SetDeviceTypes(value); }
    }

    /// <summary>
    /// Gets/Sets the sub information of the device types (10 entries, one byte each).
    /// </summary>
    public List<SubInformationOfDaliDeviceType> SubInfos //Array of UInt08
    {
      get { return GetSubInfos(); }
      set { SetSubInfos(value); }
    }

    /// <summary>
    /// Gets/Sets the name of the real device.
    /// </summary>
    public String Name //Text
    {
      get { return GetName(); }
      set { SetName(value); }
    }

    /// <summary>
    /// Gets/Sets the long address of the real device.
    /// </summary>
    public UInt32 LongAddress //UInt32
    {
      get { return GetLongAddress(); }
      set { SetLongAddress(value); }
    }

    /// <summary>
    /// Gets/Sets the commissioning state of the real device.
    /// </summary>
    public EnumDaliDeviceCommissioningState CommissioningState //UInt08
    {
      get { return GetCommissioningState(); }
      set { SetCommissioningState(value); }
    }

    /// <summary>
    /// Gets/Sets the assigned short address of the real device.
    /// </summary>
    public Byte AssignedShortAddress //UInt08
    {
      get { return GetAssignedShortAddress(); }
      set { SetAssignedShortAddress(value); }
    }

    /// <summary>
    /// Gets/Sets the assigned name of the real device.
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
    /// <param name="_nSystemNumber">Number of the system.</param>
    /// <param name="_nNumber">Number of the real device (1..64).</param>
    public DeviceParameterDaliRealDevice(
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

    private Byte GetUInt08(UInt32 _nParameterId)
    {
      UInt32 nParameterTypeId = GetParameterId(_nParameterId);
      Byte? oValue = Parameters.GetParameterValueUInt08(nParameterTypeId);

      if (oValue == null)
        throw new EtsDatabaseParameterExcpetion(nParameterTypeId);

      return oValue.Value;
    }
    private void SetUInt08(Byte _bValue, UInt32 _nParameterId)
    {
      UInt32 nParameterTypeId = GetParameterId(_nParameterId);
      bool fResult = Parameters.SetParameterValueUInt08(_bValue, nParameterTypeId);

      if (!fResult)
        throw new EtsDatabaseParameterExcpetion(nParameterTypeId);
    }

    /// <summary>
    /// Null is ignored and leaves the stored text unchanged; overlong text is cut to the UTF-8 byte
    /// limit of the parameter.
    /// </summary>
    private void SetText(String _sText, UInt32 _nParameterId)
    {
      //Checking for null is important because when clicking on this device in the Device Tree View of the ETS (Topology View)
      //the ETS is nuking my string parameter.
      if (null == _sText)
        return; //!!! EXIT POINT !!!

      UInt32 nParameterTypeId = GetParameterId(_nParameterId);
      Int64 nMaxTextSizeInByte = Parameters.GetParameterValueTextSizeInByte(nParameterTypeId);

      if (_sText.GetUtf8ByteLengthFromString() > nMaxTextSizeInByte)
      {
        _sText = _sText.ShortenTextToUtf8ByteLength((int)nMaxTextSizeInByte);
      }

      bool fResult = Parameters.SetParameterValueText(_sText, nParameterTypeId);
      if (!fResult)
        throw new EtsDatabaseParameterExcpetion(nParameterTypeId);
    }

    private Byte GetShortAddress()  //UInt08
    {
      return GetUInt08(90111);
    }
    private void SetShortAddress(Byte _bValue)  //UInt08
    {
      SetUInt08(_bValue, 90111);
    }

    private List<EnumDaliDeviceType> GetDeviceTypes()  //Array of UInt08
    {
      UInt32 nParameterTypeId = GetParameterId(90112);
      Byte[] baValue = Parameters.GetParameterValueRaw(DbConst.nSIZEOF_COMMISSIONING_REALDEVICE_DEVICE_TYPE, nParameterTypeId);

      if (baValue == null)
        throw new EtsDatabaseParameterExcpetion(nParameterTypeId);

      return CreateListOfDeviceTypesFromByteArray(baValue);
    }
    private void SetDeviceTypes(List<EnumDaliDeviceType> _liDeviceTypes)  //Array of UInt08
    {
      UInt32 nParameterTypeId = GetParameterId(90112);
      Byte[] baValueToSet = CreateByteArrayFromDeviceTypes(_liDeviceTypes);

      bool fResult = Parameters.SetParameterValueRaw(baValueToSet, nParameterTypeId);
      if (!fResult)
        throw new EtsDatabaseParameterExcpetion(nParameterTypeId);
    }

    private List<SubInformationOfDaliDeviceType> GetSubInfos()  //Array of UInt08
    {
      UInt32 nParameterTypeId = GetParameterId(90113);
      Byte[] baValue = Parameters.GetParameterValueRaw(DbConst.nSIZEOF_COMMISSIONING_REALDEVICE_SUB_INFO, nParameterTypeId);

      if (baValue == null)
        throw new EtsDatabaseParameterExcpetion(nParameterTypeId);

      return CreateListOfSubInfosFromByteArray(baValue);
    }
    private void SetSubInfos(List<SubInformationOfDaliDeviceType> _liSubInfos)  //Array of UInt08
    {
      UInt32 nParameterTypeId = GetParameterId(90113);
      Byte[] baValueToSet = CreateByteArrayFromSubInfos(_liSubInfos);

      bool fResult = Parameters.SetParameterValueRaw(baValueToSet, nParameterTypeId);
      if (!fResult)
        throw new EtsDatabaseParameterExcpetion(nParameterTypeId);
    }

    private String GetName()  //Text
    {
      return Parameters.GetParameterValueText(GetParameterId(90114));
    }
    private void SetName(String _sName)  //Text
    {
      SetText(_sName, 90114);
    }

    private UInt32 GetLongAddress()  //UInt32
    {
      UInt32 nParameterTypeId = GetParameterId(90115);
      UInt32? oValue = Parameters.GetParameterValueUInt32(nParameterTypeId);

      if (oValue == null)
        throw new EtsDatabaseParameterExcpetion(nParameterTypeId);

      return oValue.Value;
    }
    private void SetLongAddress(UInt32 _nValue)  //UInt32
    {
      UInt32 nParameterTypeId = GetParameterId(90115);
      bool fResult = Parameters.SetParameterValueUInt32(_nValue, nParameterTypeId);

      if (!fResult)
        throw new EtsDatabaseParameterExcpetion(nParameterTypeId);
    }

    private EnumDaliDeviceCommissioningState GetCommissioningState()  //UInt08
    {
      return DaliHelper.ToEnumDaliDeviceCommissioningState(GetUInt08(90116));
    }
    private void SetCommissioningState(EnumDaliDeviceCommissioningState _eValue)  //UInt08
    {
      SetUInt08(Convert.ToByte(_eValue), 90116);
    }

    private Byte GetAssignedShortAddress()  //UInt08
    {
      return GetUInt08(90117);
    }
    private void SetAssignedShortAddress(Byte _bValue)  //UInt08
    {
      SetUInt08(_bValue, 90117);
    }

    private String GetAssignedName()  //Text
    {
      return Parameters.GetParameterValueText(GetParameterId(90118));
    }
    private void SetAssignedName(String _sName)  //Text
    {
      SetText(_sName, 90118);
    }
    #endregion


    #region Maximum size methods

    /// <summary>
    /// Gets the maximum name size in byte.
    /// </summary>
    public Int64 GetNameMaxSizeInByte()
    {
      return Parameters.GetParameterValueTextSizeInByte(GetParameterId(90114));
    }

    /// <summary>
    /// Gets the maximum assigned name size in byte.
    /// </summary>
    public Int64 GetAssignedNameMaxSizeInByte()
    {
      return Parameters.GetParameterValueTextSizeInByte(GetParameterId(90118));
    }
    #endregion


    #region Reset to default methods

    /// <summary>
    /// Resets all properties to the default.
    /// </summary>
    public void ResetToDefault()
    {
      SetShortAddressToDefault();
      SetDeviceTypesToDefault();
      SetSubInfosToDefault();
      SetNameToDefault();
      SetLongAddressToDefault();
      SetCommissioningStateToDefault();
      SetAssignedNameToDefault();
      SetAssignedShortAddressToDefault();
    }

    public void SetShortAddressToDefault()
    {
      SetToDefault(90111);
    }

    public void SetDeviceTypesToDefault()
    {
      SetToDefault(90112);
    }

    public void SetSubInfosToDefault()
    {
      SetToDefault(90113);
    }

    public void SetNameToDefault()
    {
      SetToDefault(90114);
    }

    public void SetLongAddressToDefault()
    {
      SetToDefault(90115);
    }

    public void SetCommissioningStateToDefault()
    {
      SetToDefault(90116);
    }

    public void SetAssignedShortAddressToDefault()
    {
      SetToDefault(90117);
    }

    public void SetAssignedNameToDefault()
    {
      SetToDefault(90118);
    }

    private void SetToDefault(UInt32 _nParameterId)
    {
      UInt32 nParameterTypeId = GetParameterId(_nParameterId);
      bool fResult = Parameters.SetParameterDefaultValue(nParameterTypeId);
      if (!fResult)
        throw new EtsDatabaseParameterExcpetion(nParameterTypeId);
    }
    #endregion


    #region Helper functions

    /// <summary>
    /// Creates the 10 bytes of the device types, 0xFF (Unused) for a free entry.
    /// </summary>
    /// <exception cref="System.ArgumentNullException">Is thrown when one or more arguments are null.</exception>
    public static Byte[] CreateByteArrayFromDeviceTypes(List<EnumDaliDeviceType> _liDeviceTypes)
    {
      if (_liDeviceTypes == null)
        throw new ArgumentNullException(
          string.Format("Argument is not valid. ['{0}' must not be 'null']", nameof(_liDeviceTypes)));

      if (_liDeviceTypes.Count > DbConst.nSIZEOF_COMMISSIONING_REALDEVICE_DEVICE_TYPE)
        throw new ArgumentOutOfRangeException(
          string.Format("Argument is out of range. [{0} = {1}]", nameof(_liDeviceTypes.Count), _liDeviceTypes.Count));

      Byte[] baResult = CSHelper.CreateAndInitByteArray((int)DbConst.nSIZEOF_COMMISSIONING_REALDEVICE_DEVICE_TYPE, (Byte)EnumDaliDeviceType.Unused);

      int nIndex = 0;
      foreach (EnumDaliDeviceType eValue in _liDeviceTypes)
      {
        baResult[nIndex] = (Byte)eValue;
        nIndex++;
      }

      return baResult;
    }

    /// <summary>
    /// Creates the 10 bytes of the sub information, 0 for a free entry.
    /// </summary>
    /// <exception cref="System.ArgumentNullException">Is thrown when one or more arguments are null.</exception>
    public static Byte[] CreateByteArrayFromSubInfos(List<SubInformationOfDaliDeviceType> _liSubInfos)
    {
      if (_liSubInfos == null)
        throw new ArgumentNullException(
          string.Format("Argument is not valid. ['{0}' must not be 'null']", nameof(_liSubInfos)));

      if (_liSubInfos.Count > DbConst.nSIZEOF_COMMISSIONING_REALDEVICE_SUB_INFO)
        throw new ArgumentOutOfRangeException(
          string.Format("Argument is out of range. [{0} = {1}]", nameof(_liSubInfos.Count), _liSubInfos.Count));

      Byte[] baResult = CSHelper.CreateAndInitByteArrayWithZero((int)DbConst.nSIZEOF_COMMISSIONING_REALDEVICE_SUB_INFO);

      int nIndex = 0;
      foreach (SubInformationOfDaliDeviceType oItem in _liSubInfos)
      {
        baResult[nIndex] = oItem.RawValue;
        nIndex++;
      }

      return baResult;
    }

    /// <summary>
    /// One entry per byte; an unknown code throws.
    /// </summary>
    /// <exception cref="System.ArgumentNullException">Is thrown when one or more arguments are null.</exception>
    public static List<EnumDaliDeviceType> CreateListOfDeviceTypesFromByteArray(Byte[] _baDeviceTypes)
    {
      if (_baDeviceTypes == null)
        throw new ArgumentNullException(
          string.Format("Argument is not valid. ['{0}' must not be 'null']", nameof(_baDeviceTypes)));

      List<EnumDaliDeviceType> liResult = new List<EnumDaliDeviceType>();
      foreach (Byte bItem in _baDeviceTypes)
      {
        liResult.Add(DaliHelper.ToEnumDaliDeviceType(bItem));
      }

      return liResult;
    }

    /// <summary>
    /// One entry per byte.
    /// </summary>
    /// <exception cref="System.ArgumentNullException">Is thrown when one or more arguments are null.</exception>
    public static List<SubInformationOfDaliDeviceType> CreateListOfSubInfosFromByteArray(Byte[] _baSubInfos)
    {
      if (_baSubInfos == null)
        throw new ArgumentNullException(
          string.Format("Argument is not valid. ['{0}' must not be 'null']", nameof(_baSubInfos)));

      List<SubInformationOfDaliDeviceType> liResult = new List<SubInformationOfDaliDeviceType>();
      foreach (Byte bItem in _baSubInfos)
      {
        liResult.Add(new SubInformationOfDaliDeviceType(bItem));
      }

      return liResult;
    }
    #endregion
  }
}
