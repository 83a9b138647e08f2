/*
 * Lets the user pick a .jpg, .png or .bmp file through a common open dialog and publishes the
 * chosen path to the rest of the application. The command runs the dialog, checks the extension
 * and then assigns FileName. The FileName setter broadcasts a ShowImageMessage and updates
 * DocumentLoaded. The folder of the accepted file becomes the start folder for the next dialog.
 */
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Messaging;
using DorneZa.SimLauncherX.Common;
using DorneZa.SimLauncherX.Messages;
using Microsoft.WindowsAPICodePack.Dialogs;
using NLog;
using System;
using System.IO;
using System.Windows;

namespace DorneZa.SimLauncherX.ViewModel
{
    public class ImageViewModel : ViewModelBase
    {
        /// <summary>
        /// Start folder for the next open dialog. It stays empty until a file is accepted, and
        /// while empty the dialog falls back to the user's Personal folder.
        /// </summary>
        private string lastUsedFolder = string.Empty;

        private string fileName;

        public string FileName
        {
            get { return fileName; }
            set
            {
                if (fileName == value) return;
                fileName = value;

                // Sent on every real change, including a change to null or blank, so listeners
                // also hear when the image is cleared. DocumentLoaded then follows whether the new
                // name is non-blank.
                Messenger.Default.Send(new ShowImageMessage(this, fileName));
                DocumentLoaded = !String.IsNullOrWhiteSpace(fileName);
            }
        }

        public const string DocumentLoadedPropertyName = "DocumentLoaded";
        private bool documentLoaded = false;

        public bool DocumentLoaded
        {
            get { return documentLoaded; }
            set
            {
                if (documentLoaded == value) return;
                RaisePropertyChanging(DocumentLoadedPropertyName);
                documentLoaded = value;
                RaisePropertyChanged(DocumentLoadedPropertyName);
            }
        }

        private RelayCommand openDocumentCommand;
        /// <summary>
        /// The OpenDocument Command.
        /// </summary>
        public RelayCommand OpenDocumentCommand
        {
            get
            {
                // Created once on first read and reused, so every binding shares the same command
                // instance.
                return openDocumentCommand
                    ?? (openDocumentCommand = new RelayCommand(() =>
                        {
                            CommonOpenFileDialog dialog = new CommonOpenFileDialog();
                            dialog.ShowPlacesList = true;
                            dialog.EnsurePathExists = true;
                            dialog.Multiselect = false;
                            dialog.Title = "Open";
                            dialog.ShowHiddenItems = false;
                            dialog.InitialDirectory = string.IsNullOrWhiteSpace(lastUsedFolder) ? Environment.GetFolderPath(Environment.SpecialFolder.Personal) : lastUsedFolder;
                            dialog.EnsureFileExists = true;
                            dialog.IsFolderPicker = false;
                            dialog.Filters.Clear();
                            dialog.Filters.Add(new CommonFileDialogFilter("JPG Files", "*.jpg"));
                            dialog.Filters.Add(new CommonFileDialogFilter("PNG Files", "*.png"));
                            dialog.Filters.Add(new CommonFileDialogFilter("BMP Files", "*.bmp"));

                            IntPtr wndHandle = new IntPtr();
                            // The handle stays zero unless a recipient invokes the callback while
                            // Send runs. Whatever value it holds is passed to ShowDialog as the
                            // parent window handle.
                            Messenger.Default.Send(new GetMainWindowHandleMessage(this, (handle) => { wndHandle = handle; }));

                            if (dialog.ShowDialog(wndHandle) == CommonFileDialogResult.Ok)
                            {
                                // Determine extension
                                string ext = Path.GetExtension(dialog.FileName).ToLower();
                                // Repeats the filter rule on the chosen path without regard to
                                // case. Any other extension shows an alert and returns, leaving
                                // FileName and lastUsedFolder unchanged.
                                if (ext.ToLower() != ".png" && ext.ToLower() != ".bmp" && ext.ToLower() != ".jpg")
                                {
                                    AlertDialog.Alert("Only .jpg, .png or .bmp files can be opened");
                                    return;
                                }

                                FileName = dialog.FileName;
                                // Reads the field the setter just assigned, so choosing
                                // C:\Pictures\a.png makes C:\Pictures the next start folder.
                                this.lastUsedFolder = !String.IsNullOrWhiteSpace(fileName) ? Path.GetDirectoryName(fileName) : String.Empty;
                            }
                        }));
            }
        }
    }
}
