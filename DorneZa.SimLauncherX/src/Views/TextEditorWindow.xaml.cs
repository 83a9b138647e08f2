using System;
using System.ComponentModel;
using System.IO;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Interop;
using GalaSoft.MvvmLight.Messaging;
using DorneZa.SimLauncherX.Common;
using DorneZa.SimLauncherX.Messages;
using DorneZa.SimLauncherX.ViewModel;
using NLog;
using Telerik.Windows.Documents.FormatProviders.Txt;
using Telerik.Windows.Documents.Model;

namespace DorneZa.SimLauncherX.Views
{
    /// <summary>
    /// The modeless text editor; MainViewModel opens files in it, TextEditorViewModel saves what
    /// it holds.
    /// </summary>
    public partial class TextEditorWindow : Window
    {
        private static Logger logger = LogManager.GetCurrentClassLogger();

        private bool isDirty;

        public TextEditorWindow()
        {
            InitializeComponent();

            // The view model marks the window dirty and closes over it.
            Vm.TextEditorWindow = this;

            // Owner of the view model's file dialogs
            Messenger.Default.Register<GetTextEditorWindowHandleMessage>(this, message => message.Action(new WindowInteropHelper(this).Handle));
            // The document the view model saves
            Messenger.Default.Register<RequestTextEditorDocumentMessage>(this, message => message.Action(xRichTextBox.Document));
            Closed += (sender, e) => Messenger.Default.Unregister(this);
        }

        public TextEditorViewModel Vm => (TextEditorViewModel)DataContext;

        /// <summary>
        /// Unsaved changes; closing the window then asks first.
        /// </summary>
        public bool IsDirty
        {
            set { isDirty = value; }
        }

        /// <summary>
        /// Opens a text file (read while others may write it) as a plain text document.
        /// </summary>
        public async Task ShowTxtFileInEditor(string fileName)
        {
            try
            {
                byte[] content;
                using (var stream = new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite, 4096, true))
                {
                    content = new byte[stream.Length];
                    int read = 0;
                    while (read < content.Length)
                    {
                        read += await stream.ReadAsync(content, read, content.Length - read);
                    }
                }

                ShowRadDocumentInEditor(new TxtFormatProvider().Import(new MemoryStream(content)), fileName);
            }
            catch (Exception ex)
            {
                logger.Trace(ex, "Unable to open {0}", fileName);
                AlertDialog.Alert(string.Format("Unable to open {0}", fileName));
            }
        }

        /// <summary>
        /// Shows a document under the given file name; a null document starts an empty one. The
        /// file's extension decides the format it is saved in.
        /// </summary>
        public void ShowRadDocumentInEditor(RadDocument document, string fileName)
        {
            xRichTextBox.Document = document ?? new RadDocument();
            Vm.FileName = fileName;
            switch (Path.GetExtension(fileName ?? string.Empty).ToLower())
            {
                case ".docx":
                    Vm.FileFormat = DocumentFormats.OpenXml;
                    break;

                case ".html":
                case ".htm":
                    Vm.FileFormat = DocumentFormats.Html;
                    break;

                case ".rtf":
                    Vm.FileFormat = DocumentFormats.Rtf;
                    break;

                default:
                    Vm.FileFormat = DocumentFormats.Txt;
                    break;
            }
            Vm.IsDirty = false;
            Activate();
        }

        private void xRichTextBoxDocumentContentChanged(object sender, EventArgs e)
        {
            Vm.IsDirty = true;
        }

        protected override void OnClosing(CancelEventArgs e)
        {
            base.OnClosing(e);
            if (isDirty && !e.Cancel)
            {
                e.Cancel = true;
                ConfirmDialog.Confirm(string.Format("Discard the changes to {0}?", Vm.Title.TrimEnd('*')), (s, args) =>
                {
                    if (args.DialogResult == true)
                    {
                        Vm.IsDirty = false;
                        Close();
                    }
                });
            }
        }
    }
}
