namespace Dratalix.CS.DaliGwDca
{
  /// <summary>
  /// Builds the PDF documentation of one gateway device. The first bus's managers come with the
  /// constructor; the second bus and the sensor managers are added through the Init methods.
  /// </summary>
  public interface IDocumentManager : System.IDisposable, ICanFireDebugMsgEvent
  {
    #region Methods
    void Init();

    void InitDaliSensorsOfFirstDaliSystem(IDaliSensorChannelManager _daliSensorChannelManager, IDaliRealSensorManager _daliRealSensorManager);

    void InitDaliSensorsOfSecondDaliSystem(IDaliSensorChannelManager _daliSensorChannelManager, IDaliRealSensorManager _daliRealSensorManager);

    void InitSecondDaliSystem(IDaliVirtualDeviceManager _virtualDaliDeviceManager2, IDaliRealDeviceManager _realDaliDeviceManager2);

    /// <summary>
    /// Builds the document and writes it as PDF to the given file.
    /// </summary>
    void CreateAndSaveDocument(string _sFileNameWithPath);

    string GetDefaultFileName();

    string GetFileFilter();
    #endregion
  }
}
