// Stands in for Telerik UI for WPF: RadPdfViewer, its document source, commands and find dialog (Telerik.Windows.Documents.Fixed); it keeps its source, no PDF is read or drawn.
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Telerik.Windows.Controls.FixedDocumentViewersUI.Dialogs;
using Telerik.Windows.Documents.Fixed;
using Telerik.Windows.Documents.Fixed.UI;
using Telerik.Windows.Documents.Fixed.UI.Dialogs;
using Telerik.Windows.Documents.Fixed.UI.Extensibility;

namespace Telerik.Windows.Documents.Fixed
{
    /// <summary>A loaded PDF document; none is loaded here.</summary>
    public class RadFixedDocument
    {
    }

    public class OnExceptionEventArgs : EventArgs
    {
        public OnExceptionEventArgs(Exception exception)
        {
            Exception = exception;
        }

        public Exception Exception { get; private set; }
    }

    public class DocumentChangedEventArgs : EventArgs
    {
    }

    public class PdfDocumentSource
    {
        public PdfDocumentSource(Uri uri)
        {
            Uri = uri;
        }

        public event EventHandler<OnExceptionEventArgs> OnException;

        public Uri Uri { get; private set; }
    }

    public class CommandDescriptor
    {
        public CommandDescriptor(ICommand command)
        {
            Command = command;
        }

        public ICommand Command { get; private set; }
    }

    public class FixedDocumentViewerCommandDescriptors
    {
        public FixedDocumentViewerCommandDescriptors()
        {
            ShowFindDialogCommandDescriptor = new CommandDescriptor(new ShowFindDialogCommand());
        }

        public CommandDescriptor ShowFindDialogCommandDescriptor { get; private set; }

        /// <summary>Shows the find dialog registered with the ExtensibilityManager.</summary>
        private class ShowFindDialogCommand : ICommand
        {
            public event EventHandler CanExecuteChanged
            {
                add { }
                remove { }
            }

            public bool CanExecute(object parameter)
            {
                return ExtensibilityManager.FindDialog != null;
            }

            public void Execute(object parameter)
            {
                if (ExtensibilityManager.FindDialog != null)
                {
                    ExtensibilityManager.FindDialog.ShowDialog();
                }
            }
        }
    }
}

namespace Telerik.Windows.Documents.Fixed.UI
{
    public enum ScaleMode
    {
        Normal,
        FitToWidth,
        FitToPage
    }
}

namespace Telerik.Windows.Documents.Fixed.UI.Dialogs
{
    public interface IFindDialog
    {
        void ShowDialog();
    }
}

namespace Telerik.Windows.Documents.Fixed.UI.Extensibility
{
    public static class ExtensibilityManager
    {
        internal static IFindDialog FindDialog { get; private set; }

        public static void RegisterFindDialog(IFindDialog findDialog)
        {
            FindDialog = findDialog;
        }
    }
}

namespace Telerik.Windows.Controls.FixedDocumentViewersUI.Dialogs
{
    public class FindDialog : RadWindow, IFindDialog
    {
        void IFindDialog.ShowDialog()
        {
            Show();
        }
    }
}

namespace Telerik.Windows.Controls
{
    public class RadPdfViewer : Control
    {
        public static readonly DependencyProperty DocumentSourceProperty =
            DependencyProperty.Register("DocumentSource", typeof(PdfDocumentSource), typeof(RadPdfViewer), new PropertyMetadata(null, OnDocumentSourceChanged));

        private readonly FixedDocumentViewerCommandDescriptors commandDescriptors = new FixedDocumentViewerCommandDescriptors();

        public event EventHandler<DocumentChangedEventArgs> DocumentChanged;

        public PdfDocumentSource DocumentSource
        {
            get { return (PdfDocumentSource)GetValue(DocumentSourceProperty); }
            set { SetValue(DocumentSourceProperty, value); }
        }

        /// <summary>The loaded document: none, as no PDF is read.</summary>
        public RadFixedDocument Document { get; private set; }

        public ScaleMode ScaleMode { get; set; }

        public FixedDocumentViewerCommandDescriptors CommandDescriptors
        {
            get { return commandDescriptors; }
        }

        public void ClearDocument()
        {
            DocumentSource = null;
        }

        private static void OnDocumentSourceChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var viewer = (RadPdfViewer)d;
            if (viewer.DocumentChanged != null)
            {
                viewer.DocumentChanged(viewer, new DocumentChangedEventArgs());
            }
        }
    }
}
