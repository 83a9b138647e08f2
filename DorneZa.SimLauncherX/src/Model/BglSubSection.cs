/*
 * Parses one subsection of a BGL scenery file. Process seeks to Offset and reads NrRecords
 * records, each opening with a 16-bit type and a 32-bit length. Known types become Airport, Ils,
 * Vor, Ndb, Marker or Waypoint objects in the collections inherited from BglCollection, and type
 * 0x27 goes to ReadNameList. ReadNameList fills the region, country, state, city and airport-name
 * lists and maps ICAO codes to NameRecord index sets. Offset, NrRecords and SectionType must be
 * set before Process is called.
 */
using NLog;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;

namespace DorneZa.SimLauncherX.Model
{
    public class BglSubSection:BglCollection
    {

        private static NLog.Logger logger = LogManager.GetCurrentClassLogger();
        public BglSectionTypes SectionType { get; set; }
        public int Id { get; set; }
        public int NrRecords { get; set; }
        public int Offset { get; set; }
        public int Size { get; set; }
        public int Index { get; set; }

        private List<string> regions = new List<string>();
        private List<string> countries = new List<string>();
        private List<string> states = new List<string>();
        private List<string> cities = new List<string>();
        private List<string> airportNames = new List<string>();
        /// <summary>
        /// Keyed by the ICAO string that BglFile.IcaoDecode returns; each NameRecord holds indexes
        /// into the five name lists above.
        /// </summary>
        private Dictionary<string, NameRecord> icaoNameList = new Dictionary<string, NameRecord>();

        public List<string> Regions
        {
            get { return regions; }
            set { regions = value; }
        }

        public List<string> Countries
        {
            get { return countries; }
            set { countries = value; }
        }

        public List<string> States
        {
            get { return states; }
            set { states = value; }
        }

        public List<string> Cities
        {
            get { return cities; }
            set { cities = value; }
        }

        public List<string> AirportNames
        {
            get { return airportNames; }
            set { airportNames = value; }
        }

        public Dictionary<string, NameRecord> IcaoNameList
        {
            get { return icaoNameList; }
            set { icaoNameList = value; }
        }

        /// <summary>
        /// Process this subsection
        /// </summary>
        /// <param name="reader">Reader positioned on the scenery file</param>
        /// <param name="fileName">Name of the scenery file</param>
        public void Process(BinaryReader reader, string fileName)
        {
            //Seek to the start of this subsection
            reader.BaseStream.Seek(this.Offset, SeekOrigin.Begin);
            //Read all records
            for (int i = 0; i < this.NrRecords; i++)
            {
                try
                {
                    //Read type and length
                    int type = reader.ReadInt16();
                    int length = reader.ReadInt32();
                    //Calculate end position
                    long end = reader.BaseStream.Position - 6 + length;
                    switch (type)
                    {
                        case 3:
                            // Type 3 records are kept only in Airport sections and only when the
                            // length is positive; otherwise the seek below skips them.
                            if (this.SectionType == BglSectionTypes.Airport && length > 0)
                            {
                                this.airports.Add(new Airport(reader, fileName, type, end));
                            }
                            break;
                        case 0x3c:
                            this.airports.Add(new Airport(reader, fileName, type, end));
                            break;
                        case 0x13:
                            // One extra byte picks the navaid kind: 4 means an ILS, and any other
                            // value is cast to VorTypes.
                            int subType = reader.ReadByte();
                            if (subType == 4)
                            {
                                ilss.Add(new Ils(reader, end));
                            }
                            else
                            {
                                vors.Add(new Vor(reader, (VorTypes)subType, end));
                            }
                            break;
                        case 0x17:
                            ndbs.Add(new Ndb(reader));
                            break;
                        case 0x18:
                            markers.Add(new Marker(reader));
                            break;
                        case 0x22:
                            waypoints.Add(new Waypoint(reader, fileName));
                            break;
                        case 0x27:
                            this.ReadNameList(reader);
                            break;
                    }
                    // Seeking to the computed end keeps the next record aligned even when a
                    // constructor read less than the whole record, and it also skips record types
                    // the switch ignores.
                    reader.BaseStream.Seek(end, SeekOrigin.Begin);
                }
                catch (Exception ex)
                {
                    logger.Trace("Error processing record number: " + i, ex);
                    // The record index is attached to the error, and the rethrow stops processing
                    // of the remaining records.
                    throw new Exception("Error processing record number: " + i, ex);
                }
            }
        }

        /// <summary>
        /// The header holds six 16-bit counts and then six 32-bit offsets. Each name block's size
        /// is the difference between consecutive offsets, which assumes the blocks follow one
        /// another in region, country, state, city, airport order. For example, blockOffset 40 and
        /// regionOffset 100 give a 60-byte region block.
        /// </summary>
        private void ReadNameList(BinaryReader reader)
        {
            // Read the number of names
            int number_of_regions = reader.ReadInt16();
            int number_of_countries = reader.ReadInt16();
            int number_of_states = reader.ReadInt16();
            int number_of_cities = reader.ReadInt16();
            int number_of_airport_names = reader.ReadInt16();
            int number_of_records = reader.ReadInt16();

            //Read the block offsets
            int blockOffset = reader.ReadInt32(); // includes header
            int regionOffset = reader.ReadInt32();
            int countryOffset = reader.ReadInt32();
            int stateOffset = reader.ReadInt32();
            int cityOffset = reader.ReadInt32();
            int airportOffset = reader.ReadInt32();

            ReadNames(ref regions, number_of_regions, regionOffset - blockOffset, reader);
            ReadNames(ref countries, number_of_countries, countryOffset - regionOffset, reader);
            ReadNames(ref states, number_of_states, stateOffset - countryOffset, reader);
            ReadNames(ref cities, number_of_cities, cityOffset - stateOffset, reader);
            ReadNames(ref airportNames, number_of_airport_names, airportOffset - cityOffset, reader);
            //Read Names table
            for (int i = 0; i < number_of_records; i++)
            {
                // Each record is 20 bytes: two single-byte indexes, three 16-bit values, a 4-byte
                // ICAO code and 8 skipped bytes. StateIndex keeps only the 16-bit value shifted
                // right by 4.
                var nr = new NameRecord
                {
                    RegionIndex = reader.ReadByte(),
                    CountryIndex = reader.ReadByte(),
                    StateIndex = reader.ReadInt16() >> 4,
                    CityIndex = reader.ReadInt16(),
                    AirportNameIndex = reader.ReadInt16()
                };
                // A repeated ICAO code overwrites the earlier entry.
                icaoNameList[BglFile.IcaoDecode(reader.ReadUInt32(), true)] = nr;
                BglFile.Skip(reader, 8);
            }
        }

        /// <summary>
        /// A block is count 4-byte offsets followed by string data, and each offset is relative to
        /// the start of that string data. For example, count 3 and blockSize 40 read 12 offset
        /// bytes and then 28 data bytes. Names are appended, so existing list entries are kept.
        /// </summary>
        private void ReadNames(ref List<string> names, int count, int blockSize, BinaryReader reader)
        {
            //Read all offsets
            int[] offsets = new int[count];
            for (int i = 0; i < count; i++)
            {
                offsets[i] = reader.ReadInt32();
            }
            //Read name block
            byte[] blockData = reader.ReadBytes(blockSize - (count * 4));
            //Read and store all names
            for (int i = 0; i < count; i++)
            {
                //Read one name
                StringBuilder item = new StringBuilder();
                // A name ends at a zero byte or at the end of the block, and each byte becomes one
                // char with no text decoding.
                for (int j = offsets[i]; j < blockData.Length && blockData[j] != 0; j++)
                {
                    item.Append((char)blockData[j]);
                }
                //Store name
                names.Add(item.ToString());
            }
        }
    }

    /// <summary>
    /// Links one ICAO code to its name entries through positions in the Regions, Countries, States,
    /// Cities and AirportNames lists.
    /// </summary>
    public class NameRecord
    {
        public int RegionIndex { get; set; }
        public int CountryIndex { get; set; }
        public int StateIndex { get; set; }
        public int CityIndex { get; set; }
        public int AirportNameIndex { get; set; }

    }
}
