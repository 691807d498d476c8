/*
 * Labels a node in the sensor-channel tree with its element type and, where it has one, the sensor
 * it stands for, so tree handlers can tell nodes apart. Both values are fixed at construction and
 * have read-only accessors. The parameterless and one-argument constructors chain down to the
 * two-argument one. The static checks test an element type against the channel and
 * sensor-instance-container types.
 */
namespace Dratalix.CS.DaliGwDca.Helper
{
  public class SensorChannelsTreeElementTag
  {
    #region Members - Private

    #region Members - Private static

    #endregion Members - Private static

    #region Members - Private instance

    /// <summary>
    /// Stays tetUnknown unless a constructor sets it, and has no setter, so a node's type cannot
    /// change after it is tagged.
    /// </summary>
    private EnumSensorChannelsTreeElementType m_eTreeElementType = EnumSensorChannelsTreeElementType.tetUnknown;
    private IDaliBaseSensor m_daliBaseSensor = null;

    #endregion Members - Private instance

    #endregion Members - Private

    #region Properties

    public EnumSensorChannelsTreeElementType TreeElementType
    {
      get { return this.m_eTreeElementType; }
    }

    public IDaliBaseSensor Sensor
    {
      get { return this.m_daliBaseSensor; }
    }

    #endregion Properties

    #region Initialization

    /// <summary>
    /// Chains to the typed constructor, giving an unknown element with no sensor.
    /// </summary>
    public SensorChannelsTreeElementTag()
        : this(EnumSensorChannelsTreeElementType.tetUnknown)
    {
    }

    /// <summary>
    /// Leaves the sensor null, for nodes that carry only a type.
    /// </summary>
    public SensorChannelsTreeElementTag(EnumSensorChannelsTreeElementType _eTreeElementType)
      : this(_eTreeElementType, null)
    {
    }

    public SensorChannelsTreeElementTag(EnumSensorChannelsTreeElementType _eTreeElementType, IDaliBaseSensor _daliBaseSensor)
    {
      this.m_eTreeElementType = _eTreeElementType;
      this.m_daliBaseSensor = _daliBaseSensor;
    }

    #endregion Initialization

    #region Methods - Public

    #region Methods - Public static

    /// <summary>
    /// True only for tetDaliSensorChannel; every other element type, including tetUnknown, gives
    /// false.
    /// </summary>
    public static bool IsTypeDaliSensorChannel(EnumSensorChannelsTreeElementType _teType)
    {
      bool fResult = false;

      if (_teType == EnumSensorChannelsTreeElementType.tetDaliSensorChannel)
      {
        fResult = true;
      }

      return fResult;
    }

    /// <summary>
    /// True only for tetDaliRealSensorInstanceContainer; every other type gives false.
    /// </summary>
    public static bool IsTypeDaliRealSensorInstanceContainer(EnumSensorChannelsTreeElementType _teType)
    {
      bool fResult = false;

      if (_teType == EnumSensorChannelsTreeElementType.tetDaliRealSensorInstanceContainer)
      {
        fResult = true;
      }

      return fResult;
    }

    #endregion Methods - Public static

    #region Methods - Public instance

    #endregion Methods - Public instance

    #endregion Methods - Public

    #region Methods - Private

    #region Methods - Private static

    #endregion Methods - Private static

    #region Methods - Private instance

    #endregion Methods - Private instance

    #endregion Methods - Private
  }
}
