// Stands in for Telerik UI for WPF: RadImageEditor and the image format providers (Telerik.Windows.Media.Imaging); images are decoded by WPF, nothing is drawn.
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;
using Telerik.Windows.Media.Imaging;

namespace Telerik.Windows.Media.Imaging
{
    public class RadBitmap
    {
        public RadBitmap(BitmapSource source)
        {
            Bitmap = source;
        }

        public BitmapSource Bitmap { get; private set; }
    }
}

namespace Telerik.Windows.Media.Imaging.FormatProviders
{
    public interface IImageFormatProvider
    {
        RadBitmap Import(Stream input);
    }

    public static class ImageFormatProviderManager
    {
        private static readonly string[] Extensions = { ".png", ".jpg", ".jpeg", ".bmp", ".gif", ".tif", ".tiff" };

        /// <summary>A provider for the extension (with its dot), or null for one no provider reads.</summary>
        public static IImageFormatProvider GetFormatProviderByExtension(string extension)
        {
            return Extensions.Contains((extension ?? string.Empty).ToLowerInvariant()) ? new BitmapFormatProvider() : null;
        }

        private class BitmapFormatProvider : IImageFormatProvider
        {
            public RadBitmap Import(Stream input)
            {
                using (input)
                {
                    return new RadBitmap(BitmapFrame.Create(input, BitmapCreateOptions.None, BitmapCacheOption.OnLoad));
                }
            }
        }
    }
}

namespace Telerik.Windows.Controls
{
    public class RadImageEditor : Control
    {
        public static readonly DependencyProperty ImageProperty =
            DependencyProperty.Register("Image", typeof(RadBitmap), typeof(RadImageEditor));

        public RadBitmap Image
        {
            get { return (RadBitmap)GetValue(ImageProperty); }
            set { SetValue(ImageProperty, value); }
        }

        public double ScaleFactor { get; set; }
    }
}
