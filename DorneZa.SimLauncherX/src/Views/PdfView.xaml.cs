/*
 * Hosts a PDF viewer driven by messenger messages. A show message loads a file by path, a reload
 * message clears the viewer and shows the view model's current file again, and a find message
 * opens the find dialog. Loading sets PdfDocumentLoaded to false, the document-changed handler
 * sets it to true once a document exists, and unloading resets it. Every show also sends a pane
 * header naming the file.
 */
using System;
using System.IO;
using System.Windows;
using System.Windows.Input;
using System.Windows.Controls;
using GalaSoft.MvvmLight.Messaging;
using DorneZa.SimLauncherX.Common;
using DorneZa.SimLauncherX.Messages;
using DorneZa.SimLauncherX.ViewModel;
using NLog;
using Telerik.Windows.Documents.Fixed;
using Telerik.Windows.Documents.Fixed.UI.Dialogs;
using Telerik.Windows.Documents.Fixed.UI.Extensibility;
using Telerik.Windows.Controls.FixedDocumentViewersUI.Dialogs;

namespace DorneZa.SimLauncherX.Views
{
	public partial class PdfView
	{
		private static Logger logger = LogManager.GetCurrentClassLogger();

		public PdfViewModel Vm => (PdfViewModel)DataContext;
		private Stream pdfStream;

		public PdfView()
		{
			// Designer error fix without changing the Blend project
			if (Application.Current == null)
				new Application();
			// The find dialog is owned by and centred on the main window when that window is
			// visible; otherwise it is centred on the screen.
			Window xOwner = null;
			WindowStartupLocation xLocation;
			if (Application.Current.MainWindow != null && Application.Current.MainWindow.IsVisible)
			{
				xOwner = Application.Current.MainWindow;
				xLocation = WindowStartupLocation.CenterOwner;
			}
			else
				xLocation = WindowStartupLocation.CenterScreen;
			ExtensibilityManager.RegisterFindDialog(new FindDialog { Owner = xOwner, WindowStartupLocation = xLocation });
			Messenger.Default.Register<ShowPdfMessage>(this, ShowPdf);
			// Clearing first means the same file name is loaded afresh instead of leaving the old
			// document in place.
			Messenger.Default.Register<ReloadPdfMessage>(this, message =>
			{
				pdfViewer.ClearDocument();
				if (Vm != null)
					ShowPdf(new ShowPdfMessage(this, Vm.FileName));
			});
			Messenger.Default.Register<FindInPdfMessage>(this, message => { pdfViewer.CommandDescriptors.ShowFindDialogCommandDescriptor.Command.Execute(null); });
			InitializeComponent();
		}

		private void tbCurrentPageKeyDown(object sender, KeyEventArgs e)
		{
			var xTextBox = sender as TextBox;
			// Return pushes the typed page text to its binding source at once.
			if (xTextBox != null && e.Key == Key.Return)
				xTextBox.GetBindingExpression(TextBox.TextProperty).UpdateSource();
		}

		public void ShowPdf(ShowPdfMessage message)
		{
			if (message == null)
				return;

			if (Vm != null)
				Vm.FileName = message.FileName;
			try
			{
				if (string.IsNullOrWhiteSpace(message.FileName))
				{
					pdfViewer.ClearDocument();
					Vm.PdfDocumentLoaded = false;
				}
				else
				{
					// RelativeOrAbsolute accepts both kinds of path; a malformed one throws and
					// lands in the catch below, which logs and alerts instead of failing.
					pdfViewer.DocumentSource = new PdfDocumentSource(new Uri(message.FileName, UriKind.RelativeOrAbsolute));
					// Load errors raised later by this document source are only logged at Trace
					// level.
					pdfViewer.DocumentSource.OnException += DocumentSourceOnException;
					Vm.PdfDocumentLoaded = false;
				}
			}
			catch (Exception xException)
			{
				logger.Trace($"Unable to open PDF file {message.FileName}", xException);
				AlertDialog.Alert($"Unable to open PDF file {message.FileName}");
			}
			// Sent even after a failed load, e.g. charts\approach.pdf gives "PDF Viewer -
			// approach.pdf" and an empty name gives just "PDF Viewer".
			Messenger.Default.Send(new PaneHeaderMessage(this, PaneTypes.PdfViewer, "PDF Viewer" + (!string.IsNullOrWhiteSpace(message.FileName) ? " - " + System.IO.Path.GetFileName(message.FileName) : string.Empty)));
		}

		private void DocumentSourceOnException(object sender, OnExceptionEventArgs e)
		{
			logger.Trace("PDF error", e.Exception);
		}

		private void pdfViewerUnloaded(object sender, RoutedEventArgs e)
		{
			if (Vm != null)
				Vm.PdfDocumentLoaded = false;
		}

		private void pdfViewerDocumentChanged(object sender, Telerik.Windows.Documents.Fixed.DocumentChangedEventArgs e)
		{
			Vm.PdfDocumentLoaded = pdfViewer.Document != null;
			// The scale is reset to fit the width for each new document.
			pdfViewer.ScaleMode = Telerik.Windows.Documents.Fixed.UI.ScaleMode.FitToWidth;
		}
	}
}
