/*
 * Backs the text editor window: it opens, creates, saves and closes documents and keeps the window
 * title and dirty flag in step. Open picks a Telerik import provider by file extension and hands
 * the result to the view through Messenger messages. Plain text files are passed to the view as a
 * path instead. Save asks the view for its current RadDocument through a callback message and
 * exports it with the provider that matches the stored format, after copying the old file to a
 * backup. Save As sets the path and format and then runs Save, except for PDF, which it writes
 * itself. FileName, fileFormat, title and isDirty are shared by all the commands, and
 * TextEditorWindow must be assigned before IsDirty changes.
 */
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Messaging;
using DorneZa.SimLauncherX.Common;
using DorneZa.SimLauncherX.Messages;
using DorneZa.SimLauncherX.Views;
using Telerik.Windows.Documents.FormatProviders;
using Telerik.Windows.Documents.FormatProviders.Html;
using Telerik.Windows.Documents.FormatProviders.OpenXml.Docx;
using Telerik.Windows.Documents.FormatProviders.Pdf;
using Telerik.Windows.Documents.FormatProviders.Rtf;
using Telerik.Windows.Documents.Model;
using NLog;
using System;
using System.IO;
using System.Windows.Controls;
using Microsoft.WindowsAPICodePack.Dialogs;
using Telerik.Windows.Documents.FormatProviders.Txt;

namespace DorneZa.SimLauncherX.ViewModel
{
    /// <summary>
    /// This class contains properties that the Text Editor View can data bind to.
    /// <para>
    /// Use the <strong>mvvminpc</strong> snippet to add bindable properties to this ViewModel.
    /// </para>
    /// <para>
    /// You can also use Blend to data bind with the tool's support.
    /// </para>
    /// <para>
    /// See http://www.galasoft.ch/mvvm
    /// </para>
    /// </summary>
    public class TextEditorViewModel : ViewModelBase
    {
        /// <summary>
        /// Shared logger for the class; failed opens and saves are written to it at Trace level
        /// only.
        /// </summary>
        private static Logger logger = LogManager.GetCurrentClassLogger();
        /// <summary>
        /// Holds the RadDocument the view returned through the last
        /// RequestTextEditorDocumentMessage callback. If no recipient invokes the callback, the
        /// value from the previous request stays in place and is the one exported.
        /// </summary>
        private RadDocument document;
        /// <summary>
        /// Assigned from outside; the IsDirty setter writes through it, so it must be set before
        /// IsDirty first changes.
        /// </summary>
        public TextEditorWindow TextEditorWindow;

        /// <summary>
        /// Exposes the format that SaveDocumentCommand uses to pick its export provider.
        /// </summary>
        public DocumentFormats FileFormat
        {
            get { return fileFormat; }
            set { fileFormat = value; }
        }

        /// <summary>
        /// Starts out empty and is updated only when FileName gets a non-blank path. Clearing
        /// FileName keeps the old folder, so the next Open still starts in the folder of the last
        /// file.
        /// </summary>
        private string lastUsedFolder = string.Empty;
        /// <summary>
        /// Full path of the current file; null or blank means the document has no file yet, and
        /// Save then falls through to Save As.
        /// </summary>
        private string fileName;

        public string FileName
        {
            get { return fileName; }
            // For "C:\Docs\a.cfg" this sets lastUsedFolder to "C:\Docs" and Title to "a.cfg". For
            // null, Title is set to empty and the Title setter turns that into "Text Editor".
            // Title is replaced outright, so a trailing asterisk from IsDirty does not carry over
            // even if isDirty stays true.
            set
            {
                fileName = value;

                if (!string.IsNullOrWhiteSpace(fileName))
                {
                    lastUsedFolder = Path.GetDirectoryName(fileName);
                }

                Title = !string.IsNullOrWhiteSpace(fileName) ? Path.GetFileName(fileName) : string.Empty;
            }
        }

        /// <summary>
        /// Plain text is the format until Open or Save As changes it; New and Close leave it as it
        /// is.
        /// </summary>
        private DocumentFormats fileFormat = DocumentFormats.Txt;

        #region Title
        /// <summary>
        /// The <see cref="Title" /> property's name.
        /// </summary>
        public const string TitlePropertyName = "Title";

        /// <summary>
        /// Same text the Title setter falls back to for a blank value.
        /// </summary>
        private string title = "Text Editor";

        /// <summary>
        /// Sets and gets the Title property.
        /// Changes to that property's value raise the PropertyChanged event. 
        /// </summary>
        public string Title
        {
            get
            {
                return title;
            }

            // The equality check runs before the blank fallback, so setting "" while the title is
            // already "Text Editor" still raises both change events.
            set
            {
                if (title == value)
                {
                    return;
                }

                RaisePropertyChanging(TitlePropertyName);

                if (string.IsNullOrWhiteSpace(value))
                {
                    title = "Text Editor";
                }
                else
                {
                    title = value;
                }
                
                RaisePropertyChanged(TitlePropertyName);
            }
        }
        #endregion

        #region IsDirty
        /// <summary>
        /// Mirrors the window's dirty state; the setter also drives the asterisk on Title.
        /// </summary>
        private bool isDirty = false;

        /// <summary>
        /// Sets and gets the IsDirty property.
        /// Changes to that property's value raise the PropertyChanged event. 
        /// </summary>
        public bool IsDirty
        {
            get
            {
                return isDirty;
            }

            // Returning early on an equal value means the title is left untouched when the state
            // does not change, and the window is not written.
            set
            {
                if (isDirty == value)
                {
                    return;
                }

                isDirty = value;
                TextEditorWindow.IsDirty = isDirty;

                if (isDirty == true)
                {
                    // TrimEnd removes every trailing asterisk before one is appended, so repeated
                    // marking never stacks them. For example, "a.cfg" becomes "a.cfg*", and
                    // clearing the flag turns it back into "a.cfg". A blank title shows as "Text
                    // Editor*".
                    Title = title.TrimEnd(new[] { '*' }) + "*";
                }
                else
                {
                    Title = title.TrimEnd(new[] { '*' });
                }
            }
        }
        #endregion

        /// <summary>
        /// Created on first access of the property and reused after that, as are the other command
        /// fields below.
        /// </summary>
        private RelayCommand openDocumentCommand;

        /// <summary>
        /// Gets the OpenDocument command.
        /// </summary>
        public RelayCommand OpenDocumentCommand
        {
            get
            {
                return openDocumentCommand
                    ?? (openDocumentCommand = new RelayCommand(
                    () =>
                    {
                        CommonOpenFileDialog cofd = new CommonOpenFileDialog();
                        cofd.ShowPlacesList = true;
                        cofd.EnsurePathExists = true;
                        cofd.Multiselect = false;
                        cofd.Title = "Open";
                        cofd.ShowHiddenItems = false;
                        // Falls back to the user's Documents folder until a file name has set
                        // lastUsedFolder.
                        cofd.InitialDirectory = (string.IsNullOrWhiteSpace(lastUsedFolder) == true) ? Environment.GetFolderPath(Environment.SpecialFolder.Personal) : lastUsedFolder;
                        cofd.EnsureFileExists = true;
                        cofd.IsFolderPicker = false;
                        cofd.Filters.Clear();
                        // The extensions listed in these filters are the same ones the switch
                        // below handles; any other extension reaches the default branch.
                        cofd.Filters.Add(new CommonFileDialogFilter("Text Files", "*.txt;*.cfg;*.ini;*.xml;*.flt;*.fxml;*.pln"));
                        cofd.Filters.Add(new CommonFileDialogFilter("Word Documents", "*.docx"));
                        cofd.Filters.Add(new CommonFileDialogFilter("Web Pages", "*.html;*.htm"));
                        cofd.Filters.Add(new CommonFileDialogFilter("Rich Text Format", "*.rtf"));

                        IntPtr wndHandle = IntPtr.Zero;
                        // The recipient passes the window handle back through the callback while
                        // Send runs. If nothing answers, wndHandle stays IntPtr.Zero.
                        Messenger.Default.Send(new GetTextEditorWindowHandleMessage(this, handle => { wndHandle = handle; }));

                        if (cofd.ShowDialog(wndHandle) == CommonFileDialogResult.Ok)
                        {
                            // Lowercased so that ".TXT" or ".Docx" match the cases below.
                            var fileExtension = Path.GetExtension(cofd.FileName).ToLower();

                            // Stays null for plain text and for unsupported extensions, so the
                            // import block below only runs for Word, HTML and RTF.
                            IDocumentFormatProvider formatProvider = null;
                            switch (fileExtension)
                            {
                                case ".docx":
                                    formatProvider = new DocxFormatProvider();

                                    break;

                                case ".html":
                                case ".htm":
                                    formatProvider = new HtmlFormatProvider();

                                    break;

                                case ".rtf":
                                    formatProvider = new RtfFormatProvider();

                                    break;

                                // Text files are not imported here. The path goes to the view, and
                                // fileFormat becomes Txt so that a later Save writes plain text.
                                // FileName is not changed on this branch or on the Word, HTML and
                                // RTF branches.
                                case ".txt":
                                case ".cfg":
                                case ".ini":
                                case ".xml":
                                case ".flt":
                                case ".fxml":
                                case ".pln":
                                    fileFormat = DocumentFormats.Txt;
                                    Messenger.Default.Send(new ShowTxtFileInEditorMessage(this, cofd.FileName));

                                    break;

                                // Clears FileName, which resets the title and empties
                                // lastUsedFolder only if the name was non-blank before, then tells
                                // the user the extension is not supported.
                                default:
                                    FileName = null;
                                    AlertDialog.Alert(string.Format("Extension {0} is not supported.", fileExtension));
                                    break;
                            }

                            if (formatProvider != null)
                            {
                                try
                                {
                                    RadDocument rd;
                                    // HTML is read into one string before import, and every exact
                                    // "STYLE" is replaced by "style". String.Replace is
                                    // case-sensitive, so "Style" or "style" are left as they are.
                                    if (formatProvider is HtmlFormatProvider)
                                    {
                                        using (var sr = new StreamReader(cofd.FileName))
                                        {
                                            rd = (formatProvider as HtmlFormatProvider).Import(sr.ReadToEnd().Replace("STYLE", "style"));
                                        }
                                    }
                                    else
                                    {
                                        // FileMode.Open throws if the file has gone missing since
                                        // the dialog closed, and that exception lands in the catch
                                        // below.
                                        using (var fileStream = File.Open(cofd.FileName, FileMode.Open, FileAccess.ReadWrite))
                                        {
                                            rd = formatProvider.Import(fileStream);
                                        }
                                    }
                                    // The view receives both the imported document and its path.
                                    Messenger.Default.Send(new ShowRadDocumentInEditorMessage(this, rd, cofd.FileName));
                                }
                                catch
                                {
                                    // Any exception from reading or importing ends here; the file
                                    // stays unopened and nothing else changes.
                                    logger.Trace("Unable to open {0}", cofd.FileName);
                                    AlertDialog.Alert(string.Format("Unable to open {0}", cofd.FileName));
                                }
                            }
                        }
                    }));
            }
        }

        /// <summary>
        /// Starts an empty document without touching fileFormat, so a new document is later saved
        /// in the format of the last opened or saved file.
        /// </summary>
        private RelayCommand newDocumentCommand;

        /// <summary>
        /// Gets the NewDocument. Create a new document
        /// </summary>
        public RelayCommand NewDocumentCommand
        {
            get
            {
                return newDocumentCommand
                    ?? (newDocumentCommand = new RelayCommand(
                    () =>
                    {
                        // Clearing the name resets the title. The message then carries a null
                        // document, and fileName, which is now null, as the path.
                        FileName = null;
                        Messenger.Default.Send<ShowRadDocumentInEditorMessage>(new ShowRadDocumentInEditorMessage(this, null, fileName));
                    }));
            }
        }

        /// <summary>
        /// Writes the current document to fileName in fileFormat, or opens Save As when there is no
        /// file name yet.
        /// </summary>
        private RelayCommand saveDocumentCommand;

        /// <summary>
        /// Gets the SaveDocument command.
        /// </summary>
        public RelayCommand SaveDocumentCommand
        {
            get
            {
                return saveDocumentCommand
                    ?? (saveDocumentCommand = new RelayCommand(
                    () =>
                    {
                        // With an empty parameter, Save As offers all five filters and lets the
                        // chosen filter index set the format.
                        if (string.IsNullOrWhiteSpace(fileName))
                        {
                            SaveDocumentAsCommand.Execute(string.Empty);
                        }
                        else
                        {
                            // The callback stores the view's current document in the field before
                            // the null check on the next line.
                            Messenger.Default.Send(new RequestTextEditorDocumentMessage(this, radDocument => { document = radDocument; }));
                            if (document != null)
                            {
                                IDocumentFormatProvider formatProvider;
                                // Pdf has no case here, so it falls to default. With a null
                                // provider nothing is written and IsDirty keeps its value.
                                switch (fileFormat)
                                {
                                    case DocumentFormats.OpenXml:
                                        formatProvider = new DocxFormatProvider();
                                        break;

                                    case DocumentFormats.Html:
                                        formatProvider = new HtmlFormatProvider();
                                        break;

                                    case DocumentFormats.Rtf:
                                        formatProvider = new RtfFormatProvider();
                                        break;

                                    case DocumentFormats.Txt:
                                        formatProvider = new TxtFormatProvider();
                                        break;

                                    default:
                                        formatProvider = null;
                                        break;
                                }
                                if (formatProvider != null)
                                {
                                    try
                                    {
                                        // The existing file is copied before FileMode.Create
                                        // truncates it. For "C:\a.cfg" the copy is
                                        // "C:\a.cfg.SimLauncherX_Backup.cfg", overwritten on every
                                        // save.
                                        if (File.Exists(fileName))
                                        {
                                            File.Copy(fileName, string.Format("{0}.SimLauncherX_Backup{1}", fileName, Path.GetExtension(fileName)), true);
                                        }
                                        using (var fileStream = File.Open(fileName, FileMode.Create, FileAccess.Write))
                                        {
                                            formatProvider.Export(document, fileStream);
                                        }
                                        // The dirty flag is cleared only after the export returns
                                        // without throwing.
                                        IsDirty = false;
                                    }
                                    catch
                                    {
                                        // A failed backup, open or export all end here; IsDirty
                                        // stays set, so the title keeps its asterisk.
                                        logger.Trace("Unable to save {0}", fileName);
                                        AlertDialog.Alert(string.Format("Unable to save {0}", fileName));
                                    }
                                }
                            }
                        }
                    }));
            }
        }

        /// <summary>
        /// The parameter is "Word", "Pdf", "Html", "Rtf", "Txt" or "" and selects both the dialog
        /// filters and the resulting format.
        /// </summary>
        private RelayCommand<string> saveDocumentAsCommand;

        /// <summary>
        /// Gets the SaveDocumentAs command.
        /// </summary>
        public RelayCommand<string> SaveDocumentAsCommand
        {
            get
            {
                return saveDocumentAsCommand
                    ?? (saveDocumentAsCommand = new RelayCommand<string>(
                    p =>
                    {
                        CommonSaveFileDialog csfd = new CommonSaveFileDialog();
                        csfd.DefaultFileName = string.Empty;

                        // Each named format gets one filter, a default extension and, when a file
                        // is open, a suggested name in the same folder. For example,
                        // "C:\Docs\a.cfg" with "Word" suggests "C:\Docs\a.docx". Any unknown
                        // parameter returns before a dialog is shown.
                        switch (p)
                        {
                            case "Word":
                                csfd.Filters.Add(new CommonFileDialogFilter("Word Documents", "*.docx"));
                                csfd.DefaultExtension = ".docx";
                                if (!string.IsNullOrWhiteSpace(fileName))
                                {
                                    csfd.DefaultFileName = Path.Combine(Path.GetDirectoryName(fileName), Path.GetFileNameWithoutExtension(fileName) + ".docx");
                                }
                                break;

                            case "Pdf":
                                csfd.Filters.Add(new CommonFileDialogFilter("PDF Files", "*.pdf"));
                                csfd.DefaultExtension = ".pdf";
                                if (!string.IsNullOrWhiteSpace(fileName))
                                {
                                    csfd.DefaultFileName = Path.Combine(Path.GetDirectoryName(fileName), Path.GetFileNameWithoutExtension(fileName) + ".pdf");
                                }
                                break;

                            case "Html":
                                csfd.Filters.Add(new CommonFileDialogFilter("Web pages", "*.html;*.htm"));
                                csfd.DefaultExtension = ".html";
                                if (!string.IsNullOrWhiteSpace(fileName))
                                {
                                    csfd.DefaultFileName = Path.Combine(Path.GetDirectoryName(fileName), Path.GetFileNameWithoutExtension(fileName) + ".html");
                                }
                                break;

                            case "Rtf":
                                csfd.Filters.Add(new CommonFileDialogFilter("Rich Text Format", "*.rtf"));
                                csfd.DefaultExtension = ".rtf";
                                if (!string.IsNullOrWhiteSpace(fileName))
                                {
                                    csfd.DefaultFileName = Path.Combine(Path.GetDirectoryName(fileName), Path.GetFileNameWithoutExtension(fileName) + ".rtf");
                                }
                                break;
                            
                            case "Txt":
                                csfd.Filters.Add(new CommonFileDialogFilter("Text Files", "*.txt;*.cfg;*.ini;*.xml"));
                                csfd.DefaultExtension = ".txt";
                                if (!string.IsNullOrWhiteSpace(fileName))
                                {
                                    csfd.DefaultFileName = Path.Combine(Path.GetDirectoryName(fileName), Path.GetFileNameWithoutExtension(fileName) + ".txt");
                                }
                                break;

                            // No default name is suggested here; the format comes from the
                            // selected filter index after the dialog closes.
                            case "":
                                csfd.Filters.Add(new CommonFileDialogFilter("Text Files", "*.txt;*.cfg;*.ini;*.xml;*.flt;*.fxml;*.pln"));
                                csfd.Filters.Add(new CommonFileDialogFilter("Word Documents", "*.docx"));
                                csfd.Filters.Add(new CommonFileDialogFilter("PDF Files", "*.pdf"));
                                csfd.Filters.Add(new CommonFileDialogFilter("Web pages", "*.html;*.htm"));
                                csfd.Filters.Add(new CommonFileDialogFilter("Rich Text Format", "*.rtf"));
                                break;

                            default:
                                return;
                        }

                        // Starts in the current file's folder, otherwise in the user's Documents
                        // folder; lastUsedFolder is not consulted here.
                        if (!string.IsNullOrWhiteSpace(fileName))
                        {
                            csfd.InitialDirectory = Path.GetDirectoryName(fileName);
                        }
                        else
                        {
                            csfd.InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
                        }
                        csfd.Title = "Save As";

                        IntPtr wndHandle = IntPtr.Zero;
                        // Same handle request as in Open; the handle stays IntPtr.Zero when no
                        // recipient answers.
                        Messenger.Default.Send(new GetTextEditorWindowHandleMessage(this, handle => { wndHandle = handle; }));

                        if (csfd.ShowDialog(wndHandle) == CommonFileDialogResult.Ok)
                        {
                            if (!string.IsNullOrWhiteSpace(csfd.FileName))
                            {
                                // Kept so that a PDF export can put fileFormat back afterwards.
                                var currentFileFormat = fileFormat;
                                switch (p)
                                {
                                    case "Word":
                                        fileFormat = DocumentFormats.OpenXml;
                                        break;

                                    case "Pdf":
                                        fileFormat = DocumentFormats.Pdf;
                                        break;

                                    case "Html":
                                        fileFormat = DocumentFormats.Html;
                                        break;

                                    case "Rtf":
                                        fileFormat = DocumentFormats.Rtf;
                                        break;

                                    case "Txt":
                                        fileFormat = DocumentFormats.Txt;
                                        break;

                                    case "":
                                        // The code maps index 0 to Txt, 1 to OpenXml, 2 to Pdf, 3
                                        // to Html and 4 to Rtf. Any other index leaves fileFormat
                                        // as it was before the dialog.
                                        switch (csfd.SelectedFileTypeIndex)
                                        {
                                            case 0:
                                                fileFormat = DocumentFormats.Txt;
                                                break;

                                            case 1:
                                                fileFormat = DocumentFormats.OpenXml;
                                                break;

                                            case 2:
                                                fileFormat = DocumentFormats.Pdf;
                                                break;

                                            case 3:
                                                fileFormat = DocumentFormats.Html;
                                                break;

                                            case 4:
                                                fileFormat = DocumentFormats.Rtf;
                                                break;
                                        }
                                        break;
                                }
                                // Every format except PDF makes the chosen path the current file
                                // and saves through SaveDocumentCommand, so the title and backup
                                // rules apply there. A PDF is written here instead, and FileName
                                // and the format Save writes it in do not change.
                                if (fileFormat != DocumentFormats.Pdf)
                                {
                                    // Because FileName is non-blank when Save runs, Save writes
                                    // the file directly rather than coming back to Save As.
                                    FileName = csfd.FileName;
                                    SaveDocumentCommand.Execute(null);
                                }
                                else
                                {
                                    // Restored first, so the next plain Save still uses the
                                    // earlier format for the current file.
                                    fileFormat = currentFileFormat;
                                    var formatProvider = new PdfFormatProvider();
                                    try
                                    {
                                        if (File.Exists(csfd.FileName))
                                        {
                                            File.Copy(csfd.FileName, string.Format("{0}.SimLauncherX_Backup{1}", csfd.FileName, Path.GetExtension(csfd.FileName)), true);
                                        }
                                        // FileMode.Create creates or truncates the target before
                                        // the document is requested. If the view returns no
                                        // document, the file is left empty.
                                        using (var fileStream = File.Open(csfd.FileName, FileMode.Create, FileAccess.Write, FileShare.ReadWrite))
                                        {
                                            Messenger.Default.Send(new RequestTextEditorDocumentMessage(this, radDocument => { document = radDocument; }));
                                            if (document != null)
                                            {
                                                formatProvider.Export(document, fileStream);
                                            }
                                        }
                                    }
                                    catch
                                    {
                                        // Errors from the backup, the open or the PDF export are
                                        // logged and shown; FileName and IsDirty are not touched.
                                        logger.Trace("Unable to save {0} to PDF", fileName);
                                        AlertDialog.Alert(string.Format("Unable to save {0} to PDF", fileName));
                                    }
                                }
                            }
                        }
                    }));
            }
        }

        /// <summary>
        /// Clears the current file and gives the view an empty document.
        /// </summary>
        private RelayCommand closeDocumentCommand;

        /// <summary>
        /// Gets the CloseDocument command.
        /// </summary>
        public RelayCommand CloseDocumentCommand
        {
            get
            {
                return closeDocumentCommand
                    ?? (closeDocumentCommand = new RelayCommand(
                    () =>
                    {
                        // Resets the title through the FileName setter. Unlike New, the message
                        // carries an empty string rather than null as the path.
                        FileName = null;
                        Messenger.Default.Send<ShowRadDocumentInEditorMessage>(new ShowRadDocumentInEditorMessage(this, null, string.Empty));
                    }));
            }
        }

        /// <summary>
        /// Stores the given document in the same field that the save callbacks fill.
        /// </summary>
        private void OnRadDocument(RadDocument radDocument)
        {
            document = radDocument;
        }
    }
}
