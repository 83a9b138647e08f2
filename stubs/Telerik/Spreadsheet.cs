// Stands in for Telerik UI for WPF: the spreadsheet workbook and its format providers (CSV is read and written for real; XLSX gives an empty workbook and writes nothing).
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using Telerik.Windows.Documents.Spreadsheet.FormatProviders;
using Telerik.Windows.Documents.Spreadsheet.Model;

namespace Telerik.Windows.Documents.Spreadsheet.Model
{
    /// <summary>A workbook; here it holds the rows of cell texts of one sheet.</summary>
    public class Workbook
    {
        private readonly List<string[]> rows = new List<string[]>();

        internal List<string[]> Rows
        {
            get { return rows; }
        }
    }
}

namespace Telerik.Windows.Documents.Spreadsheet.FormatProviders
{
    public interface IWorkbookFormatProvider
    {
        Workbook Import(Stream input);

        void Export(Workbook workbook, Stream output);
    }
}

namespace Telerik.Windows.Documents.Spreadsheet.FormatProviders.OpenXml.Xlsx
{
    public class XlsxFormatProvider : IWorkbookFormatProvider
    {
        public Workbook Import(Stream input)
        {
            return new Workbook();
        }

        public void Export(Workbook workbook, Stream output)
        {
        }
    }
}

namespace Telerik.Windows.Documents.Spreadsheet.FormatProviders.TextBased.Csv
{
    public class CsvSettings
    {
        public CsvSettings()
        {
            Delimiter = ',';
        }

        public char Delimiter { get; set; }

        /// <summary>The first row names the columns; it is kept as the first row of the workbook.</summary>
        public bool HasHeaderRow { get; set; }
    }

    public class CsvFormatProvider : IWorkbookFormatProvider
    {
        private const char QuoteChar = '"';
        private readonly CsvSettings settings = new CsvSettings();

        public CsvSettings Settings
        {
            get { return settings; }
        }

        public Workbook Import(Stream input)
        {
            var workbook = new Workbook();
            var row = new List<string>();
            var cell = new StringBuilder();
            bool quoted = false;
            string text;
            using (var reader = new StreamReader(input, Encoding.UTF8, true, 1024, true))
            {
                text = reader.ReadToEnd();
            }

            for (int i = 0; i < text.Length; i++)
            {
                char c = text[i];
                if (quoted)
                {
                    if (c == QuoteChar && i + 1 < text.Length && text[i + 1] == QuoteChar)
                    {
                        cell.Append(c);
                        i++;
                    }
                    else if (c == QuoteChar)
                    {
                        quoted = false;
                    }
                    else
                    {
                        cell.Append(c);
                    }
                }
                else if (c == QuoteChar)
                {
                    quoted = true;
                }
                else if (c == settings.Delimiter)
                {
                    row.Add(cell.ToString());
                    cell.Clear();
                }
                else if (c == '\n' || c == '\r')
                {
                    if (c == '\r' && i + 1 < text.Length && text[i + 1] == '\n')
                    {
                        i++;
                    }

                    row.Add(cell.ToString());
                    cell.Clear();
                    workbook.Rows.Add(row.ToArray());
                    row.Clear();
                }
                else
                {
                    cell.Append(c);
                }
            }

            if (cell.Length > 0 || row.Count > 0)
            {
                row.Add(cell.ToString());
                workbook.Rows.Add(row.ToArray());
            }

            return workbook;
        }

        public void Export(Workbook workbook, Stream output)
        {
            using (var writer = new StreamWriter(output, new UTF8Encoding(false), 1024, true))
            {
                foreach (string[] row in workbook.Rows)
                {
                    writer.WriteLine(string.Join(settings.Delimiter.ToString(), row.Select(Quote)));
                }
            }
        }

        private string Quote(string cell)
        {
            string quote = QuoteChar.ToString();
            bool needsQuotes = cell.IndexOfAny(new[] { settings.Delimiter, QuoteChar, '\r', '\n' }) >= 0;
            return needsQuotes ? quote + cell.Replace(quote, quote + quote) + quote : cell;
        }
    }
}
