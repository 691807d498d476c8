using System;

namespace Dratalix.CS.DaliGwDca
{
  /// <summary>
  /// This class allows to work with the real devices (control gears) of a DALI system.
  /// </summary>
  public class DeviceParameterDaliRealDevices :
    DeviceParameterDaliSystemBase,
    IDeviceParameterDaliRealDevices
  {
    #region Constructors

    /// <summary>
    /// Creates a new instance of this class.
    /// </summary>
    /// <param name="_parameterManager">IParameterManager object.</param>
    /// <param name="_nSystemNumber">The system number to use.</param>
    public DeviceParameterDaliRealDevices(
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


    #region Methods

    /// <summary>
    /// Gets the real device parameters of the given system.
    /// </summary>
    /// <param name="_nNumber">Number of the real device (1..64).</param>
    /// <returns>Instance of 'IDeviceParameterDaliRealDevice' interface.</returns>
    public IDeviceParameterDaliRealDevice GetRealDevice(
      UInt32 _nNumber
      )
    {
      return new DeviceParameterDaliRealDevice(m_parameterManager, this.SystemNumber, _nNumber);
    }

    /// <summary>
    /// Resets all properties of all real devices to the default.
    /// </summary>
    public void ResetToDefault()
    {
      for (UInt32 nNumber = 1; nNumber <= DaliConst.nDALI_EVGS_MAX; nNumber++)
      {
        IDeviceParameterDaliRealDevice oDevice = GetRealDevice(nNumber);
        oDevice.ResetToDefault();
      }
    }
    #endregion
  }
}
