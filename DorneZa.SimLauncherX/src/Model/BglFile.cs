/*
 * Reads a bgl file through a memory-mapped view. The constructor checks the header and reads the
 * section table, keeping only supported kinds. Each kept section parses its own data, the results
 * are merged into the inherited lists, and airports then get region, country, state and city from
 * the first name list found. Static helpers used by section and record code turn raw values into
 * coordinates, altitudes, ICAO codes and strings, and walk sub-records.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.MemoryMappedFiles;
using System.Security;
using System.Text;
using System.Linq;

using NLog;

using DorneZa.Utilities;

namespace DorneZa.SimLauncherX.Model
{
    public class BglFile : BglCollection
    {
        #region Properties

        #region IcaoChars

        /// <summary>
        /// Maps one base-38 digit from IcaoDecode to a character: 0 and 1 are blanks, 2 to 11 are
        /// the digits 0 to 9 and 12 to 37 are A to Z, so the 38 entries cover every remainder of a
        /// division by 38.
        /// </summary>
        public static char[] IcaoChars = {    ' ',    ' ',   '0',   '1',   '2',   '3',   '4',   '5',   '6',
                                              '7',    '8',   '9',   'A',   'B',   'C',   'D',   'E',   'F',
                                              'G',    'H',   'I',   'J',   'K',   'L',   'M',   'N',   'O',
                                              'P',    'Q',   'R',   'S',   'T',   'U',   'V',   'W',   'X',
                                              'Y',    'Z'};
        #endregion

        #region Sections

        private List<BglSection> sections = new List<BglSection>();

        public List<BglSection> Sections
        {
            get
            {
                return sections;
            }

            set
            {
                sections = value;
            }
        }

        #endregion

        #region HasErrors

        /// <summary>
        /// Set only by the constructor's catch blocks; it stays false when the file is skipped for
        /// a wrong header or an empty section table.
        /// </summary>
        public Boolean HasErrors
        {
            get;
            set;
        }
        #endregion
        #endregion

        #region Methods

        #region Constructors
        private static Logger logger = LogManager.GetCurrentClassLogger();

        public BglFile()
        {
        }

        /// <summary>
        /// No exception escapes: errors are logged, HasErrors is set and the object keeps whatever
        /// was merged before the failure. The mapped file and its view are disposed when parsing
        /// ends.
        /// </summary>
        public BglFile(String fileName)
        {
            try
            {
                using (MemoryMappedFile mmf = MemoryMappedFile.CreateFromFile(fileName, FileMode.Open))
                using (BinaryReader reader = new BinaryReader(mmf.CreateViewStream()))
                {
                    // Check for BGL format
                    if (reader.ReadInt16() != 0x0201)
                    {
                        return;
                    }

                    // Skip 2 bytes (padding)
                    Skip(reader, 2);

                    // Get remaining header size
                    Int32 headerSize = reader.ReadInt32();

                    // Skip 12 bytes (unknown values)
                    Skip(reader, 12);

                    // Get number of sections
                    Int32 numberSections = reader.ReadInt32();
                    // An empty section table ends parsing with nothing read. Otherwise the skip
                    // below subtracts the 24 bytes read so far (2+2+4+12+4), leaving the reader at
                    // position headerSize; for example 56 skips 32 more bytes and the table starts
                    // at byte 56.
                    if (numberSections == 0)
                        return;

                    // Skip remaining headers
                    Skip(reader, headerSize - 24);

                    BglSectionTypes sectionType;
                    // Every table entry takes 20 bytes: the 4-byte type plus 16 more, read as 4
                    // skipped bytes and three values for kept sections or skipped whole for the
                    // rest, so the reader stays aligned on either branch.
                    for (Int32 i = 0; i < numberSections; i++)
                    {
                        Type enumType = typeof(BglSectionTypes);
                        Int32 e = reader.ReadInt32();
                        sectionType = (BglSectionTypes)e;
                        // Values not defined in BglSectionTypes, and the GeoPol, Scenery, Mdl and
                        // ExclusionRectangle kinds, are dropped without creating a BglSection.
                        if (Enum.IsDefined(enumType, (BglSectionTypes)e) && sectionType != BglSectionTypes.GeoPol && sectionType != BglSectionTypes.Scenery && sectionType != BglSectionTypes.Mdl && sectionType != BglSectionTypes.ExclusionRectangle)
                        {
                            BglSection section = new BglSection();
                            section.SectionType = sectionType;

                            Skip(reader, 4);

                            section.NrSubSections = reader.ReadInt32();
                            section.Offset = reader.ReadInt32();
                            section.HeaderSize = reader.ReadInt32();


                            sections.Add(section);
                        }
                        else
                        {
                            Skip(reader, 16);
                        }
                    }

                    // Sections are parsed in table order once the whole table is read, each
                    // Process call seeking to its own offset. Children's lists are nulled after
                    // merging, so the objects are reached through this file's lists instead of
                    // also through each section's.
                    foreach (BglSection s in sections)
                    {
                        try
                        {
                            s.Process(reader, fileName);

                            airports.AddRange(s.Airports);
                            vors.AddRange(s.Vors);
                            ilss.AddRange(s.Ilss);
                            ndbs.AddRange(s.Ndbs);
                            markers.AddRange(s.Markers);
                            boundaries.AddRange(s.Boundaries);
                            waypoints.AddRange(s.Waypoints);

                            s.Airports = null;
                            s.Vors = null;
                            s.Ilss = null;
                            s.Ndbs = null;
                            s.Markers = null;
                            s.Boundaries = null;
                            s.Waypoints = null;

                        }
                        catch (Exception ex)
                        {
                            logger.Trace(String.Format("Error processing bgl file {0}", fileName), ex);
                            // The wrapped exception reaches this constructor's outer catch, so
                            // sections after the failing one are not parsed.
                            throw new Exception(String.Format("Error processing bgl file {0}", fileName), ex);
                        }
                    }


                    // Runs after every section is merged so all airports are present. Only the
                    // first NameList section and, in it, the first subsection with a non-empty
                    // IcaoNameList are used. Airports whose IcaoId is not a key keep their current
                    // values.
                    BglSection namelistSection = sections.FirstOrDefault(s => s.SectionType == BglSectionTypes.NameList);
                    if (namelistSection != null)
                    {
                        BglSubSection namelistSubSection = namelistSection.SubSections.FirstOrDefault(ss => ss.IcaoNameList.Any());
                        if (namelistSubSection != null)
                        {
                            Dictionary<String, NameRecord> nameList = namelistSubSection.IcaoNameList;
                            if (nameList != null)
                            {
                                foreach (Airport airport in airports)
                                {
                                    NameRecord nr;
                                    if (nameList.TryGetValue(airport.IcaoId, out nr) && nr != null)
                                    {
                                        airport.Region = namelistSubSection.Regions[nr.RegionIndex];
                                        airport.Country = namelistSubSection.Countries[nr.CountryIndex];
                                        airport.State = namelistSubSection.States[nr.StateIndex];
                                        airport.City = namelistSubSection.Cities[nr.CityIndex];
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch (SecurityException ex)
            {
                HasErrors = true;
                logger.Trace<SecurityException>("Not enough permissions to acces: " + fileName, ex);
            }
            catch (UnauthorizedAccessException ex)
            {
                HasErrors = true;
                logger.Trace<UnauthorizedAccessException>("Not authorized to access: " + fileName, ex);
            }
            catch (Exception ex)
            {
                HasErrors = true;
                logger.Trace("Invalid .bgl file format: " + fileName, ex);
            }
        }
        #endregion

        #region Static Methods

        public static void Skip(BinaryReader reader, int bytesToSkip)
        {
            reader.ReadBytes(bytesToSkip);
        }

        /// <summary>
        /// Maps the raw value linearly down from 90, clamps to -90..90 and rounds to 6 decimals: 0
        /// gives 90, 0x10000000 gives 0 and 0x20000000 gives -90.
        /// </summary>
        public static Double ReadLatitude(BinaryReader reader)
        {
            return Math.Round(Math.Min(Math.Max(90 - (reader.ReadInt32()) * 180.0 / 0x20000000, -90), 90), 6);
        }

        /// <summary>
        /// Maps the raw value linearly up from -180, clamps to -180..180 and rounds to 6 decimals:
        /// 0 gives -180, 0x18000000 gives 0 and 0x30000000 gives 180.
        /// </summary>
        public static Double ReadLongitude(BinaryReader reader)
        {
            return Math.Round(Math.Min(Math.Max((reader.ReadInt32()) * 360.0 / 0x30000000 - 180, -180), 180), 6);
        }

        /// <summary>
        /// Multiplies by the feet-per-metre factor and divides by 1000, so a raw 1000 gives
        /// 3.2808399; no clamping or rounding is applied.
        /// </summary>
        public static Double ReadAltitude(BinaryReader reader)
        {
            return reader.ReadInt32() * 3.2808399 / 1000;
        }

        /// <summary>
        /// Takes five base-38 digits from the lowest up, prepends the IcaoChars entry for each
        /// except digit 1, then trims blanks left by zero digits. With shiftRight false, 469 = 12 ×
        /// 38 + 13 gives "B", then "A", then three blanks, so the result is "AB". With shiftRight
        /// true the lowest 5 bits are dropped first.
        /// </summary>
        public static String IcaoDecode(uint u, Boolean shiftRight = true)
        {
            String result = String.Empty;

            // Differences found in Airport Icao conversion!
            // Airport Region and Country conversion is done the same as for NDBs and VORs
            // Airport Icao conversion works by using only the rigthmost 27 bits.

            if (shiftRight)
                u >>= 5;

            for (Int32 i = 1; i < 6; i++)
            {
                uint c = u % 38;

                // 1 is for an empty character in the string												
                if (c != 1)
                {
                    result = IcaoChars[c] + result;
                }
                u /= 38;
            }

            return result.Trim();
        }

        /// <summary>
        /// Reads the sub-records of a record up to end: each one's id and size are handed on with
        /// the reader after them, and the reader is then moved past the sub-record whatever the
        /// handler consumed.
        /// </summary>
        public static void ReadSubRecords(BinaryReader reader, long end, Action<int, int> read)
        {
            // Stops once fewer than 6 bytes remain before end, since each sub-record starts with a
            // 2-byte id and a 4-byte size.
            while (reader.BaseStream.Position + 6 <= end)
            {
                long start = reader.BaseStream.Position;
                int id = reader.ReadInt16();
                int size = reader.ReadInt32();
                // A size below 6 would not move past the header, so the walk ends here instead of
                // looping.
                if (size < 6) return;
                read(id, size);
                reader.BaseStream.Seek(start + size, SeekOrigin.Begin);
            }
        }

        /// <summary>
        /// Reads a zero-terminated string from the BinaryReader.
        /// </summary>
        /// <param name="reader">The reader to read the string from.</param>
        /// <param name="length">The length of the string to read.</param>
        /// <returns>A string containing the bytes read.</returns>
        public static String GetString(BinaryReader reader, Int32 length)
        {
            // The reader advances by the full length read here even when the zero byte comes
            // earlier. Each byte then becomes one char by its numeric value and the result is
            // trimmed, so "AB  " followed by a zero gives "AB".
            byte[] bytes = reader.ReadBytes(length);

            StringBuilder result = new StringBuilder();

            for (Int32 i = 0; i < length; i++)
            {
                if (bytes[i] == 0)
                    break;

                result.Append((char)bytes[i]);
            }

            return result.ToString().Trim();
        }
        #endregion

        #endregion
    }
}
