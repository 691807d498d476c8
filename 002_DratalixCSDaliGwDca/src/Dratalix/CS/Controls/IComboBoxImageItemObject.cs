using System.Windows.Media;

namespace Dratalix.CS.Controls
{
    /// <summary>
    /// Defines an interface for a ComboItemObject.
    /// </summary>
    public interface IComboBoxImageItemObject
    {
        #region Properties

        /// <summary>
        /// Gets the unique ID.
        /// </summary>
        /// <value>
        /// The identifier.
        /// </value>
        int Id { get; }

        /// <summary>
        /// Gets or sets the image selected.
        /// </summary>
        /// <value>
        /// The image selected.
        /// </value>
        ImageSource ImageSelected { get; set; }

        /// <summary>
        /// Gets or sets the image.
        /// </summary>
        /// <value>
        /// The image.
        /// </value>
        ImageSource Image { get; set; }

        /// <summary>
        /// Gets or sets the text.
        /// </summary>
        /// <value>
        /// The text.
        /// </value>
        string Text { get; set; }

        /// <summary>
        /// Content of the combo item
        /// </summary>
        /// <value>
        /// The content.
        /// </value>
        object Content { get; set; }

        #endregion Properties
    }
}
