// Stands in for Telerik UI for WPF: Telerik.Windows.Zip (ZipArchive, ZipPackage), handed on to System.IO.Compression.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;

namespace Telerik.Windows.Zip
{
    public class ZipArchive : IDisposable
    {
        private readonly System.IO.Compression.ZipArchive archive;

        public ZipArchive(Stream stream)
        {
            archive = new System.IO.Compression.ZipArchive(stream, ZipArchiveMode.Read, true);
        }

        /// <summary>The entry of that full name, or null.</summary>
        public ZipArchiveEntry GetEntry(string entryName)
        {
            System.IO.Compression.ZipArchiveEntry entry = archive.GetEntry(entryName);
            return entry == null ? null : new ZipArchiveEntry(entry);
        }

        public void Dispose()
        {
            archive.Dispose();
        }
    }

    public class ZipArchiveEntry
    {
        internal ZipArchiveEntry(System.IO.Compression.ZipArchiveEntry entry)
        {
            Entry = entry;
        }

        internal System.IO.Compression.ZipArchiveEntry Entry { get; private set; }
    }

    /// <summary>A zip file opened for reading, with its entries.</summary>
    public class ZipPackage : IDisposable
    {
        private readonly System.IO.Compression.ZipArchive archive;

        private ZipPackage(System.IO.Compression.ZipArchive archive)
        {
            this.archive = archive;
            ZipPackageEntries = archive.Entries.Select(e => new ZipPackageEntry(e)).ToList();
        }

        public IList<ZipPackageEntry> ZipPackageEntries { get; private set; }

        public static ZipPackage OpenFile(string fileName, FileAccess access)
        {
            ZipArchiveMode mode = access == FileAccess.Read ? ZipArchiveMode.Read : ZipArchiveMode.Update;
            return new ZipPackage(ZipFile.Open(fileName, mode));
        }

        public void Dispose()
        {
            archive.Dispose();
        }
    }

    public class ZipPackageEntry
    {
        private readonly System.IO.Compression.ZipArchiveEntry entry;

        internal ZipPackageEntry(System.IO.Compression.ZipArchiveEntry entry)
        {
            this.entry = entry;
        }

        public string FileNameInZip
        {
            get { return entry.FullName; }
        }

        public Stream OpenInputStream()
        {
            return entry.Open();
        }
    }
}

namespace Telerik.Windows.Zip.Extensions
{
    public static class ZipArchiveEntryExtensions
    {
        public static void ExtractToFile(this ZipArchiveEntry source, string destinationFileName, bool overwrite)
        {
            System.IO.Compression.ZipFileExtensions.ExtractToFile(source.Entry, destinationFileName, overwrite);
        }
    }
}
