using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using IniParser;
using IniParser.Model;
using IniParser.Model.Formatting;
using IniParser.Parser;

namespace DorneZa.Utilities.IniParser
{
    /// <summary>
    /// Reads and writes the simulator's INI files (fsx.cfg, scenery.cfg, aircraft.cfg, .FLT ...)
    /// with the settings those files need, over the model of ini-parser (IniParser.Model).
    /// </summary>
    public class FileIniParser : FileIniDataParser
    {
        public FileIniParser()
            : this(string.Empty)
        {
        }

        /// <summary>
        /// An empty commentDelimiter keeps the parser's own: whole lines starting with ';'. Any
        /// other is a regex, such as "(;|//|^_|^-)", and the rest of the line from its match on
        /// is a comment.
        /// </summary>
        public FileIniParser(string commentDelimiter)
            : base(new IniDataParser())
        {
            var configuration = Parser.Configuration;
            configuration.CaseInsensitive = true;
            configuration.AllowDuplicateKeys = true;
            configuration.AllowDuplicateSections = true;
            configuration.SkipInvalidLines = true;
            configuration.AssigmentSpacer = string.Empty;
            configuration.NewLineStr = "\r\n";
            if (!string.IsNullOrEmpty(commentDelimiter))
            {
                configuration.CommentRegex = new Regex(commentDelimiter + ".*");
            }
        }

        /// <summary>
        /// Writes data to path in the encoding the file already has (ANSI for a new file). With
        /// makeBackup the file as it was before the first save is kept as
        /// "path.SimLauncherX_Backup.ext".
        /// </summary>
        public void SaveFile(string path, IniData data, bool makeBackup)
        {
            var encoding = FileEncoding(path);
            if (makeBackup)
            {
                BackupFile(path);
            }
            File.WriteAllText(path, data.ToString(new DefaultIniDataFormatter(Parser.Configuration)), encoding);
        }

        public static void BackupFile(string path)
        {
            string backupPath = string.Format(@"{0}.SimLauncherX_Backup{1}", path, Path.GetExtension(path));
            if (File.Exists(path) && !File.Exists(backupPath))
            {
                File.Copy(path, backupPath);
            }
        }

        /// <summary>
        /// The encoding given by the byte order mark of the file, or ANSI.
        /// </summary>
        public static Encoding FileEncoding(string path)
        {
            if (!File.Exists(path))
            {
                return Encoding.Default;
            }
            using (var reader = new StreamReader(path, Encoding.Default, true))
            {
                reader.Peek();
                return reader.CurrentEncoding;
            }
        }
    }
}
