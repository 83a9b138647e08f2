using System;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interactivity;
using System.Windows.Interop;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using GalaSoft.MvvmLight.Messaging;
using Microsoft.WindowsAPICodePack.Dialogs;
using NLog;
using DorneZa.SimLauncherX.Common;
using DorneZa.SimLauncherX.Common.Behaviors;
using DorneZa.SimLauncherX.Messages;
using DorneZa.SimLauncherX.Model.Entities;
using DorneZa.SimLauncherX.ViewModel;
using Telerik.Windows.Controls;
using Telerik.Windows.Controls.ChartView;
using Telerik.Windows.Documents.FormatProviders;
using Telerik.Windows.Documents.FormatProviders.OpenXml.Docx;
using Telerik.Windows.Documents.FormatProviders.Pdf;
using Telerik.Windows.Documents.Model;

namespace DorneZa.SimLauncherX.Views
{
    /// <summary>
    /// The modeless FPS window of the process monitor; FpsViewModel creates a new one each time it
    /// is shown. It exports the chart the view model asks for and keeps the chart's annotations.
    /// </summary>
    public partial class FpsDialog : RadWindow
    {
        private static Logger logger = LogManager.GetCurrentClassLogger();

        public FpsDialog()
        {
            InitializeComponent();

            // Owner of the file pickers of the FPS exports
            Messenger.Default.Register<GetFpsWindowHandleMessage>(this, message => message.Action(new WindowInteropHelper(this).Handle));
            Messenger.Default.Register<SaveFpsToPngMessage>(this, message => SaveToPng());
            Messenger.Default.Register<ExportFpsToPdfMessage>(this, message => Export(new PdfFormatProvider(), "PDF document", ".pdf"));
            Messenger.Default.Register<ExportFpsToWordMessage>(this, message => Export(new DocxFormatProvider(), "Word document", ".docx"));
            Messenger.Default.Register<PrintFpsMessage>(this, message => Print());
            Messenger.Default.Register<CopyFpsToClipboardMessage>(this, message => Clipboard.SetImage(RenderChart()));

            // Annotations: a line on the chart at the time of the annotated record
            Messenger.Default.Register<AddAnnotationMessage>(this, message => AddAnnotation());
            Messenger.Default.Register<AddAnnotationsMessage>(this, message =>
            {
                foreach (FpsRecord fpsRecord in message.FpsRecords)
                {
                    AddAnnotation(fpsRecord);
                }
            });
            Messenger.Default.Register<EditAnnotationMessage>(this, message => EditAnnotation(message.Annotation));
            Messenger.Default.Register<DeleteAnnotationMessage>(this, message => DeleteAnnotation(message.Annotation));
            Messenger.Default.Register<FpsResetMessage>(this, message => xFpsChart.Annotations.Clear());
            Messenger.Default.Register<SelectionDeletedMessage>(this, message =>
            {
                // The annotations of the deleted records go with them
                foreach (var annotation in xFpsChart.Annotations.OfType<CartesianGridLineAnnotation>().Where(x => !Vm.FpsPoints.Contains(x.Tag as FpsRecord)).ToList())
                {
                    xFpsChart.Annotations.Remove(annotation);
                }
            });

            Closed += (sender, e) => Messenger.Default.Unregister(this);
        }

        public FpsViewModel Vm => (FpsViewModel)DataContext;

        /// <summary>
        /// The window that hosts the dialog (its Topmost follows AlwaysOnTop).
        /// </summary>
        public Window Window => this;

        /// <summary>
        /// Annotates the latest record while measuring, else the tracked one.
        /// </summary>
        private void AddAnnotation()
        {
            FpsRecord fpsRecord = Vm.RunningState == FpsViewModel.RunningStates.Running ? Vm.FpsPoints.LastOrDefault() : Vm.TrackedFpsRecord ?? Vm.FpsPoints.LastOrDefault();
            if (fpsRecord == null)
            {
                return;
            }

            string text = PromptDialog.Prompt(string.Format("Annotation at {0:F1} s", fpsRecord.Time), "FPS annotation", fpsRecord.Annotation ?? string.Empty, this);
            if (!string.IsNullOrWhiteSpace(text))
            {
                fpsRecord.Annotation = text;
                AddAnnotation(fpsRecord);
            }
        }

        private void AddAnnotation(FpsRecord fpsRecord)
        {
            var annotation = new CartesianGridLineAnnotation { Value = fpsRecord.Time, Label = fpsRecord.Annotation, Tag = fpsRecord };
            Interaction.GetBehaviors(annotation).Add(new AnnotationContextMenuBehavior());
            xFpsChart.Annotations.Add(annotation);
        }

        private void EditAnnotation(CartesianGridLineAnnotation annotation)
        {
            FpsRecord fpsRecord = annotation?.Tag as FpsRecord;
            if (fpsRecord == null)
            {
                return;
            }

            string text = PromptDialog.Prompt(string.Format("Annotation at {0:F1} s", fpsRecord.Time), "FPS annotation", fpsRecord.Annotation ?? string.Empty, this);
            if (!string.IsNullOrWhiteSpace(text))
            {
                annotation.Label = fpsRecord.Annotation = text;
            }
        }

        private void DeleteAnnotation(CartesianGridLineAnnotation annotation)
        {
            if (annotation == null)
            {
                return;
            }

            if (annotation.Tag is FpsRecord fpsRecord)
            {
                fpsRecord.Annotation = null;
            }

            xFpsChart.Annotations.Remove(annotation);
        }

        /// <summary>
        /// Asks for the file of an export; null when cancelled.
        /// </summary>
        private string AskFileName(string title, string filterName, string extension)
        {
            var dialog = new CommonSaveFileDialog { Title = title, DefaultExtension = extension };
            dialog.Filters.Add(new CommonFileDialogFilter(filterName, "*" + extension));
            dialog.InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
            dialog.DefaultFileName = string.Format("SimLauncherX_FPS_{0:yy-MM-dd HH-mm-ss}", DateTime.Now);
            return dialog.ShowDialog(new WindowInteropHelper(this).Handle) == CommonFileDialogResult.Ok ? dialog.FileName : null;
        }

        private void SaveToPng()
        {
            string fileName = AskFileName("Save FPS measurement as PNG", "PNG image", ".png");
            if (fileName == null)
            {
                return;
            }

            try
            {
                using (var stream = File.Create(fileName))
                {
                    WritePng(stream);
                }
            }
            catch (Exception ex)
            {
                logger.Trace($"Unable to save FPS measurement to {fileName}", ex);
                AlertDialog.Alert($"Unable to save FPS measurement to {fileName}");
            }
        }

        /// <summary>
        /// Exports the chart as an image in a document of the provider's format.
        /// </summary>
        private void Export(IDocumentFormatProvider provider, string filterName, string extension)
        {
            string fileName = AskFileName("Export FPS measurement", filterName, extension);
            if (fileName == null)
            {
                return;
            }

            try
            {
                var image = new MemoryStream();
                WritePng(image);
                image.Position = 0;
                var paragraph = new Paragraph();
                paragraph.Inlines.Add(new ImageInline(image, new Size(xChartArea.ActualWidth, xChartArea.ActualHeight), "png"));
                var section = new Section();
                section.Blocks.Add(paragraph);
                var document = new RadDocument();
                document.Sections.Add(section);

                using (var stream = File.Create(fileName))
                {
                    provider.Export(document, stream);
                }
            }
            catch (Exception ex)
            {
                logger.Trace($"Unable to export FPS measurement to {fileName}", ex);
                AlertDialog.Alert($"Unable to export FPS measurement to {fileName}");
            }
        }

        private void Print()
        {
            var dialog = new PrintDialog();
            if (dialog.ShowDialog() == true)
            {
                dialog.PrintVisual(xChartArea, Title ?? "SimLauncherX FPS");
            }
        }

        private void WritePng(Stream stream)
        {
            var encoder = new PngBitmapEncoder();
            encoder.Frames.Add(BitmapFrame.Create(RenderChart()));
            encoder.Save(stream);
        }

        private RenderTargetBitmap RenderChart()
        {
            var bitmap = new RenderTargetBitmap(Math.Max(1, (int)xChartArea.ActualWidth), Math.Max(1, (int)xChartArea.ActualHeight), 96, 96, PixelFormats.Pbgra32);
            bitmap.Render(xChartArea);
            return bitmap;
        }
    }
}
