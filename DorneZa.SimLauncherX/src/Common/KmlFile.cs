using System.IO;
using System.Linq;
using Telerik.Windows.Zip;

namespace DorneZa.SimLauncherX.Common
{
    /// <summary>
    /// Opens the KML the map reads: a .kml file, or the first .kml entry of a .kmz archive.
    /// </summary>
    public static class KmlFile
    {
        /// <summary>
        /// The KML read into memory, or null for another extension or a .kmz without a .kml entry.
        /// </summary>
        public static Stream Open(string fileName)
        {
            var extension = Path.GetExtension(fileName).ToLower();
            if (extension == ".kml")
            {
                return new MemoryStream(File.ReadAllBytes(fileName));
            }

            if (extension != ".kmz")
            {
                return null;
            }

            using (var package = ZipPackage.OpenFile(fileName, FileAccess.Read))
            {
                var entry = package.ZipPackageEntries.FirstOrDefault(x => Path.GetExtension(x.FileNameInZip).ToLower() == ".kml");
                if (entry == null)
                {
                    return null;
                }

                var memory = new MemoryStream();
                using (var stream = entry.OpenInputStream())
                {
                    stream.CopyTo(memory);
                }
                memory.Position = 0;
                return memory;
            }
        }
    }
}
