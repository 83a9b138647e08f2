// Stands in for Telerik UI for WPF: the rich text document model (sections, paragraphs, images) and its format providers (plain text is read and written for real; DOCX, RTF, HTML and PDF give empty documents and write nothing) and RadRichTextBox.
using System;
using System.Collections.ObjectModel;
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

        public Collection<Section> Sections { get; } = new Collection<Section>();
    }

    public abstract class Block
    {
    }

    public abstract class Inline
    {
    }

    public class Section
    {
        public Collection<Block> Blocks { get; } = new Collection<Block>();
    }

    public class Paragraph : Block
    {
        public Collection<Inline> Inlines { get; } = new Collection<Inline>();
    }

    /// <summary>An image in the text; it keeps the image's bytes, size and format.</summary>
    public class ImageInline : Inline
    {
        public ImageInline(Stream imageSource, Size size, string extension)
        {
            var bytes = new MemoryStream();
            imageSource.CopyTo(bytes);
            ImageBytes = bytes.ToArray();
            Size = size;
            Extension = extension;
        }

        public byte[] ImageBytes { get; private set; }

        public Size Size { get; private set; }

        public string Extension { get; private set; }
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
