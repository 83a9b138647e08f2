// Stands in for Telerik UI for WPF: the rich text document model and its format providers (plain text is read and written for real; DOCX, RTF, HTML and PDF give empty documents and write nothing) and RadRichTextBox.
using System;
using System.IO;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using Telerik.Windows.Documents.FormatProviders;
using Telerik.Windows.Documents.Model;

namespace Telerik.Windows.Documents.Model
{
    /// <summary>A document; here it holds its plain text.</summary>
    public class RadDocument
    {
        public RadDocument()
        {
            Text = string.Empty;
        }

        internal string Text { get; set; }
    }
}

namespace Telerik.Windows.Documents.FormatProviders
{
    public interface IDocumentFormatProvider
    {
        RadDocument Import(Stream input);

        void Export(RadDocument document, Stream output);
    }

    /// <summary>A provider of a format the stand-in cannot read or write: it reads an empty document and writes nothing.</summary>
    public abstract class UnreadableFormatProvider : IDocumentFormatProvider
    {
        public RadDocument Import(Stream input)
        {
            return new RadDocument();
        }

        public void Export(RadDocument document, Stream output)
        {
        }
    }
}

namespace Telerik.Windows.Documents.FormatProviders.Txt
{
    public class TxtFormatProvider : IDocumentFormatProvider
    {
        public RadDocument Import(Stream input)
        {
            using (var reader = new StreamReader(input, Encoding.UTF8, true, 1024, true))
            {
                return new RadDocument { Text = reader.ReadToEnd() };
            }
        }

        public void Export(RadDocument document, Stream output)
        {
            using (var writer = new StreamWriter(output, new UTF8Encoding(false), 1024, true))
            {
                writer.Write(document.Text);
            }
        }
    }
}

namespace Telerik.Windows.Documents.FormatProviders.Html
{
    public class HtmlImportSettings
    {
        public bool UseDefaultStylesheetForFontProperties { get; set; }
    }

    public class HtmlFormatProvider : UnreadableFormatProvider
    {
        public HtmlImportSettings ImportSettings { get; set; }

        public RadDocument Import(string input)
        {
            return new RadDocument();
        }
    }
}

namespace Telerik.Windows.Documents.FormatProviders.OpenXml.Docx
{
    public class DocxFormatProvider : UnreadableFormatProvider
    {
    }
}

namespace Telerik.Windows.Documents.FormatProviders.Rtf
{
    public class RtfFormatProvider : UnreadableFormatProvider
    {
    }
}

namespace Telerik.Windows.Documents.FormatProviders.Pdf
{
    public class PdfFormatProvider : UnreadableFormatProvider
    {
    }
}

namespace Telerik.Windows.Controls
{
    public class RadRichTextBox : Control
    {
        /// <summary>Starts with an empty document.</summary>
        public RadRichTextBox()
        {
            Document = new RadDocument();
        }

        public static readonly DependencyProperty DocumentProperty =
            DependencyProperty.Register("Document", typeof(RadDocument), typeof(RadRichTextBox));

        public RadDocument Document
        {
            get { return (RadDocument)GetValue(DocumentProperty); }
            set { SetValue(DocumentProperty, value); }
        }

        /// <summary>Raised when the user edits the document (never here: nothing edits it).</summary>
        public event EventHandler DocumentContentChanged;
    }
}
