using System;
using System.Collections.Generic;
using System.IO;

namespace DorneZa.SimLauncherX.Model
{
  /// <summary>
  /// Airport record of a scenery (BGL) file
  /// </summary>
  public partial class Airport
  {
    /// <summary>
    /// What a delete airport record of a higher scenery layer removes from the same airport of the
    /// layers below it.
    /// </summary>
    [Flags]
    public enum DeleteFlags
    {
      Approaches = 0x01,
      Radios = 0x08,
      Helipads = 0x10,
      Runways = 0x20,
      StartPoints = 0x40,
      Taxiways = 0x80
    }

    public Airport()
    {
    }

    /// <summary>
    /// Reads an airport record positioned after its id and size: six counts, position, tower
    /// position, variation, ident, region, fuel and, for the FSX record (0x3C), the traffic
    /// scalar; then its sub-records up to end (name, runways, starts, radios, approaches,
    /// helipads, aprons, taxiway points, parkings, paths and names, terminal waypoints and the
    /// delete record).
    /// </summary>
    public Airport(BinaryReader reader, string fileName, int type, long end)
    {
      FileName = fileName;
      StartPoints = new List<StartPoint>();
      // The name list of the file fills these when it holds the airport.
      Country = State = City = string.Empty;
      BglFile.Skip(reader, 6);
      Longitude = BglFile.ReadLongitude(reader);
      Latitude = BglFile.ReadLatitude(reader);
      Altitude = BglFile.ReadAltitude(reader);
      BglFile.Skip(reader, 12);
      MagneticVariation = -reader.ReadSingle();
      if (MagneticVariation < -180) MagneticVariation = MagneticVariation + 360;
      IcaoId = BglFile.IcaoDecode(reader.ReadUInt32(), true);
      Region = BglFile.IcaoDecode(reader.ReadUInt32() & 0x7FF, false);
      BglFile.Skip(reader, 4);
      if (type == 0x3C)
      {
        BglFile.Skip(reader, 1);
        TrafficScalar = reader.ReadByte() / 255d;
        BglFile.Skip(reader, 2);
      }

      var taxiwayNames = new List<string>();
      BglFile.ReadSubRecords(reader, end, (id, size) =>
      {
        switch (id)
        {
          case 0x19:
            IcaoName = BglFile.GetString(reader, size - 6);
            break;
          case 0x04:
            foreach (var runway in Runway.ReadRunways(reader, IcaoId, MagneticVariation)) Runways.Add(runway);
            break;
          case 0x11:
            StartPoints.Add(new StartPoint(reader));
            break;
          case 0x12:
            RadioStations.Add(new RadioStation(reader, size, IcaoId));
            break;
          case 0x24:
            Approaches.Add(new Approach(reader, IcaoId, reader.BaseStream.Position - 6 + size));
            break;
          case 0x26:
            Helipads.Add(new Helipad(reader, IcaoId, MagneticVariation));
            break;
          case 0x37:
            Aprons.Add(new Apron(reader, IcaoId));
            break;
          case 0x22:
            Waypoints.Add(new Waypoint(reader, fileName));
            break;
          case 0x1A:
            for (int i = 0, count = reader.ReadInt16(); i < count; i++) TaxiWaypoints.Add(new TaxiWaypoint(reader, i, IcaoId));
            break;
          case 0x1B:
          case 0x3D:
            // The FSX parking record (0x3D) holds the tail guide offsets.
            for (int i = 0, count = reader.ReadInt16(); i < count; i++) Parkings.Add(new Parking(reader, id == 0x3D, i, IcaoId));
            break;
          case 0x1C:
            for (int i = 0, count = reader.ReadInt16(); i < count; i++) TaxiWaypaths.Add(new TaxiWaypath(reader, IcaoId));
            break;
          case 0x1D:
            for (int i = 0, count = reader.ReadInt16(); i < count; i++) taxiwayNames.Add(BglFile.GetString(reader, 8));
            break;
          case 0x33:
            DeleteAirportRecord = ReadDeleteAirportRecord(reader);
            HasDeleteAirportRecord = true;
            break;
        }
      });

      foreach (var taxiWaypath in TaxiWaypaths)
      {
        if (taxiWaypath.NameIndex < taxiwayNames.Count) taxiWaypath.Name = taxiwayNames[taxiWaypath.NameIndex];
      }
    }

    /// <summary>
    /// Reads a delete airport record: the flags, the counts of runways, starts and frequencies,
    /// then 4 bytes for each (runway: surface, primary and secondary number, designators in the
    /// low and high nibble; start: runway number, designator, type; frequency: type in the low
    /// 4 bits, kHz above). A runway to delete stands for both its ends.
    /// </summary>
    private static DeleteAirport ReadDeleteAirportRecord(BinaryReader reader)
    {
      var result = new DeleteAirport { DeleteFlags = (DeleteFlags)reader.ReadInt16() };
      int runways = reader.ReadByte();
      int starts = reader.ReadByte();
      int frequencies = reader.ReadByte();
      BglFile.Skip(reader, 1);
      for (int i = 0; i < runways; i++)
      {
        var surface = (RunwaySurfaceTypes)reader.ReadByte();
        int primary = reader.ReadByte();
        int secondary = reader.ReadByte();
        int designators = reader.ReadByte();
        result.RunwaysToDelete.Add(new Runway { RunwayId = Runway.GetRunwayId(primary, designators & 0x0F), Surface = surface });
        result.RunwaysToDelete.Add(new Runway { RunwayId = Runway.GetRunwayId(secondary, designators >> 4), Surface = surface });
      }
      for (int i = 0; i < starts; i++)
      {
        int number = reader.ReadByte();
        int designator = reader.ReadByte();
        result.StartPointsToDelete.Add(new StartPoint { RunwayId = Runway.GetRunwayId(number, designator), StartType = (StartTypes)reader.ReadByte() });
        BglFile.Skip(reader, 1);
      }
      for (int i = 0; i < frequencies; i++)
      {
        var frequency = reader.ReadUInt32();
        result.RadioStationsToDelete.Add(new RadioStation { Type = (RadioStationTypes)(frequency & 0x0F), Frequency = (frequency >> 4) / 1000d });
      }
      return result;
    }
  }
}
