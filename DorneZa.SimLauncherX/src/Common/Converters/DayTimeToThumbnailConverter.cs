/*
 * Turns an FtxDayNightValues setting into a frozen thumbnail image for WPF binding. Each of the
 * four known values maps to a pack URI image inside the SimLauncherX assembly, and any other value
 * gets an empty BitmapImage; converting back throws.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using System.Windows.Media.Imaging;

namespace DorneZa.SimLauncherX.Common.Converters
{
    public class DayTimeToThumbnailConverter : IValueConverter
    {
        #region Methods

        #region Interface implementations

        /// <summary>
        /// Converts FtxDayNightValues to image.
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // A direct cast, so a null value throws instead of reaching the default case.
            Model.Common.FtxDayNightValues dayTimeMode = (Model.Common.FtxDayNightValues)value;

            BitmapImage image;

            switch (dayTimeMode)
            {
                case Model.Common.FtxDayNightValues.DoNotChange:
                    image = new BitmapImage(new Uri("pack://application:,,,/SimLauncherX;component/Resources/Images/Large/donotchange.png", UriKind.RelativeOrAbsolute));
                    break;

                case Model.Common.FtxDayNightValues.Day:
                    image = new BitmapImage(new Uri("pack://application:,,,/SimLauncherX;component/Resources/Images/Large/sun.png", UriKind.RelativeOrAbsolute));
                    break;

                case Model.Common.FtxDayNightValues.Night:
                    image = new BitmapImage(new Uri("pack://application:,,,/SimLauncherX;component/Resources/Images/Large/moon.png", UriKind.RelativeOrAbsolute));
                    break;

                case Model.Common.FtxDayNightValues.Auto:
                    image = new BitmapImage(new Uri("pack://application:,,,/SimLauncherX;component/Resources/Images/Large/clock.png", UriKind.RelativeOrAbsolute));
                    break;

                default:
                    // Values outside the four known ones yield an image with no source rather than
                    // null.
                    image = new BitmapImage();
                    break;
            }

            // Freezing makes the image read-only and usable across threads; the check skips an
            // image that cannot be frozen.
            if (image.CanFreeze)
            {
                image.Freeze();
            }

            return image;
        }

        /// <summary>
        /// Not implemented
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }

        #endregion

        #endregion
    }
}
