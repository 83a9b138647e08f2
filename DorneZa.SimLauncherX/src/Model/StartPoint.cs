/*
 * Holds one start position, set through properties or read from a BinaryReader, giving runway id,
 * start type, coordinates and heading.
 */
using DorneZa.SimLauncherX.Model.Common;
using System.IO;

namespace DorneZa.SimLauncherX.Model
{
    public class StartPoint
    {
        public string RunwayId { get; set; }
        public int RunwayDesignator { get; set; }
        public StartTypes StartType { get; set; }
        public double Longitude { get; set; }
        public double Latitude { get; set; }
        public double Altitude { get; set; }
        public double Heading { get; set; }

        public StartPoint()
        { }

        /// <summary>
        /// Reads in fixed order: two bytes, then longitude, latitude and altitude through BglFile,
        /// then a float heading; reordering would misalign the stream.
        /// </summary>
        public StartPoint(BinaryReader reader)
        {
            var RunwayID = reader.ReadByte();
            var designatorAndLS = reader.ReadByte();

            // Above 52 gives an empty id, 37 to 52 indexes RunwayNames, and lower values become
            // the number plus a designator suffix.
            if (RunwayID > 52)
            {
                this.RunwayId = string.Empty;
            }
            else if (RunwayID > 36)
            {
                this.RunwayId = Runway.RunwayNames[RunwayID];
            }
            else
            {
                this.RunwayId = RunwayID + Runway.RunwayDesignators[designatorAndLS & 0xf];
            }

            // The high four bits give the start type and the low four the designator index; 0x12
            // gives type 1, index 2.
            this.StartType = (StartTypes)(designatorAndLS >> 4);

            this.Longitude = BglFile.ReadLongitude(reader);
            this.Latitude = BglFile.ReadLatitude(reader);
            this.Altitude = BglFile.ReadAltitude(reader);
            this.Heading = reader.ReadSingle();
        }
    }
}
