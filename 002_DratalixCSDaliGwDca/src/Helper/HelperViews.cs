/*
 * Supplies WPF images for tree views. Each named getter forwards a fixed relative image path to
 * CreateBitmapImage. Vector art is instead found as a Viewbox resource through a given element.
 */
using System;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace Dratalix.CS.DaliGwDca.Helper
{
    public static class HelperViews
    {
        /// <summary>
        /// A DALI system page in error is hidden behind its info view showing the red warning.
        /// </summary>
        public static void ShowErrorStateOfDaliSystemPage(UIElement _page, Views.InfoView _infoView, bool _fIsError)
        {
            if (_fIsError)
            {
                _infoView.SetImageToWarningRed();
                _infoView.Show();
                _page.Visibility = Visibility.Hidden;
            }
            else
            {
                _infoView.Hide();
                _page.Visibility = Visibility.Visible;
            }
        }

        #region Images

        public static ImageSource GetImageForSelectedElement()
        {
            return CreateBitmapImage("Images/CheckMark.png");
        }

        public static ImageSource GetImageForFolder()
        {
            return CreateBitmapImage("Images/Folder.png");
        }

        public static ImageSource GetImageForScenes()
        {
            return CreateBitmapImage("Images/Szenen.png");
        }

        public static ImageSource GetImageForEffects()
        {
            throw new NotImplementedException("TODO: 22-01-26 / XYz / Image für Effekte anlegen");
        }

        public static ImageSource GetImageForDaliScene()
        {
            return CreateBitmapImage("Images/Scene_small.png");
        }

        /// <summary>
        /// Every bitmap getter goes through here, so the assembly name passed to CSHelper is set in
        /// one place only.
        /// </summary>
        public static BitmapImage CreateBitmapImage(string _sPathImageResource)
        {
            return CSHelper.CreateBitmapImage("Selsatia.CS.DaliGwDca", _sPathImageResource);
        }

        #endregion Images

        /// <summary>
        /// FindResource searches up from the element and throws
        /// ResourceReferenceKeyNotFoundException if the key is missing. A resource that exists but
        /// is not a Viewbox gives null through the as cast.
        /// </summary>
        public static System.Windows.Controls.Viewbox GetViewboxFromImageResources(FrameworkElement _element, string _sImageResourceKey)
        {
            return _element.FindResource(_sImageResourceKey) as System.Windows.Controls.Viewbox;
        }
    }
}
