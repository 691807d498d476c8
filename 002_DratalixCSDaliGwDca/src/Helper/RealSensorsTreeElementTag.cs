/*
 * Labels a node in the real-sensor tree with its element type and, where present, its sensor, so
 * tree handlers can tell nodes apart. Both values are set once by a constructor and exposed
 * read-only. The shorter constructors chain down to the two-argument one. The static checks
 * compare an element type with the real-sensor and sensor-instance types.
 */
namespace Dratalix.CS.DaliGwDca.Helper
{
  public class RealSensorsTreeElementTag
  {
    #region Members - Private

    #region Members - Private static

    #endregion Members - Private static

    #region Members - Private instance

    /// <summary>
    /// Defaults to tetUnknown and has no setter, so a node's type is fixed once constructed.
    /// </summary>
    private EnumRealSensorsTreeElementType m_eTreeElementType = EnumRealSensorsTreeElementType.tetUnknown;
    private IDaliBaseSensor m_daliBaseSensor = null;

    #endregion Members - Private instance

    #endregion Members - Private

    #region Properties

    public EnumRealSensorsTreeElementType TreeElementType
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
    /// Chains through the typed constructor to an unknown element with a null sensor.
    /// </summary>
    public RealSensorsTreeElementTag()
        : this(EnumRealSensorsTreeElementType.tetUnknown)
    {
    }

    /// <summary>
    /// Passes a null sensor on, for nodes that carry only a type.
    /// </summary>
    public RealSensorsTreeElementTag(EnumRealSensorsTreeElementType _eTreeElementType)
      : this(_eTreeElementType, null)
    {
    }

    public RealSensorsTreeElementTag(EnumRealSensorsTreeElementType _eTreeElementType, IDaliBaseSensor _daliBaseSensor)
    {
      this.m_eTreeElementType = _eTreeElementType;
      this.m_daliBaseSensor = _daliBaseSensor;
    }

    #endregion Initialization

    #region Methods - Public

    #region Methods - Public static

    /// <summary>
    /// True only for tetDaliRealSensor; all other values, including tetUnknown, give false.
    /// </summary>
    public static bool IsTypeDaliRealSensor(EnumRealSensorsTreeElementType _teType)
    {
      bool fResult = false;

      if (_teType == EnumRealSensorsTreeElementType.tetDaliRealSensor)
      {
        fResult = true;
      }

      return fResult;
    }

    /// <summary>
    /// True only for tetDaliRealSensorInstance; all other types give false.
    /// </summary>
    public static bool IsTypeDaliRealSensorInstance(EnumRealSensorsTreeElementType _teType)
    {
      bool fResult = false;

      if (_teType == EnumRealSensorsTreeElementType.tetDaliRealSensorInstance)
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
