// Stand-in for the message box enumerations of the maker's ETS application library
// (Dratalix.CS.KnxEtsAppLibrary.MessageBoxes), which can't be had here. Only the values the plug-in uses.
namespace Dratalix.CS.KnxEtsAppLibrary.MessageBoxes
{
    public enum MessageBoxButton
    {
        OK,
        YesNo
    }

    public enum MessageBoxImage
    {
        Error,
        Information,
        Question
    }

    public enum MessageBoxResult
    {
        OK,
        Yes
    }
}
