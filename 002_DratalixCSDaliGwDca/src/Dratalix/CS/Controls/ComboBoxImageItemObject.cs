/*
 * Holds the data of one image combo box entry: an Id fixed at construction, a normal and a
 * selected image, a display text and an optional Content object, all but Id settable later.
 */
using System.Windows.Media;

namespace Dratalix.CS.Controls
{
    /// <summary>
    /// One entry of an image combo box; without an item template the combo box shows Text.
    /// </summary>
    public class ComboBoxImageItemObject : IComboBoxImageItemObject
    {
        #region Properties

        public int Id { get; }

        public ImageSource ImageSelected { get; set; }

        public ImageSource Image { get; set; }

        public string Text { get; set; }

        public object Content { get; set; }

        #endregion Properties

        #region Constructor

        public ComboBoxImageItemObject(int _nId, ImageSource _imgImageSelected, ImageSource _imgImage, string _sText, object _oContent = null)
        {
            Id = _nId;
            ImageSelected = _imgImageSelected;
            Image = _imgImage;
            Text = _sText;
            Content = _oContent;
        }

        #endregion Constructor

        /// <summary>
        /// Returns Text as stored, so a null Text yields null.
        /// </summary>
        public override string ToString()
        {
            return Text;
        }
    }
}
