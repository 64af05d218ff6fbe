/*
 * Maps a liked flag to the filled or empty heart image file name, and an image source back to the
 * flag.
 */
using System;
using System.Globalization;
using System.Resources;
using City.Models;
using Xamarin.Forms;

namespace City.Converters
{
    public class UserLikeToImageConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            bool userLiked = (bool)value;
            if (userLiked)
                return "heart.png";
            else
                return "heartempty.png";
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The value must be a FileImageSource or the cast throws; only the file heart.png
            // gives true.
            if (((FileImageSource)value).File == "heart.png")
            {
                return true;
            }
            else
            {
                return false;
            }
        }
    }
}
