/*
 * Shows an image file in a Telerik image editor when a ShowImageMessage arrives, and lets the user
 * close or print it. OpenImage loads the file and sends a PaneHeaderMessage naming it. The close
 * button clears the editor and the view model's FileName. Printing lays the editor's image out to
 * the page and then restores its layout.
 */
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Threading;
using DorneZa.SimLauncherX.Common;
using DorneZa.SimLauncherX.Messages;
using DorneZa.SimLauncherX.ViewModel;
using DorneZa.Utilities;
using GalaSoft.MvvmLight.Messaging;
using Telerik.Windows.Media.Imaging;
using Telerik.Windows.Media.Imaging.FormatProviders;


namespace DorneZa.SimLauncherX.Views
{
    public partial class ImageView : UserControl
    {
        public ImageViewModel Vm
        {
            get { return (ImageViewModel)DataContext; }
        }

        public ImageView()
        {
            InitializeComponent();

            Messenger.Default.Register<ShowImageMessage>(this, OpenImage);
        }

        
        private void OpenImage(ShowImageMessage message)
        {
            // The provider is chosen by lower-cased extension, so .PNG and .png match the same
            // one; with no provider the current image stays, but the header is still sent.
            var provider = ImageFormatProviderManager.GetFormatProviderByExtension(Path.GetExtension(message.FileName).ToLower());

            if (provider != null)
            {
                xImageEditor.Image = provider.Import(new FileStream(
                    message.FileName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite));

                // Resets zoom so each newly loaded image opens at scale 1.
                xImageEditor.ScaleFactor = 1;
            }

            // The header reads "Image Viewer - name.jpg", or just "Image Viewer" when the file
            // name is blank.
            Messenger.Default.Send(new PaneHeaderMessage(this, PaneTypes.ImageViewer, @"Image Viewer" + (!string.IsNullOrWhiteSpace(message.FileName) ? " - " + Path.GetFileName(message.FileName) : string.Empty)));
        }

        private void xCloseButtonClick(object sender, RoutedEventArgs e)
        {
            xImageEditor.Image = null;
            if (Vm != null) Vm.FileName = string.Empty;
            xImageEditor.ScaleFactor = 1;
        }

        private void xPrintButtonClick(object sender, RoutedEventArgs e)
        {
            var printDialog = new PrintDialog();
            if (printDialog.ShowDialog() == true)
            {
                var image = xImageEditor.FindChildrenOfType<Image>().FirstOrDefault();

                if (image != null)
                {
                    xImageGrid.Visibility = Visibility.Hidden;

                    var va = image.VerticalAlignment;
                    image.VerticalAlignment = VerticalAlignment.Top;
                    var s = image.Stretch;
                    image.Stretch = Stretch.Uniform;

                    var width = image.ActualWidth;
                    var height = image.ActualHeight;
                    // Leaves a 5 unit margin at the left and top; e.g. a printable area of 816 by
                    // 1056 gives an 806 by 1036 box placed at (5,5).
                    var size = new Size(printDialog.PrintableAreaWidth - 10.0, printDialog.PrintableAreaHeight - 20.0);
                    image.Measure(size);
                    image.Arrange(new Rect(5, 5, size.Width, size.Height));

                    printDialog.PrintVisual(image, Vm != null ? Vm.FileName : string.Empty);

                    // Alignment, stretch and the earlier size are restored so the on-screen layout
                    // returns to its state before printing.
                    image.VerticalAlignment = va;
                    image.Stretch = s;

                    image.Measure(new Size(width, height));
                    image.Arrange(new Rect(0,0,width,height));
                  
                    xImageGrid.Visibility = Visibility.Visible;
                }
            }
        }
    }
}
