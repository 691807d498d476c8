namespace Dratalix.CS.DaliGwDca
{
  /// <summary>
  /// Pairs one device type with its sub-information; a multitype real device holds a list of these.
  /// </summary>
  public interface IDaliDeviceTypeAndSubInfo
  {
    #region Properties
    EnumDaliDeviceType DaliDeviceType { get; }
    SubInformationOfDaliDeviceType SubInfo { get; }
    #endregion
  }
}
