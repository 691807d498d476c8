using System;

namespace Dratalix.CS.DaliGwDca
{
  /// <summary>
  /// This class allows to work with the real sensors of a DALI system.
  /// </summary>
  public class DeviceParameterDaliRealSensors :
    DeviceParameterDaliSystemBase,
    IDeviceParameterDaliRealSensors
  {
    #region Constructors

    /// <summary>
    /// Creates a new instance of this class.
    /// </summary>
    /// <param name="_parameterManager">IParameterManager object.</param>
    /// <param name="_nSystemNumber">The system number to use.</param>
    public DeviceParameterDaliRealSensors(
      IParameterManager _parameterManager,
      UInt32 _nSystemNumber
      ) : 
      //Calling constructor of base class:
      base(
      _parameterManager,
      _nSystemNumber,
      _nParaIdSystemOffset: 100000)
    {
    }
    #endregion


    #region Methods

    /// <summary>
    /// Gets the real sensor parameters of the given system.
    /// </summary>
    /// <param name="_nNumber">Number of the real sensor (1..64).</param>
    /// <returns>Instance of 'IDeviceParameterDaliRealSensor' interface.</returns>
    public IDeviceParameterDaliRealSensor GetRealSensor(
      UInt32 _nNumber
      )
    {
      // A new object is built on every call and holds no cached values, so each property access
      // goes straight to the parameter manager.
      return new DeviceParameterDaliRealSensor(m_parameterManager, this.SystemNumber, _nNumber);
    }

    /// <summary>
    /// Resets all properties to the default.
    /// </summary>
    public void ResetToDefault()
    {
      for (UInt32 nNumber = 1; nNumber <= 64; nNumber++)
      {
        IDeviceParameterDaliRealSensor oSensor = GetRealSensor(nNumber);
        oSensor.ResetToDefault();
      }
    }
    #endregion
  }
}
