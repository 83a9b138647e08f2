/*
 * Parses one section of a bgl file at the offset BglFile read from its table, in one of two
 * layouts. Boundary and GeoPol sections hold 16-byte index entries followed by offset and size
 * pairs, and each distinct offset is read as a Boundary. Other kinds hold 16-byte entries giving
 * each subsection's id, record count, offset and size, and each subsection parses itself and hands
 * its lists up. Errors are logged and rethrown wrapped, so BglFile sees a failure in any part of
 * the section.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

using NLog;

namespace DorneZa.SimLauncherX.Model
{
    public class BglSection : BglCollection
    {
        private static Logger logger = LogManager.GetCurrentClassLogger();

        #region Properties

        public BglSectionTypes SectionType
        {
            get;
            set;
        }

        public Int32 NrSubSections
        {
            get;
            set;
        }

        public Int32 Offset
        {
            get;
            set;
        }

        public Int32 HeaderSize
        {
            get;
            set;
        }

        #region SubSections

        private List<BglSubSection> subSections = new List<BglSubSection>();

        public List<BglSubSection> SubSections
        {
            get
            {
                return subSections;
            }

            set
            {
                subSections = value;
            }
        }

        #endregion
        #endregion

        #region Methods

        public  void Process(BinaryReader reader, String fileName)
        {
            // Offset is measured from the start of the file, so sections can be parsed in any
            // order.
            reader.BaseStream.Seek(Offset, SeekOrigin.Begin);

            BglSubSection ss;
            if (SectionType == BglSectionTypes.Boundary || SectionType == BglSectionTypes.GeoPol)
            {
                // This is a border/boundary section -------------------------------------------
                try
                {
                    for (Int32 i = 0; i < NrSubSections; i++)
                    {
                        ss = new BglSubSection();
                        ss.SectionType = SectionType;
                        ss.Id = reader.ReadInt32();
                        ss.NrRecords = reader.ReadInt32();
                        ss.Index = reader.ReadInt32(); //Offset wordt hier niet gebruikt!
                        BglFile.Skip(reader, 4);
                        subSections.Add(ss);
                    }

                    var points = new SortedDictionary<Int32, Int32>();
                    Int32 nPts = 0;
                    // The pair list right after the index has one entry per record across all
                    // subsections, so its length is the sum of NrRecords; subsections with 3 and 5
                    // records mean 8 pairs are read.
                    for (Int32 i = 0; i < NrSubSections; i++)
                    {
                        nPts += subSections[i].NrRecords;
                    }

                    for (Int32 i = 0; i < nPts; i++)
                    {
                        Int32 offset = reader.ReadInt32();
                        Int32 size = reader.ReadInt32();

                        // Repeated offsets are dropped, keeping the first size seen. The
                        // SortedDictionary orders boundaries by offset, so one listed in several
                        // subsections is built once.
                        if (!points.ContainsKey(offset))
                        {
                            points.Add(offset, size);
                        }
                    }

                    // Process the boundaries from the dictionary using the offset and size
                    // collected from the different indices.
                    for (Int32 i = 0; i < points.Count; i++)
                    {
                        Int32 offset = points.ElementAt(i).Key;
                        Int32 size = points.ElementAt(i).Value;
                        reader.BaseStream.Seek(offset, SeekOrigin.Begin);
                        try
                        {
                            // Boundary gets the absolute end position offset + size; a boundary at
                            // 4000 with size 120 ends at 4120.
                            boundaries.Add(new Boundary(reader, size + offset));
                        }
                        catch (Exception ex)
                        {
                            logger.Trace("Error processing boundary number: " + i.ToString(), ex);

                            throw new Exception("Error processing boundary number: " + i.ToString(), ex);
                        }
                    }
                }
                catch (Exception ex)
                {
                    // Wraps index errors and the already wrapped per-boundary errors alike, so a
                    // boundary failure reaches the caller two levels deep.
                    logger.Trace("Error processing section type: " + SectionType.ToString(), ex);

                    throw new Exception("Error processing section type: " + SectionType.ToString(), ex);
                }
            }
            else
            {
                // All index entries are read in one pass while the reader sits right after Offset,
                // before any subsection is processed.
                for (Int32 i = 0; i < NrSubSections; i++)
                {
                    ss = new BglSubSection();
                    ss.SectionType = SectionType;
                    ss.Id = reader.ReadInt32();
                    ss.NrRecords = reader.ReadInt32();
                    ss.Offset = reader.ReadInt32();
                    ss.Size = reader.ReadInt32();
                    subSections.Add(ss);
                }

                for (int i = 0; i < NrSubSections; i++)
                {

                    try
                    {
                        ss = subSections[i];

                        ss.Process(reader,fileName);

                        // Boundaries are not gathered in this branch; only the six lists here are
                        // merged and then nulled on the subsection.
                        airports.AddRange(ss.Airports);
                        vors.AddRange(ss.Vors);
                        ilss.AddRange(ss.Ilss);
                        ndbs.AddRange(ss.Ndbs);
                        markers.AddRange(ss.Markers);
                        waypoints.AddRange(ss.Waypoints);

                        ss.Airports = null;
                        ss.Vors = null;
                        ss.Ilss = null;
                        ss.Ndbs = null;
                        ss.Markers = null;
                        ss.Waypoints = null;

                    }
                    catch (Exception ex)
                    {
                        logger.Trace("Error processing subsection " + i.ToString(), ex);

                        throw new Exception("Error processing subsection " + i.ToString(), ex);
                    }
                }
            }
        }

        #endregion

    }
}
