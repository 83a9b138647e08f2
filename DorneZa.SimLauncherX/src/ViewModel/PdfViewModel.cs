using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Messaging;
using DorneZa.SimLauncherX.Messages;

namespace DorneZa.SimLauncherX.ViewModel
{
    /// <summary>
    /// State of the PDF viewer pane: the file PdfView shows (kept for reloading) and whether the
    /// viewer holds a document.
    /// </summary>
    public class PdfViewModel : ViewModelBase
    {
        /// <summary>
        /// The <see cref="FileName" /> property's name.
        /// </summary>
        public const string FileNamePropertyName = "FileName";

        private string fileName;

        /// <summary>
        /// Sets and gets the FileName property.
        /// </summary>
        public string FileName
        {
            get
            {
                return fileName;
            }
            set
            {
                if (fileName == value)
                {
                    return;
                }

                RaisePropertyChanging(FileNamePropertyName);
                fileName = value;
                RaisePropertyChanged(FileNamePropertyName);
            }
        }

        /// <summary>
        /// The <see cref="PdfDocumentLoaded" /> property's name.
        /// </summary>
        public const string PdfDocumentLoadedPropertyName = "PdfDocumentLoaded";

        private bool pdfDocumentLoaded;

        /// <summary>
        /// Sets and gets the PdfDocumentLoaded property.
        /// </summary>
        public bool PdfDocumentLoaded
        {
            get
            {
                return pdfDocumentLoaded;
            }
            set
            {
                if (pdfDocumentLoaded == value)
                {
                    return;
                }

                RaisePropertyChanging(PdfDocumentLoadedPropertyName);
                pdfDocumentLoaded = value;
                RaisePropertyChanged(PdfDocumentLoadedPropertyName);
            }
        }

        private RelayCommand reloadCommand;

        /// <summary>
        /// Reopens the file PdfView shows (it keeps the name here).
        /// </summary>
        public RelayCommand ReloadCommand
        {
            get
            {
                return reloadCommand
                    ?? (reloadCommand = new RelayCommand(
                        () => Messenger.Default.Send(new ReloadPdfMessage(this)),
                        () => !string.IsNullOrWhiteSpace(fileName)));
            }
        }

        private RelayCommand findCommand;

        /// <summary>
        /// Opens the viewer's find dialog on the loaded document.
        /// </summary>
        public RelayCommand FindCommand
        {
            get
            {
                return findCommand
                    ?? (findCommand = new RelayCommand(
                        () => Messenger.Default.Send(new FindInPdfMessage(this)),
                        () => pdfDocumentLoaded));
            }
        }
    }
}
