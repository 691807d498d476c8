using System;
using Dratalix.CS.DaliGwDca.Exceptions;

namespace Dratalix.CS.DaliGwDca
{
  /// <summary>
  /// This class allows to work with the single devices of a DALI system.
  /// </summary>
  public class DeviceParameterDaliSingleDevices :
    DeviceParameterDaliSystemBase,
    IDeviceParameterDaliSingleDevices
  {
    /// <summary>
    /// Gets the number of single devices.
    /// </summary>
    public Byte Count //UInt08
    {
      get { return GetCount(); }
    }


    /// <summary>
    /// Creates a new instance of this class.
    /// </summary>
    /// <param name="_parameterManager">IParameterManager object.</param>
    /// <param name="_nSystemNumber">Number of the system.</param>
    public DeviceParameterDaliSingleDevices(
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
    /// Uses only the system offset, so the count parameter is shared by all single devices of one
    /// system.
    /// </summary>
    private Byte GetCount()  //UInt08
    {
      UInt32 nParameterTypeId = GetParameterId(90080);
      Byte? oValue = Parameters.GetParameterValueUInt08(nParameterTypeId);

      if (oValue == null)
        throw new EtsDatabaseParameterExcpetion(nParameterTypeId);

      return oValue.Value;
    }

    /// <summary>
    /// Gets the parameters of the desired single device.
    /// </summary>
    /// <param name="_nNumber">Number of the single device (1..64).</param>
    /// <returns>Instance of 'IDeviceParameterDaliSingleDevice' interface.</returns>
    public IDeviceParameterDaliSingleDevice GetSingleDevice(
      UInt32 _nNumber
      )
    {
      return new DeviceParameterDaliSingleDevice(m_parameterManager, this.SystemNumber, _nNumber);
    }
  }
}
