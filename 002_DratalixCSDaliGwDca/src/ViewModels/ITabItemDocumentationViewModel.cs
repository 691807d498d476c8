using System.Windows.Input;

namespace Dratalix.CS.DaliGwDca.ViewModels
{
    /// <summary>
    /// View model of the documentation tab: one command that creates the configuration document,
    /// enabled while CanBeApplyedCreateConfigDocumentation is true.
    /// </summary>
    public interface ITabItemDocumentationViewModel
    {
        #region Properties

        bool CanBeApplyedCreateConfigDocumentation { get; set; }

        ICommand CommandCreateConfigDocumentation { get; }

        #endregion Properties
    }
}
