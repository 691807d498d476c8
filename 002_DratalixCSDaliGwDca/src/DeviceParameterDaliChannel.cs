using System;
using Dratalix.CS.DaliGwDca.Exceptions;
using Dratalix.Knx.Ets.Sdk.Project;

namespace Dratalix.CS.DaliGwDca
{
  /// <summary>
  /// This class represents one DALI channel (a group or a single device) as set in the parameters
  /// of its ETS module instance.
  /// </summary>
  public class DeviceParameterDaliChannel :
    DeviceParameterDaliSystemBase,
    IDeviceParameterDaliChannel
  {
    private IModuleInstance m_moduleInstance;

    /// <summary>
    /// Gets the channel type.
    /// </summary>
    public EnumDaliChannelType ChannelType //Restriction
    {
      get { return GetChannelType(); }
    }

    /// <summary>
    /// Gets the number of the group or single device.
    /// </summary>
    public Byte Number //Restriction
    {
      get { return GetNumber(); }
    }

    /// <summary>
    /// Creates a new instance of this class.
    /// </summary>
    /// <param name="_parameterManager">IParameterManager object.</param>
    /// <param name="_moduleInstance">Module instance of the channel.</param>
    /// <param name="_nSystemNumber">Number of the system.</param>
    public DeviceParameterDaliChannel(
      IParameterManager _parameterManager,
      IModuleInstance _moduleInstance,
      UInt32 _nSystemNumber
      ) :
      //Calling constructor of base class:
      base(
      _parameterManager,
      _nSystemNumber,
      _nParaIdSystemOffset: 30000)
    {
      m_moduleInstance = _moduleInstance ?? throw new ArgumentNullException(
        string.Format("Argument is not valid. ['{0}' must not be 'null']", nameof(_moduleInstance)));
    }

    private EnumDaliChannelType GetChannelType()  //Restriction
    {
      String sText = String.Empty;

      UInt32 nParameterTypeId = GetParameterId(DbConst.nMODULE_PARA_ID_CHANNEL_TYPE);
      EnumDaliChannelType? oValue = DaliHelper.ToEnumDaliChannelType((Byte?)m_parameterManager.GetParameterValueRestriction(nParameterTypeId, m_moduleInstance), ref sText);
      if (!oValue.HasValue)
        throw new EtsDatabaseParameterExcpetion(nParameterTypeId);

      return oValue.Value;
    }

    private Byte GetNumber()  //Restriction
    {
      UInt32 nParameterTypeId = GetParameterId(DbConst.nMODULE_PARA_ID_NUMBER);
      Byte? oValue = (Byte?)m_parameterManager.GetParameterValueRestriction(nParameterTypeId, m_moduleInstance);

      if (oValue == null)
        throw new EtsDatabaseParameterExcpetion(nParameterTypeId);

      return oValue.Value;
    }
  }
}
