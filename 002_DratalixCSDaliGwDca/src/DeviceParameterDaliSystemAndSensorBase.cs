using System;

namespace Dratalix.CS.DaliGwDca
{
  /// <summary>
  /// This class is the base class for a sensor and system device.
  /// </summary>
  public abstract class DeviceParameterDaliSystemAndSensorBase :
    DeviceParameterDaliSystemBase
  {
    /// <summary>
    /// The number.
    /// </summary>
    private UInt32 m_nNumber;

    /// <summary>
    /// The para id offset.
    /// </summary>
    private UInt32 m_nParaIdOffset;

    /// <summary>
    /// Gets the number.
    /// </summary>
    public UInt32 Number
    {
      get
      {
        return m_nNumber;
      }
    }

    /// <summary>
    /// Gets the para id offset.
    /// </summary>
    public UInt32 ParaIdOffset
    {
      get
      {
        return m_nParaIdOffset;
      }
    }

    /// <summary>
    /// Creates a new instance of this class.
    /// </summary>
    /// <param name="_parameterManager">IParameterManager object.</param>
    /// <param name="_nSystemNumber">Number of the system (1..64).</param>
    /// <param name="_nNumber">Number of the device (1..64).</param>
    /// <param name="_nParaIdSystemOffset">The para id system offset.</param>
    /// <param name="_nParaIdOffset">The para id offset.</param>
    public DeviceParameterDaliSystemAndSensorBase(
      IParameterManager _parameterManager,
      UInt32 _nSystemNumber,
      UInt32 _nNumber,
      UInt32 _nParaIdSystemOffset = 100000,
      UInt32 _nParaIdOffset = 100
      ) :
      //Calling constructor of base class:
      base(
      _parameterManager,
      _nSystemNumber,
      _nParaIdSystemOffset)
    {
      // Only values above 64 are rejected; 0 passes this check and makes (number - 1) wrap around
      // in GetParameterIdSystemAndDeviceOffset.
      if (_nNumber > 64)
      {
        throw new System.ArgumentOutOfRangeException(
          string.Format("Argument is out of range. [{0} = {1}]", nameof(_nNumber), _nNumber.ToString())
        );
      }

      m_nNumber = _nNumber;
      m_nParaIdOffset = _nParaIdOffset;
    }

    /// <summary>
    /// Get the parameter Id respecting the SystemNumber, SensorNumber/DeviceNumber and the SystemOffset/DeviceOffset.
    /// </summary>
    /// <param name="_nParameterId">Required parameter ID (in ETS database).</param>
    /// <returns>System specific Parameter ID.</returns>
    protected override UInt32 GetParameterId(UInt32 _nParameterId)
    {
      UInt32 nParameterIdOffset = GetParameterIdSystemAndDeviceOffset(SystemNumber, ParaIdSystemOffset, m_nNumber);

      UInt32 nReturn = _nParameterId + nParameterIdOffset;
      return nReturn;
    }

    /// <summary>
    /// Gets the parameter identifier system and device offset.
    /// </summary>
    /// <param name="_nSystemNumber">The system number.</param>
    /// <param name="_nParaIdSystemOffset">The para id system offset.</param>
    /// <param name="_nNumber">The number.</param>
    /// <returns>
    /// UInt32.
    /// </returns>
    protected UInt32 GetParameterIdSystemAndDeviceOffset(UInt32 _nSystemNumber, UInt32 _nParaIdSystemOffset, UInt32 _nNumber)
    {
      Int32 nOffsetValueDev = 0;
      UInt32 uOffsetValueSystem = GetParameterIdSystemOffset(_nSystemNumber, _nParaIdSystemOffset);

      nOffsetValueDev += (Int32)uOffsetValueSystem;
      // Device 1 gets no extra offset, and each further device moves the parameter numbers on by
      // the device offset.
      UInt32 nParameterIdOffset = (_nNumber - 1) * m_nParaIdOffset;

      // The sum is unchecked UInt32 arithmetic, so an overflow wraps around instead of throwing.
      UInt32 nReturn = (UInt32)nOffsetValueDev + nParameterIdOffset;
      return nReturn;
    }
  }
}
