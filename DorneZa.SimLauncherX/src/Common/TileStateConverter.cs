/*
 * Maps ContentState to TileViewItemState and back for data binding. It pairs SmallContent with
 * Minimized, NormalContent with Restored and LargeContent with Maximized.
 */
namespace DorneZa.SimLauncherX.Common
{
    using System;
    using System.Windows.Data;
    using Telerik.Windows.Controls;

    public class TileStateConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // The unboxing cast throws if value is null or is not a ContentState.
            switch ((ContentState)value)
            {
                case ContentState.SmallContent:
                    return TileViewItemState.Minimized;
                case ContentState.NormalContent:
                    return TileViewItemState.Restored;
                case ContentState.LargeContent:
                    return TileViewItemState.Maximized;
                // Any other ContentState becomes Restored, which converts back as NormalContent.
                default:
                    return TileViewItemState.Restored;
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            switch ((TileViewItemState)value)
            {
                case TileViewItemState.Minimized:
                    return ContentState.SmallContent;
                case TileViewItemState.Restored:
                    return ContentState.NormalContent;
                case TileViewItemState.Maximized:
                    return ContentState.LargeContent;
                // Any other tile state becomes NormalContent, matching the default in Convert.
                default:
                    return ContentState.NormalContent;
            }
        }
    }
}
