/*
 * Loads the entries of a scenery configuration file into an ordered collection of scenery layers,
 * and lets callers reorder, add, edit, delete, validate and save them. It also merges the airport
 * and navigation data read from each layer's BGL files into combined lists. Two numberings are
 * kept in step: Layer, the number written to the file, and Priority, where 1 is the layer with the
 * highest Layer number. basePriority marks where the user-movable layers end. While the static
 * suppressValidation flag is set, the IsDirty setter skips profile validation; each bulk edit
 * raises the flag and lowers it afterwards. ProcessBgls runs a fixed sequence of passes: merge the
 * layers, drop ILS entries with no matching runway, flatten the airports, then build the airway
 * segments.
 */
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using GalaSoft.MvvmLight.Messaging;
using GalaSoft.MvvmLight.Threading;
using DorneZa.SimLauncherX.Common;
using DorneZa.SimLauncherX.Messages;
using DorneZa.SimLauncherX.Model.Common;
using DorneZa.SimLauncherX.Utilities;
using DorneZa.Utilities;
using NLog;
using Telerik.Windows.Controls.Map;

namespace DorneZa.SimLauncherX.Model
{
    /// <summary>
    /// One instance holds the layers of one profile's file, the optional general section kept apart
    /// from them, and the flat lists that ProcessBgls fills. Validation errors from this object and
    /// from its layers are exposed together through INotifyDataErrorInfo.
    /// </summary>
    public class SceneryCfgFile : BglCollection, INotifyPropertyChanging, INotifyPropertyChanged, INotifyDataErrorInfo
    {
        #region constructors

        /// <summary>
        /// The message handlers are registered before the file is read. Any failure while reading
        /// is logged and rethrown as a plain Exception whose message names the file, with the
        /// original as the inner exception.
        /// </summary>
        public SceneryCfgFile(Profile profile)
        {
            this.profile = profile;
            try
            {
                // The recipient is this instance, so every swap or move message sent through the
                // default messenger reaches SwapLayers or MoveLayer on each live SceneryCfgFile.
                Messenger.Default.Register<SceneryCfgSwapLayersMessage>(this, (message) => { SwapLayers(message.Priority1, message.Priority2); });
                Messenger.Default.Register<SceneryCfgMoveLayerMessage>(this, (message) => { MoveLayer(message.Layer, message.NewPriority); });
                ReadSceneryLayers();
                // Writing the field rather than the property means construction sends no
                // dirty-changed message and raises no PropertyChanged. It also skips the profile
                // validation that the setter would run.
                isDirty = false;
            }
            catch (Exception ex)
            {
                logger.Error("Error processing " + profile.SceneryCfgFile, ex);
                throw new Exception("Error processing " + profile.SceneryCfgFile, ex);
            }
        }

        #endregion
        #region database methods

        /// <summary>
        /// Merges data from all existing layer folders into the instance lists, then refines the
        /// merged lists in three later passes. Errors inside a layer or an airport are logged at
        /// Trace level and processing moves on. Errors in the airway pass are logged and rethrown.
        /// </summary>
        public void ProcessBgls()
        {
            // Sorting by descending Priority merges the lowest layer first and the layer with
            // priority 1 last, so higher layers can replace or extend lower ones. For example,
            // layers with priorities 3, 2 and 1 are handled at indexes 0, 1 and 2. Layers whose
            // folder is missing on disk are left out entirely.
            var layers = SceneryLayers.Where(x => Directory.Exists(x.Folder)).OrderByDescending(x => x.Priority).ToList();

            var totalCount = layers.Count;
            logger.Trace("Processing {0} scenery layers", totalCount.ToString());
            Messenger.Default.Send(new BusyContentChangedMessage(this, string.Format("Creating {0} database...\nProcessing {1} scenery layers", profile.Sim.ToString(), totalCount.ToString()), false));
            // The busy indicator steps once per layer from the finally block below, so a layer
            // that throws still advances it.
            var progress = new Progress(totalCount, "Processing {0} scenery layers");
            for (int index = 0; index < totalCount; index++)
            {
                try
                {
                    var exceptions = new ConcurrentQueue<Exception>();

                    var layer = layers[index];

                    // BGL files are read only for active layers whose section starts with "area."
                    // and whose folder does not contain "ftx_vector". The merge steps below still
                    // run for every layer, over whatever its lists hold.
                    if (!string.IsNullOrWhiteSpace(layer.SectionName) && layer.SectionName.ToLower().StartsWith("area.")
                        && !string.IsNullOrWhiteSpace(layer.Folder) && !layer.Folder.ToLower().Contains("ftx_vector")
                        && layer.Active)
                    {
                        layer.ProcessBgls(profile);
                    }
                    logger.Trace("Processing scenery layer: {0}", layer.SectionName);

                    // An exclusion only affects what the layers already processed (indices 0 to
                    // index - 1), which are those below this one in priority, added to the merged
                    // lists: this layer is merged below. It never removes this layer's own data or
                    // data from layers above it. Failures are queued and rethrown as one
                    // AggregateException once the layer is done.
                    if (!string.IsNullOrWhiteSpace(layer.Exclude))
                    {
                        try
                        {
                            if (layer.ExcludeAirports)
                            {
                                airports.RemoveAll(item => layer.ExcludeArea.Contains(new Location(item.Latitude, item.Longitude)));
                            }

                            // The VOR flag also clears ILS entries inside the exclusion area.
                            if (layer.ExcludeVors)
                            {
                                vors.RemoveAll(item => layer.ExcludeArea.Contains(new Location(item.Latitude, item.Longitude)));
                                ilss.RemoveAll(item => layer.ExcludeArea.Contains(new Location(item.Latitude, item.Longitude)));
                            }

                            if (layer.ExcludeNdbs)
                            {
                                ndbs.RemoveAll(item => layer.ExcludeArea.Contains(new Location(item.Latitude, item.Longitude)));
                            }
                        }
                        catch (Exception ex)
                        {
                            exceptions.Enqueue(ex);
                        }
                    }

                    // Airports are matched on IcaoId against the merged list. The first layer to
                    // supply an airport has its own object stored as the merged one. Later layers
                    // only edit that stored object.
                    foreach (var item in layer.Airports)
                    {
                        try
                        {
                            bool exists;
                            Airport airport;

                            // Only the lookup and the add happen under the lock; the edits to a
                            // found airport below run outside it.
                            lock (airports)
                            {
                                airport = airports.FirstOrDefault(x => x.IcaoId == item.IcaoId);
                                exists = airport != null;
                                if (!exists)
                                {
                                    airports.Add(item);
                                    // The continue leaves both the lock and the try block and
                                    // moves to the next airport from this layer. The stored object
                                    // keeps its own sub-lists unchanged.
                                    continue;
                                }
                            }

                            // With a delete record, each flag decides what happens to a sub-list.
                            // For approaches, helipads and taxiways, the existing items are
                            // replaced only when the flag is set; otherwise the old items stay and
                            // this layer's items are not added. For radios, runways and start
                            // points, the flag clears the whole list, and otherwise only the
                            // listed items are removed; this layer's items are appended in both
                            // cases. Without a delete record, every sub-list is appended to with
                            // no matching.
                            if (item.DeleteAirportRecord != null)
                            {
                                if ((item.DeleteAirportRecord.DeleteFlags & Airport.DeleteFlags.Approaches) == Airport.DeleteFlags.Approaches)
                                {
                                    airport.Approaches.Clear();
                                    (airport.Approaches as List<Approach>).AddRange(item.Approaches);
                                }

                                if ((item.DeleteAirportRecord.DeleteFlags & Airport.DeleteFlags.Radios) == Airport.DeleteFlags.Radios)
                                {
                                    airport.RadioStations.Clear();
                                }
                                else
                                {
                                    foreach (var radio in item.DeleteAirportRecord.RadioStationsToDelete)
                                    {
                                        // A radio is removed when both Type and Frequency match.
                                        // Only the first match is removed for each entry in the
                                        // delete list.
                                        var existing = airport.RadioStations.FirstOrDefault(x => x.Type == radio.Type && x.Frequency == radio.Frequency);
                                        if (existing != null)
                                        {
                                            airport.RadioStations.Remove(existing);
                                        }
                                    }
                                }
                                (airport.RadioStations as List<RadioStation>).AddRange(item.RadioStations);

                                if ((item.DeleteAirportRecord.DeleteFlags & Airport.DeleteFlags.Helipads) == Airport.DeleteFlags.Helipads)
                                {
                                    airport.Helipads.Clear();
                                    (airport.Helipads as List<Helipad>).AddRange(item.Helipads);
                                }

                                if ((item.DeleteAirportRecord.DeleteFlags & Airport.DeleteFlags.Runways) == Airport.DeleteFlags.Runways)
                                {
                                    airport.Runways.Clear();
                                }
                                else
                                {
                                    foreach (var runway in item.DeleteAirportRecord.RunwaysToDelete)
                                    {
                                        // A runway is matched on RunwayId and Surface, so a runway
                                        // with the same id but another surface survives the
                                        // delete.
                                        var existing = airport.Runways.FirstOrDefault(x => x.RunwayId == runway.RunwayId && x.Surface == runway.Surface);
                                        if (existing != null)
                                        {
                                            airport.Runways.Remove(existing);
                                        }
                                    }
                                }
                                (airport.Runways as List<Runway>).AddRange(item.Runways);

                                if ((item.DeleteAirportRecord.DeleteFlags & Airport.DeleteFlags.StartPoints) == Airport.DeleteFlags.StartPoints)
                                {
                                    airport.StartPoints.Clear();
                                }
                                else
                                {
                                    foreach (var startPoint in item.DeleteAirportRecord.StartPointsToDelete)
                                    {
                                        // A start point is matched on RunwayId and StartType; only
                                        // the first match for each listed entry is removed.
                                        var existing = airport.StartPoints.FirstOrDefault(x => x.RunwayId == startPoint.RunwayId && x.StartType == startPoint.StartType);
                                        if (existing != null)
                                        {
                                            airport.StartPoints.Remove(existing);
                                        }
                                    }
                                }
                                airport.StartPoints.AddRange(item.StartPoints);

                                // The taxiway flag treats paths, points and parkings as one unit.
                                // All three are cleared and refilled from this layer together.
                                if ((item.DeleteAirportRecord.DeleteFlags & Airport.DeleteFlags.Taxiways) == Airport.DeleteFlags.Taxiways)
                                {
                                    airport.TaxiWaypaths.Clear();
                                    airport.TaxiWaypoints.Clear();
                                    airport.Parkings.Clear();
                                    (airport.TaxiWaypaths as List<TaxiWaypath>).AddRange(item.TaxiWaypaths);
                                    (airport.TaxiWaypoints as List<TaxiWaypoint>).AddRange(item.TaxiWaypoints);
                                    (airport.Parkings as List<Parking>).AddRange(item.Parkings);
                                }
                            }
                            else
                            {
                                (airport.Approaches as List<Approach>).AddRange(item.Approaches);
                                (airport.RadioStations as List<RadioStation>).AddRange(item.RadioStations);
                                (airport.Helipads as List<Helipad>).AddRange(item.Helipads);
                                (airport.Runways as List<Runway>).AddRange(item.Runways);
                                airport.StartPoints.AddRange(item.StartPoints);
                                (airport.TaxiWaypaths as List<TaxiWaypath>).AddRange(item.TaxiWaypaths);
                                (airport.TaxiWaypoints as List<TaxiWaypoint>).AddRange(item.TaxiWaypoints);
                                (airport.Parkings as List<Parking>).AddRange(item.Parkings);
                            }

                            // A position is taken only when both coordinates are non-zero, so a
                            // layer giving 0 for either one keeps the earlier position. Altitude,
                            // magnetic variation and traffic scalar are always overwritten by the
                            // later, higher layer.
                            if (item.Longitude != 0 && item.Latitude != 0)
                            {
                                airport.Longitude = item.Longitude;
                                airport.Latitude = item.Latitude;
                            }
                            airport.Altitude = item.Altitude;
                            airport.MagneticVariation = item.MagneticVariation;
                            airport.TrafficScalar = item.TrafficScalar;
                            item.LongestRunway = item.LongestRunway;
                        }
                        catch (Exception ex)
                        {
                            // A failing airport is queued, and the remaining airports of this
                            // layer are still merged.
                            exceptions.Enqueue(ex);
                        }
                    }
                    // The merged list keeps the airport objects. Only this layer's list of them is
                    // emptied.
                    layer.Airports.Clear();

                    foreach (var item in layer.Vors)
                    {
                        // VORs are keyed on IcaoId, Name and Region. An entry from a later, higher
                        // layer replaces the earlier one and moves to the end of the list.
                        var vor = vors.FirstOrDefault(x => x.IcaoId == item.IcaoId && x.Name == item.Name && x.Region == item.Region);
                        if (vor != null)
                        {
                            vors.Remove(vor);
                        }
                        vors.Add(item);
                    }
                    layer.Vors.Clear();

                    foreach (var item in layer.Ilss)
                    {
                        // ILS entries are keyed on IcaoId together with AirportId, with the same
                        // replace-and-append rule as VORs.
                        var ils = ilss.FirstOrDefault(x => x.IcaoId == item.IcaoId && x.AirportId == item.AirportId);
                        if (ils != null)
                        {
                            ilss.Remove(ils);
                        }
                        ilss.Add(item);
                    }
                    layer.Ilss.Clear();

                    foreach (var item in layer.Ndbs)
                    {
                        var ndb = ndbs.FirstOrDefault(x => x.IcaoId == item.IcaoId && x.Name == item.Name && x.Region == item.Region);
                        if (ndb != null)
                        {
                            ndbs.Remove(ndb);
                        }
                        ndbs.Add(item);
                    }
                    layer.Ndbs.Clear();

                    foreach (var item in layer.Markers)
                    {
                        // A marker counts as the same one if it has exactly the same coordinates.
                        // It also counts as the same if the existing marker has a non-blank IcaoId
                        // and Region and both of those, plus Type, match.
                        var marker = (from x in markers
                                      where (x.Latitude == item.Latitude && x.Longitude == item.Longitude)
                                          || (!string.IsNullOrWhiteSpace(x.IcaoId) && !string.IsNullOrWhiteSpace(x.Region) && x.IcaoId == item.IcaoId && x.Region == item.Region && x.Type == item.Type)
                                      select x).FirstOrDefault();
                        if (marker != null)
                        {
                            markers.Remove(marker);
                        }
                        markers.Add(item);
                    }
                    layer.Markers.Clear();

                    // Boundaries are appended with no matching. The layer's property is then set
                    // to null rather than cleared.
                    foreach (var boundary in layer.Boundaries)
                    {
                        boundaries.Add(boundary);
                    }
                    layer.Boundaries = null;

                    // The pattern matches a folder containing "scenery\", four digits, then
                    // "\scenery", ignoring case. For such layers every waypoint is appended. For
                    // other layers a waypoint is added only when no merged waypoint has the same
                    // IcaoId and Region. In that case the lower layer's copy wins, the reverse of
                    // the VOR and NDB rule.
                    var isNavigraph = Regex.IsMatch(layer.Folder, "scenery\\\\\\d{4}\\\\scenery", RegexOptions.IgnoreCase | RegexOptions.ExplicitCapture);
                    foreach (var item in layer.Waypoints)
                    {
                        if (isNavigraph || waypoints.FirstOrDefault(x => x.IcaoId == item.IcaoId && x.Region == item.Region) == null)
                        {
                            waypoints.Add(item);
                        }
                    }
                    layer.Waypoints.Clear();

                    // Queued errors from exclusions and airports are rethrown together. They are
                    // caught just below, so the loop still goes on to the next layer.
                    if (exceptions.Any())
                    {
                        throw new AggregateException(exceptions);
                    }
                }
                catch (AggregateException ex)
                {
                    foreach (var exception in ex.InnerExceptions)
                    {
                        // Each inner error is logged with the layer's index in the sorted list and
                        // its title.
                        logger.Trace(string.Format("Error processing scenery layer {0}: {1}", index, layers[index].Title), exception);
                    }
                }
                catch (Exception ex)
                {
                    logger.Trace(string.Format("Error processing scenery layer {0}: {1}", index, layers[index].Title), ex);
                }
                finally
                {
                    progress.UpdateBusyIndicator();
                }
            }

            // After the merge, the airport with ident KMRZ, if present, gets these fixed
            // coordinates whatever any layer supplied.
            var kmrz = airports.FirstOrDefault(x => x.IcaoId == "KMRZ");
            if (kmrz != null)
            {
                kmrz.Latitude = 36.58993;
                kmrz.Longitude = -121.847906;
            }

            logger.Trace($"Processing {ilss.Count} ILS's");
            Messenger.Default.Send(new BusyContentChangedMessage(this, string.Format("Creating {0}  database...\nProcessing {1}  ILS's", profile.Sim.ToString(), ilss.Count.ToString()), false));
            progress = new Progress(ilss.Count, "Processing {0} ILS's");
            var ilssToRemove = new List<Ils>();
            // An ILS is kept only if its AirportId names a merged airport and one of that
            // airport's runways has an IlsId equal to the ILS IcaoId. This pass must run before
            // the airport pass below, which empties every airport's runway list.
            Parallel.ForEach(ilss, ils =>
            {
                var airport = airports.FirstOrDefault(x => x.IcaoId == ils.AirportId);
                if (airport != null)
                {
                    if (airport.Runways.FirstOrDefault(x => x.IlsId == ils.IcaoId) == null)
                    {
                        lock (ilssToRemove)
                        {
                            ilssToRemove.Add(ils);
                        }
                    }
                }
                else
                {
                    lock (ilssToRemove)
                    {
                        ilssToRemove.Add(ils);
                    }
                }
                progress.UpdateBusyIndicator();
            });

            // Removal waits until Parallel.ForEach has finished, because the loop enumerates ilss
            // and the list cannot change during that enumeration.
            foreach (var ils in ilssToRemove)
            {
                ilss.Remove(ils);
            }

            logger.Trace($"{ilssToRemove.Count} ILS's removed");
            ilssToRemove.Clear();

            logger.Trace($"Processing {airports.Count} airports");
            Messenger.Default.Send(new BusyContentChangedMessage(this, string.Format("Creating {0}  database...\nProcessing {1}  airports", profile.Sim.ToString(), airports.Count.ToString()), false));
            progress = new Progress(airports.Count, "Processing {0} airports");
            foreach (var airport in airports)
            {
                try
                {
                    var exceptions = new ConcurrentQueue<Exception>();

                    // The longest runway counts a null length as 0, and an airport with no runways
                    // gets 0. For lengths 2000, null and 3000 the result is 3000.
                    airport.LongestRunway = airport.Runways.Any() ? airport.Runways.Max(x => x.Length ?? 0) : 0;

                    // Each start point's position is copied onto the first runway with the same
                    // RunwayId. Start points are neither moved to a flat list nor cleared.
                    foreach (var startPoint in airport.StartPoints)
                    {
                        try
                        {
                            var runway = (airport.Runways as List<Runway>).FirstOrDefault(x => x.RunwayId == startPoint.RunwayId);
                            if (runway != null)
                            {
                                runway.StartLocationLatitude = startPoint.Latitude;
                                runway.StartLocationLongitude = startPoint.Longitude;
                                runway.StartLocationAltitude = startPoint.Altitude;
                            }
                        }
                        catch (Exception ex)
                        {
                            exceptions.Enqueue(ex);
                        }
                    }

                    // Each airport's sub-lists are moved into the flat lists and then emptied.
                    // Airport waypoints join the merged waypoints here, so the airway pass below
                    // also sees them.
                    approaches.AddRange(airport.Approaches);
                    runways.AddRange(airport.Runways);
                    parkings.AddRange(airport.Parkings);
                    radioStations.AddRange(airport.RadioStations);
                    waypoints.AddRange(airport.Waypoints);
                    helipads.AddRange(airport.Helipads);
                    taxiWaypaths.AddRange(airport.TaxiWaypaths);
                    taxiWaypoints.AddRange(airport.TaxiWaypoints);

                    airport.Approaches.Clear();
                    airport.Runways.Clear();
                    airport.Parkings.Clear();
                    airport.RadioStations.Clear();
                    airport.Waypoints.Clear();
                    airport.Helipads.Clear();
                    airport.TaxiWaypaths.Clear();
                    airport.TaxiWaypoints.Clear();

                    progress.UpdateBusyIndicator();

                    // Only errors from the start-point mapping are gathered here. They are logged
                    // with the airport's ident, and the loop continues with the next airport.
                    if (exceptions.Any())
                    {
                        throw new AggregateException(exceptions);
                    }
                }
                catch (AggregateException ex)
                {
                    foreach (var exception in ex.InnerExceptions)
                    {
                        logger.Trace(string.Format("Error processing airport {0} in scenery.cfg file: {1}", airport.IcaoId, profile.SceneryCfgFile), exception);
                    }
                }
            }

            try
            {
                var exceptions = new ConcurrentQueue<Exception>();

                // Only waypoints with airway entries take part, and both ends of a segment are
                // looked up within this subset.
                var airwayWaypoints = new List<Waypoint>(waypoints.Where(x => x.NrAirwayEntries > 0));
                var nrItems = airwayWaypoints.Count;
                logger.Trace($"Processing {nrItems} intersections");
                Messenger.Default.Send(new BusyContentChangedMessage(this, string.Format("Creating {0}  database...\nProcessing {1} intersections", profile.Sim.ToString(), nrItems.ToString()), false));
                progress = new Progress(nrItems, "Processing {0} intersections");

                Parallel.ForEach(airwayWaypoints, waypoint =>
                {
                    foreach (var airwayEntry in waypoint.AirwayEntries)
                    {
                        try
                        {
                            // The next waypoint is found by id and region. An entry whose next
                            // waypoint is absent produces no segment.
                            var nextWaypoint = airwayWaypoints.FirstOrDefault(x => x.IcaoId == airwayEntry.NextWaypointId && x.Region == airwayEntry.NextWaypointRegion);
                            if (nextWaypoint != null)
                            {
                                double? minimum;
                                minimum = null;
                                AirwayEntry rev = null;
                                // The minimum altitude at this end is read from the reverse link,
                                // if one exists. The first place to look is the next waypoint's
                                // entry on the same airway that points back here. Failing that,
                                // the previous waypoint's entry that points forward here is used.
                                // If neither exists, the minimum stays null. These reverse lookups
                                // compare ids only, not regions.
                                rev = nextWaypoint.AirwayEntries.FirstOrDefault(x => x.AirwayId == airwayEntry.AirwayId && x.PrevWaypointId == waypoint.IcaoId);
                                if (rev != null)
                                {
                                    minimum = rev.PrevWaypointAltitudeMinimum;
                                }
                                else
                                {
                                    var prevWaypoint = airwayWaypoints.FirstOrDefault(x => x.IcaoId == airwayEntry.PrevWaypointId && x.Region == airwayEntry.PrevWaypointRegion);
                                    if (prevWaypoint != null)
                                    {
                                        rev = prevWaypoint.AirwayEntries.FirstOrDefault(x => x.AirwayId == airwayEntry.AirwayId && x.NextWaypointId == waypoint.IcaoId);
                                        if (rev != null)
                                        {
                                            minimum = rev.NextWaypointAltitudeMinimum;
                                        }
                                    }
                                }

                                // An entry of type Both yields one victor and one jet segment.
                                // When the entries on both waypoints name each other, each
                                // direction gives its own segment.
                                if (airwayEntry.Type == AirwayTypes.Victor || airwayEntry.Type == AirwayTypes.Both)
                                {
                                    var victorAirwaySegment = new VictorAirwaySegment()
                                    {
                                        WaypointAId = waypoint.IcaoId,
                                        WaypointALatitude = waypoint.Latitude,
                                        WaypointALongitude = waypoint.Longitude,
                                        WaypointAMinimumAltitude = minimum,
                                        WaypointARegion = waypoint.Region,
                                        WaypointBId = airwayEntry.NextWaypointId,
                                        WaypointBLatitude = nextWaypoint.Latitude,
                                        WaypointBLongitude = nextWaypoint.Longitude,
                                        WaypointBMinimumAltitude = airwayEntry.NextWaypointAltitudeMinimum,
                                        WaypointBRegion = nextWaypoint.Region,
                                        Distance = GeoLocation.Distance(waypoint.Latitude, waypoint.Longitude, nextWaypoint.Latitude, nextWaypoint.Longitude) / 1852d,
                                        Heading = GeoLocation.Bearing(waypoint.Latitude, waypoint.Longitude, nextWaypoint.Latitude, nextWaypoint.Longitude),
                                        AirwayId = airwayEntry.AirwayId
                                    };
                                    // Segments are added from parallel workers, so each shared
                                    // list is locked around the add.
                                    lock (victorAirwaySegments)
                                    {
                                        victorAirwaySegments.Add(victorAirwaySegment);
                                    }
                                }

                                if (airwayEntry.Type == AirwayTypes.Jet || airwayEntry.Type == AirwayTypes.Both)
                                {
                                    var jetAirwaySegment = new JetAirwaySegment()
                                    {
                                        WaypointAId = waypoint.IcaoId,
                                        WaypointALatitude = waypoint.Latitude,
                                        WaypointALongitude = waypoint.Longitude,
                                        WaypointAMinimumAltitude = minimum,
                                        WaypointARegion = waypoint.Region,
                                        WaypointBId = airwayEntry.NextWaypointId,
                                        WaypointBLatitude = nextWaypoint.Latitude,
                                        WaypointBLongitude = nextWaypoint.Longitude,
                                        WaypointBMinimumAltitude = airwayEntry.NextWaypointAltitudeMinimum,
                                        WaypointBRegion = nextWaypoint.Region,
                                        Distance = GeoLocation.Distance(waypoint.Latitude, waypoint.Longitude, nextWaypoint.Latitude, nextWaypoint.Longitude) / 1852d,
                                        Heading = GeoLocation.Bearing(waypoint.Latitude, waypoint.Longitude, nextWaypoint.Latitude, nextWaypoint.Longitude),
                                        AirwayId = airwayEntry.AirwayId
                                    };
                                    lock (jetAirwaySegments)
                                    {
                                        jetAirwaySegments.Add(jetAirwaySegment);
                                    }
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            exceptions.Enqueue(ex);
                        }
                    }
                    progress.UpdateBusyIndicator();
                });

                // All airway entries are dropped once the segments exist; waypoints with a null
                // entry list are skipped.
                foreach (var waypoint in waypoints)
                {
                    if (waypoint.AirwayEntries != null)
                    {
                        waypoint.AirwayEntries.Clear();
                    }
                }

                if (exceptions.Any())
                {
                    throw new AggregateException(exceptions);
                }
            }
            catch (AggregateException ex)
            {
                foreach (var exception in ex.InnerExceptions)
                {
                    logger.Trace(string.Format("Error processing scenery.cfg file: {0}", profile.SceneryCfgFile), exception);
                }
                // Unlike the earlier passes, an airway error ends ProcessBgls. The garbage
                // collection and the count summary below then do not run.
                throw;
            }

            // Forces a full collection once the per-layer and per-airport lists have been emptied.
            GC.Collect();

            // The summary of counts goes to the Trace level, with each count right-aligned in six
            // characters.
            logger.Trace("Airports              : {0,6}", airports.Count);
            logger.Trace("Approaches            : {0,6}", approaches.Count);
            logger.Trace("Runways               : {0,6}", runways.Count);
            logger.Trace("Parkings              : {0,6}", parkings.Count);
            logger.Trace("Radio stations        : {0,6}", radioStations.Count);
            logger.Trace("Helipads              : {0,6}", helipads.Count);
            logger.Trace("Taxiway paths         : {0,6}", taxiWaypaths.Count);
            logger.Trace("Taxiway points        : {0,6}", taxiWaypoints.Count);
            logger.Trace("Vor's                 : {0,6}", vors.Count);
            logger.Trace("ILS's                 : {0,6}", ilss.Count);
            logger.Trace("NDB's                 : {0,6}", ndbs.Count);
            logger.Trace("Markers               : {0,6}", markers.Count);
            logger.Trace("Airspaces             : {0,6}", boundaries.Count);
            logger.Trace("Intersections         : {0,6}", waypoints.Count);
            logger.Trace("Victor airway segments: {0,6}", victorAirwaySegments.Count);
            logger.Trace("Jet    airway segments: {0,6}", jetAirwaySegments.Count);
        }

        /// <summary>
        /// Rebuilds the layer collection from the file on disk, then recomputes priorities and drag
        /// permission. The general section is held in generalLayer rather than in the collection.
        /// </summary>
        public void ReadSceneryLayers()
        {
            logger.Trace("Processing scenery.cfg file: {0}", profile.SceneryCfgFile);
            // The same pattern string is passed to SimIniData again when the file is saved.
            var simIniData = new SimIniData(profile.SceneryCfgFile, "(;|//|^_|^-)");
            var totalCount = simIniData.Sections.Count;
            logger.Trace("Collecting {0} scenery layers", totalCount.ToString());
            Messenger.Default.Send(new BusyContentChangedMessage(this, string.Format("Profile: {0}\nCollecting {1} scenery layers", profile.Name, totalCount.ToString()), false));
            var progress = new Progress(totalCount, string.Format("Profile: {0}\n{1}", profile.Name, "Collecting {0} scenery layers"));
            sceneryLayers.Clear();
            generalLayer = null;
            foreach (var item in simIniData.Sections)
            {
                var sceneryLayer = new SceneryLayer(simIniData, item.SectionName, profile, this);
                // The general section sets the hasGeneralLayer and clearCacheOnExit fields
                // directly. Neither change raises a property notification here.
                if (sceneryLayer.IsGeneralLayer)
                {
                    generalLayer = sceneryLayer;
                    hasGeneralLayer = true;
                    clearCacheOnExit = sceneryLayer.CleanOnExit;
                }
                else
                {
                    sceneryLayers.Add(sceneryLayer);
                }
                progress.UpdateBusyIndicator();
            }
            progress.UpdateBusyIndicator();

            Prioritize();
            // Only layers numbered above the base layer can be dragged. With basePriority 30,
            // priorities 1 to 29 can be dragged and the rest cannot.
            SceneryLayers.ToList().ForEach(x => { x.CanDrag = x.Priority < basePriority; });
            logger.Trace("Scenery.cfg file {0} loaded", profile.SceneryCfgFile);
        }

        /// <summary>
        /// Numbers priorities from 1 in descending Layer order, then finds the base priority that
        /// separates the movable layers from the fixed ones. For Layers 10, 5 and 2, the priorities
        /// become 1, 2 and 3.
        /// </summary>
        public void Prioritize()
        {
            suppressValidation = true;
            var priority = 1;
            foreach (var item in SceneryLayers.OrderByDescending(x => x.Layer))
            {
                item.Priority = priority++;
            }

            // The field is written directly, so BasePriority raises no notification. The value
            // here is only a default, overwritten by one of the three cases below.
            basePriority = profile.Sim == Simulator.FSX ? 115 : 125;
            // The base is the layer titled "addon scenery", compared in lower case. Failing that,
            // it is the layer numbered 115 for FSX or 125 otherwise. If neither exists, it is one
            // past the last priority, so every layer can move.
            var addOnLayer = SceneryLayers.FirstOrDefault(x => x.Title.ToLower() == "addon scenery");
            if (addOnLayer != null)
            {
                basePriority = addOnLayer.Priority;
            }
            else
            {
                addOnLayer = SceneryLayers.FirstOrDefault(x => x.Layer == (profile.Sim == Simulator.FSX ? 115 : 125));
                if (addOnLayer != null)
                {
                    basePriority = addOnLayer.Priority;
                }
                else
                {
                    // This line needs at least one layer, since Max on an empty sequence throws
                    // InvalidOperationException.
                    basePriority = SceneryLayers.Max(x => x.Priority) + 1;
                }
            }
            suppressValidation = false;

            Messenger.Default.Send(new PrioritiesChangedMessage(this));
        }

        /// <summary>
        /// Exchanges the file positions of two movable layers. Each keeps its own title and paths
        /// but takes the other's Layer, Priority, SectionNumber and SectionName. Priorities stay in
        /// step with Layer order without calling Prioritize.
        /// </summary>
        public void SwapLayers(int priority1, int priority2)
        {
            // Requests are ignored while any error exists, when a priority falls outside 1 to
            // basePriority - 1, or when both priorities are the same.
            if (sceneryLayers == null || HasErrors || !priority1.IsInRange(1, basePriority - 1) || !priority2.IsInRange(1, basePriority - 1) || priority1 == priority2)
            {
                return;
            }

            var sceneryLayer1 = sceneryLayers.FirstOrDefault(x => x.Priority == priority1);
            var sceneryLayer2 = sceneryLayers.FirstOrDefault(x => x.Priority == priority2);
            if (sceneryLayer1 == null || sceneryLayer2 == null)
            {
                return;
            }

            suppressValidation = true;
            var tempInt = sceneryLayer1.Layer;
            sceneryLayer1.Layer = sceneryLayer2.Layer;
            sceneryLayer2.Layer = tempInt;

            tempInt = sceneryLayer1.Priority;
            sceneryLayer1.Priority = sceneryLayer2.Priority;
            sceneryLayer2.Priority = tempInt;

            tempInt = sceneryLayer1.SectionNumber;
            sceneryLayer1.SectionNumber = sceneryLayer2.SectionNumber;
            sceneryLayer2.SectionNumber = tempInt;

            var tempString = sceneryLayer1.SectionName;
            sceneryLayer1.SectionName = sceneryLayer2.SectionName;
            sceneryLayer2.SectionName = tempString;

            // suppressValidation is still set at this point, so marking the file dirty does not
            // validate the profile.
            IsDirty = true;
            suppressValidation = false;

            Messenger.Default.Send(new PrioritiesChangedMessage(this));
        }

        /// <summary>
        /// Moves one layer to a new priority and shifts the layers in between by one step. Moving 5
        /// to 2 turns priorities 2 to 4 into 3 to 5. Moving 2 to 5 turns priorities 3 to 5 into 2
        /// to 4.
        /// </summary>
        public void MoveLayer(SceneryLayer layer, int newPriority)
        {
            if (layer == null || !newPriority.IsInRange(1, basePriority - 1) || layer.Priority == newPriority)
            {
                return;
            }

            suppressValidation = true;

            // The layer is taken out first so that the shifting loops below do not change its
            // priority as well.
            sceneryLayers.Remove(layer);

            if (layer.Priority > newPriority)
            {
                foreach (var sceneryLayer in sceneryLayers.Where(x => x.Priority.IsInRange(newPriority, layer.Priority - 1)))
                {
                    sceneryLayer.Priority++;
                }
            }
            else
            {
                foreach (var sceneryLayer in sceneryLayers.Where(x => x.Priority.IsInRange(layer.Priority + 1, newPriority)))
                {
                    sceneryLayer.Priority--;
                }
            }

            layer.Priority = newPriority;
            // Adding the layer back puts it at the end of the collection. The displayed order
            // comes from Priority, not from collection position.
            sceneryLayers.Add(layer);

            suppressValidation = false;

            // Reorder rewrites Layer, SectionNumber and SectionName from the new priorities, so
            // the file order follows the move.
            Reorder();
            Messenger.Default.Send(new PrioritiesChangedMessage(this));
        }

        #endregion
        #region public methods

        /// <summary>
        /// The collection is rebuilt on the UI dispatcher, where bound views observe it.
        /// </summary>
        public async Task Reload()
        {
            await DispatcherHelper.UIDispatcher.InvokeAsync(ReadSceneryLayers);
            // ReadSceneryLayers sets the clear-cache field without notifying, so the change is
            // announced here.
            RaisePropertyChanged(ClearCacheOnExitPropertyName);
            // Setting IsDirty to false also clears every layer's dirty flag, and it validates the
            // profile.
            IsDirty = false;
        }

        /// <summary>
        /// Writes to the profile's own file, with the backup flag set, only when there are unsaved
        /// changes.
        /// </summary>
        public void Save()
        {
            if (IsDirty)
            {
                Save(profile.SceneryCfgFile, true);
                IsDirty = false;
            }
        }

        /// <summary>
        /// Builds a fresh SimIniData with the general section first. The other layers follow in
        /// ascending Layer order, whatever their order in the collection.
        /// </summary>
        public void Save(string fileName, bool makeBackUp = false)
        {
            var simSource = new SimIniData();

            if (generalLayer != null)
            {
                generalLayer.Save(simSource);
            }

            foreach (var sceneryLayer in sceneryLayers.OrderBy(x => x.Layer))
            {
                sceneryLayer.Save(simSource);
            }
            simSource.Save(fileName, makeBackUp, "(;|//|^_|^-)");
        }

        /// <summary>
        /// Rewrites each layer's path in lower case without the simulator root and without a
        /// trailing "\scenery". With SimPath "C:\Sim", the path "C:\Sim\Addons\Foo\Scenery" becomes
        /// "addons\foo". The result goes to RemotePath or LocalPath according to IsRemotePath.
        /// </summary>
        public void NormalizePaths()
        {
            suppressValidation = true;
            foreach (var item in SceneryLayers.Where(x => !x.IsGeneralLayer))
            {
                var path = item.Path.ToLower();
                var simPath = profile.SimPath.ToLower();
                if (path.StartsWith(simPath))
                {
                    path = path.Replace(simPath, string.Empty).TrimStart('\\');
                }
                if (path.EndsWith("\\scenery"))
                {
                    path = path.Substring(0, path.LastIndexOf("\\scenery"));
                }
                path = path.TrimEnd('\\');

                if (item.IsRemotePath)
                {
                    item.RemotePath = path;
                }
                else
                {
                    item.LocalPath = path;
                }
            }
            suppressValidation = false;
            profile.Validate();
        }

        public void Reorder()
        {
            suppressValidation = true;
            var layer = 1;
            // Renumbers from the bottom, so the lowest layer becomes 1 and the layer with priority
            // 1 gets the highest number. With priorities 1, 2 and 3, the Layers become 3, 2 and 1,
            // named Area.003, Area.002 and Area.001.
            foreach (var item in SceneryLayers.OrderByDescending(x => x.Priority))
            {
                item.Layer = layer;
                item.SectionNumber = layer;
                item.SectionName = string.Format("Area.{0:000}", layer++);
            }
            suppressValidation = false;

            // Prioritize keeps the same order but recomputes basePriority from the new Layer
            // numbers.
            Prioritize();
            profile.Validate();
        }

        public void FixDuplicates()
        {
            suppressValidation = true;
            // Every duplicate is marked dirty, so the layers that keep their numbers are validated again too.
            sceneryLayers.Duplicates(x => x.SectionNumber).Concat(sceneryLayers.Duplicates(x => x.Layer)).ToList().ForEach(x => x.IsDirty = true);
            // Every item returned by Duplicates except the first gets a section number one above
            // the current maximum. The maximum is read again for each item, so with a maximum of
            // 40 two items become 41 and 42.
            foreach (var sceneryLayer in sceneryLayers.Duplicates(x => x.SectionNumber).Skip(1))
            {
                sceneryLayer.SectionNumber = sceneryLayers.Max(y => y.SectionNumber) + 1;
                sceneryLayer.SectionName = string.Format("Area.{0:000}", sceneryLayer.SectionNumber);
            }
            // Duplicate Layer numbers are spread out the same way, above the current highest
            // Layer.
            foreach (var sceneryLayer in sceneryLayers.Duplicates(x => x.Layer).Skip(1))
            {
                sceneryLayer.Layer = sceneryLayers.Max(y => y.Layer) + 1;
            }
            suppressValidation = false;

            Prioritize();
            profile.Validate();
        }

        /// <summary>
        /// True when another layer has the same local path or the same remote path, ignoring case.
        /// A blank path on either side never counts as a match.
        /// </summary>
        public bool LayerExists(SceneryLayer layer)
        {
            return sceneryLayers.Any(x => (!string.IsNullOrWhiteSpace(x.LocalPath) && !string.IsNullOrWhiteSpace(layer.LocalPath) && x.LocalPath.ToLower() == layer.LocalPath.ToLower())
                                        || (!string.IsNullOrWhiteSpace(x.RemotePath) && !string.IsNullOrWhiteSpace(layer.RemotePath) && x.RemotePath.ToLower() == layer.RemotePath.ToLower()));
        }

        /// <summary>
        /// Adds the scenery folder chosen by the user as a new active local layer. It is rejected
        /// when the path cannot be resolved or another layer already uses it.
        /// </summary>
        public async Task AddNewLayer(string fileName)
        {
            string folder = string.Empty;
            string path = string.Empty;
            if (string.IsNullOrWhiteSpace(fileName) || !FileNameToPath(fileName, out path, out folder))
            {
                return;
            }

            // FileNameToPath returns the path in lower case, so only the stored paths need
            // lowering for this comparison.
            var found = sceneryLayers.FirstOrDefault(x => (x.LocalPath != null && x.LocalPath.ToLower() == path)
                                                            || (x.RemotePath != null && x.RemotePath.ToLower() == path));
            if (found != null)
            {
                AlertDialog.Alert(string.Format("Another layer already exists for this folder:\n{0}", string.Format("{0}, {1}", found.SectionName, found.Title)));
                return;
            }

            await DispatcherHelper.UIDispatcher.InvokeAsync(() =>
            {
                suppressValidation = true;

                var wasDirty = IsDirty;

                // Taking the maximum section number and Layer plus one makes the new layer the
                // highest Layer. Prioritize therefore gives it priority 1, at the top.
                var sectionNumber = sceneryLayers.Max(x => x.SectionNumber) + 1;
                var layer = new SceneryLayer(profile, this);
                layer.SectionName = string.Format("Area.{0:000}", sectionNumber);
                layer.SectionNumber = sectionNumber;
                layer.Title = path.Substring(path.LastIndexOf('\\') + 1).Trim('\\');
                layer.Folder = folder;
                layer.Path = path;
                layer.LocalPath = path;
                layer.IsRemotePath = false;
                layer.IsGeneralLayer = false;
                layer.Layer = sceneryLayers.Max(x => x.Layer) + 1;
                layer.Priority = 1;
                layer.Active = true;
                layer.Required = false;

                layer.Validate();

                if (layer.HasErrors)
                {
                    AlertDialog.Alert(string.Format("Cannot add new layer: {0}", layer.GetAllErrors()));
                    // The earlier dirty state is restored, and with suppressValidation set this
                    // restore does not validate the profile.
                    IsDirty = wasDirty;
                    return;
                }

                sceneryLayers.Add(layer);
                suppressValidation = false;
                Prioritize();
            });
        }

        /// <summary>
        /// Adds a ready-made layer when it has a path and no other layer uses that path. It
        /// receives the next free section number.
        /// </summary>
        public async Task AddNewLayer(SceneryLayer layer)
        {
            if (string.IsNullOrWhiteSpace(layer.Path) || LayerExists(layer))
            {
                return;
            }

            await DispatcherHelper.UIDispatcher.InvokeAsync(() =>
            {
                suppressValidation = true;

                var sectionNumber = sceneryLayers.Max(x => x.SectionNumber) + 1;
                layer.SectionName = string.Format("Area.{0:000}", sectionNumber);
                layer.SectionNumber = sectionNumber;

                sceneryLayers.Add(layer);
                suppressValidation = false;

                // Prioritize runs first, so the layer's incoming Layer value, not its Priority,
                // decides where it lands. Reorder then renumbers every Layer and section name
                // consecutively.
                Prioritize();
                Reorder();
            });
        }

        /// <summary>
        /// Removes a layer and recomputes priorities so they close the gap. Layer numbers are not
        /// rewritten, so a gap stays in them.
        /// </summary>
        public void DeleteLayer(SceneryLayer sceneryLayer)
        {
            if (sceneryLayer == null)
            {
                return;
            }

            sceneryLayers.Remove(sceneryLayer);
            IsDirty = true;
            // IsDirty was set with suppressValidation off and has already validated the profile
            // once. Validation runs again after the priorities change.
            Prioritize();
            profile.Validate();
        }

        /// <summary>
        /// This is a swap, not a shift, so the former top layer takes the moved layer's old
        /// priority. Moving priority 7 to the top sends the old priority 1 down to 7.
        /// </summary>
        public void MoveToTop(SceneryLayer sceneryLayer)
        {
            if (sceneryLayer == null)
            {
                return;
            }

            SwapLayers(sceneryLayer.Priority, 1);
        }

        public void MoveToBottom(SceneryLayer sceneryLayer)
        {
            if (sceneryLayer == null)
            {
                return;
            }

            // basePriority - 1 is the lowest position a movable layer can hold. The layer that was
            // there takes the moved layer's old priority.
            SwapLayers(sceneryLayer.Priority, basePriority - 1);
        }

        /// <summary>
        /// Points an existing layer at another folder. Only Folder and either RemotePath or
        /// LocalPath change; Path and the dirty flag stay as they are.
        /// </summary>
        public void EditPath(SceneryLayer sceneryLayer, string fileName)
        {
            string path = string.Empty;
            string folder = string.Empty;
            if (sceneryLayer == null || !FileNameToPath(fileName, out path, out folder))
            {
                return;
            }

            // Other layers are compared on Folder with ordinary string equality.
            var found = sceneryLayers.FirstOrDefault(x => x != sceneryLayer && x.Folder == folder);
            if (found != null)
            {
                AlertDialog.Alert(string.Format("Another layer already exists for this folder:\n{0}", string.Format("{0}, {1}", found.SectionName, found.Title)));
                return;
            }

            sceneryLayer.Folder = folder;
            if (sceneryLayer.IsRemotePath)
            {
                sceneryLayer.RemotePath = path;
            }
            else
            {
                sceneryLayer.LocalPath = path;
            }
        }

        /// <summary>
        /// Turns a chosen folder into the "\scenery" folder (folder) and the layer path (path),
        /// which is relative to the simulator root when it lies under it. An alert is shown and
        /// false is returned for a blank input, a missing "Scenery" subfolder, a missing folder, or
        /// an empty resulting path.
        /// </summary>
        private bool FileNameToPath(string fileName, out string path, out string folder)
        {
            path = string.Empty;
            folder = string.Empty;
            if (string.IsNullOrWhiteSpace(fileName))
            {
                return false;
            }

            // A folder that does not already end in "\scenery" gets a "scenery" subfolder
            // appended. That subfolder must exist.
            folder = fileName.ToLower().TrimEnd('\\');
            if (!folder.EndsWith("\\scenery"))
            {
                folder = Path.Combine(folder, "scenery");
                if (!Directory.Exists(folder))
                {
                    AlertDialog.Alert(string.Format("Folder {0} does not have a 'Scenery' subfolder", folder));
                    return false;
                }
            }

            folder = folder.ToUnc().ToLower();
            if (!Directory.Exists(folder))
            {
                AlertDialog.Alert(string.Format("Folder does not exist: {0}", folder));
                return false;
            }

            // The path starts from the lower-cased folder, then loses the simulator root, leading
            // backslashes, a trailing "\scenery" and trailing backslashes, the same steps as
            // NormalizePaths.
            path = folder;

            var simPath = profile.SimPath.ToLower();
            if (path.StartsWith(simPath))
            {
                path = path.Replace(simPath, string.Empty).TrimStart('\\');
            }
            if (path.EndsWith("\\scenery"))
            {
                path = path.Substring(0, path.LastIndexOf("\\scenery"));
            }
            path = path.TrimEnd('\\');

            if (string.IsNullOrWhiteSpace(path))
            {
                AlertDialog.Alert(string.Format("Cannot use {0} folder", Path.Combine(profile.SimPath, "Scenery")));
                return false;
            }

            return true;
        }
        #endregion
        #region data validation

        /// <summary>
        /// Rebuilds the error state for this file and its layers. Remote profiles are left with no
        /// errors at all.
        /// </summary>
        public void Validate()
        {
            ClearErrors(null);
            hasDuplicates = false;

            // For a remote profile the method returns after clearing, so no layer checks and no
            // duplicate checks run.
            if (profile.IsRemote)
            {
                return;
            }

            foreach (var item in sceneryLayers)
            {
                item.Validate();
            }

            var errors = new List<string>();

            // Duplicate section numbers and duplicate Layer numbers set hasDuplicates. Duplicate
            // paths only add errors. The field is written directly, so HasDuplicates raises no
            // notification.
            var repeaters = sceneryLayers.Duplicates(x => x.SectionNumber).ToList();
            if (repeaters.Any())
            {
                hasDuplicates = true;
                errors.Add("duplicate section numbers");
                repeaters.ForEach(x => { x.AddErrors("Layer", new List<string>() { "Another layer with the same area number exists" }); });
            }

            repeaters = sceneryLayers.Duplicates(x => x.Layer).ToList();
            if (repeaters.Any())
            {
                hasDuplicates = true;
                errors.Add("duplicate layer number");
                repeaters.ForEach(x => { x.AddErrors("Layer", new List<string>() { "Another layer with the same layer number exists" }); });
            }

            // Layers with a blank path are left out, and the comparison ignores case. Matching
            // layers get an error under "Folder".
            repeaters = sceneryLayers.Where(x => !string.IsNullOrWhiteSpace(x.LocalPath)).Duplicates(x => x.LocalPath.ToLower()).ToList();
            if (repeaters.Any())
            {
                errors.Add("duplicate local paths");
                repeaters.ForEach(x => { x.AddErrors("Folder", new List<string>() { "Another layer with the same local path exists" }); });
            }

            repeaters = sceneryLayers.Where(x => !string.IsNullOrWhiteSpace(x.RemotePath)).Duplicates(x => x.RemotePath.ToLower()).ToList();
            if (repeaters.Any())
            {
                errors.Add("duplicate remote paths");
                repeaters.ForEach(x => { x.AddErrors("Folder", new List<string>() { "Another layer with the same remote path exists" }); });
            }

            // An empty list removes the collection-level entry, because SetErrors stores only
            // non-empty lists.
            SetErrors(SceneryLayersPropertyName, errors);

            if (HasErrors)
            {
                logger.Trace(string.Format("Scenery.cfg file {0} is invalid:", profile.SceneryCfgFile));
                foreach (string error in GetErrors(null))
                {
                    logger.Trace(error);
                }
            }
        }

        /// <summary>
        /// A null or empty name returns every message from this object, prefixed "Scenery layers:
        /// ", followed by each layer's own messages. A named property returns the stored list
        /// itself, or a new empty list.
        /// </summary>
        public System.Collections.IEnumerable GetErrors(string propertyName)
        {
            var errorList = new List<string>();
            if (string.IsNullOrEmpty(propertyName))
            {
                if (HasErrors)
                {
                    foreach (var error in errors)
                    {
                        if (error.Value != null)
                        {
                            foreach (string item in error.Value)
                            {
                                errorList.Add("Scenery layers: " + item);
                            }
                        }
                    }

                    sceneryLayers.ToList().ForEach(x =>
                    {
                        if (x.HasErrors)
                        {
                            errorList.AddRange(x.GetErrors(null).Cast<string>());
                        }
                    });
                    return errorList;
                }
                return errorList;
            }
            if (errors.ContainsKey(propertyName))
            {
                return errors[propertyName];
            }

            return errorList;
        }

        public string GetAllErrors()
        {
            // The cast holds because GetErrors(null) always returns a List<string>; the messages
            // are joined with newlines.
            return string.Join("\n", GetErrors(null) as List<string>);
        }

        /// <summary>
        /// True when this object has any stored error or any layer reports errors, so a single
        /// invalid layer blocks SwapLayers.
        /// </summary>
        public bool HasErrors
        {
            get
            {
                if (errors.Any())
                {
                    return true;

                }
                else
                {
                    if (sceneryLayers.Any(x => x.HasErrors))
                    {
                        return true;
                    }
                }
                return false;
            }
        }

        public event EventHandler<DataErrorsChangedEventArgs> ErrorsChanged;
        public void SetErrors(string propertyName, List<string> propertyErrors)
        {
            // Blank property names are ignored. Otherwise the old entry is replaced, or removed
            // when the new list is null or empty.
            if (errors == null || string.IsNullOrWhiteSpace(propertyName))
            {
                return;
            }

            try
            {
                lock (sync1)
                {
                    errors.Remove(propertyName);
                    if (propertyErrors != null && propertyErrors.Any())
                    {
                        errors.Add(propertyName, propertyErrors);
                    }
                    if (ErrorsChanged != null)
                    {
                        // ErrorsChanged is raised through the UI dispatcher, so listeners receive
                        // it on the UI thread.
                        DispatcherHelper.CheckBeginInvokeOnUI(() => { ErrorsChanged(this, new DataErrorsChangedEventArgs(propertyName)); });
                    }
                }
            }
            catch (Exception ex)
            {
                logger.Trace(string.Format("Error setting errors for propertyName {0}", propertyName), ex);
            }
        }

        /// <summary>
        /// A blank name clears every stored error, and any other name clears just that entry.
        /// ErrorsChanged is raised with the name as given.
        /// </summary>
        protected void ClearErrors(string propertyName)
        {
            try
            {
                lock (sync2)
                {
                    if (string.IsNullOrWhiteSpace(propertyName))
                    {
                        errors.Clear();
                    }
                    else
                    {
                        errors.Remove(propertyName);
                    }
                    if (ErrorsChanged != null)
                    {
                        DispatcherHelper.CheckBeginInvokeOnUI(() => { ErrorsChanged(this, new DataErrorsChangedEventArgs(propertyName)); });
                    }
                }
            }
            catch (Exception ex)
            {
                if (!string.IsNullOrWhiteSpace(propertyName))
                {
                    logger.Trace(string.Format("Error cleareing errors for propertyName {0}", propertyName), ex);
                }
                else
                {
                    logger.Trace("Error setting errors", ex);
                }
            }
        }
        #endregion
        #region property changed
        /// <summary>
        /// An empty property name in PropertyChanged tells WPF bindings that every property may
        /// have changed.
        /// </summary>
        public void RefreshBindings()
        {
            RaisePropertyChanged(string.Empty);
        }

        public event PropertyChangingEventHandler PropertyChanging;
        protected virtual void RaisePropertyChanging(string propertyName)
        {
            if (PropertyChanging != null)
            {
                PropertyChanging(this, new PropertyChangingEventArgs(propertyName));
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;
        protected virtual void RaisePropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        public const string SceneryLayersPropertyName = "SceneryLayers";
        /// <summary>
        /// The changing and changed notifications fire only when a different collection instance is
        /// assigned.
        /// </summary>
        public ObservableCollection<SceneryLayer> SceneryLayers
        {
            get
            {
                return sceneryLayers;
            }

            set
            {
                if (sceneryLayers == value)
                {
                    return;
                }
                RaisePropertyChanging(SceneryLayersPropertyName);
                sceneryLayers = value;
                RaisePropertyChanged(SceneryLayersPropertyName);
            }
        }

        /// <summary>
        /// Runways and the list properties after it are filled by ProcessBgls. Their setters
        /// replace the list with no notification.
        /// </summary>
        public List<Runway> Runways
        {
            get
            {
                return runways;
            }

            set
            {
                runways = value;
            }
        }

        public List<Parking> Parkings
        {
            get
            {
                return parkings;
            }

            set
            {
                parkings = value;
            }
        }

        public List<RadioStation> RadioStations
        {
            get
            {
                return radioStations;
            }

            set
            {
                radioStations = value;
            }
        }

        public List<Helipad> Helipads
        {
            get
            {
                return helipads;
            }

            set
            {
                helipads = value;
            }
        }

        public List<TaxiWaypath> TaxiWaypaths
        {
            get
            {
                return taxiWaypaths;
            }

            set
            {
                taxiWaypaths = value;
            }
        }

        public List<Approach> Approaches
        {
            get
            {
                return approaches;
            }

            set
            {
                approaches = value;
            }
        }

        public List<TaxiWaypoint> TaxiWaypoints
        {
            get
            {
                return taxiWaypoints;
            }

            set
            {
                taxiWaypoints = value;
            }
        }

        public List<VictorAirwaySegment> VictorAirwaySegments
        {
            get
            {
                return victorAirwaySegments;
            }

            set
            {
                victorAirwaySegments = value;
            }
        }

        public List<JetAirwaySegment> JetAirwaySegments
        {
            get
            {
                return jetAirwaySegments;
            }

            set
            {
                jetAirwaySegments = value;
            }
        }

        public const string ClearCacheOnExitPropertyName = "ClearCacheOnExit";
        bool clearCacheOnExit = false;
        public bool ClearCacheOnExit
        {
            get
            {
                return clearCacheOnExit;
            }

            set
            {
                if (clearCacheOnExit == value)
                {
                    return;
                }
                RaisePropertyChanging(ClearCacheOnExitPropertyName);
                clearCacheOnExit = value;
                // The value is mirrored into the general section so that Save writes it out.
                // Without a general section, only the field changes.
                if (generalLayer != null)
                {
                    generalLayer.CleanOnExit = clearCacheOnExit;
                }
                RaisePropertyChanged(ClearCacheOnExitPropertyName);
            }
        }

        public const string IsDirtyPropertyName = "IsDirty";
        bool isDirty = false;
        /// <summary>
        /// Setting this to false also clears every layer's dirty flag. Each real change sends
        /// SceneryCfgDirtyChangedMessage.
        /// </summary>
        public bool IsDirty
        {
            get
            {
                return isDirty;
            }

            set
            {
                if (isDirty != value)
                {
                    RaisePropertyChanging(IsDirtyPropertyName);
                    isDirty = value;
                    if (!isDirty)
                    {
                        SceneryLayers.ToList().ForEach(x => { x.IsDirty = false; });
                    }
                    Messenger.Default.Send(new SceneryCfgDirtyChangedMessage(this, isDirty));
                    RaisePropertyChanged(IsDirtyPropertyName);
                }
                // Profile validation runs on every assignment, even when the value is unchanged,
                // unless suppressValidation is set.
                if (!suppressValidation)
                {
                    profile.Validate();
                }
            }
        }

        public const string HasDuplicatesPropertyName = "HasDuplicates";
        bool hasDuplicates = false;
        public bool HasDuplicates
        {
            get
            {
                return hasDuplicates;
            }

            set
            {
                if (hasDuplicates == value)
                {
                    return;
                }
                RaisePropertyChanging(HasDuplicatesPropertyName);
                hasDuplicates = value;
                RaisePropertyChanged(HasDuplicatesPropertyName);
            }
        }

        public const string HasGeneralLayerPropertyName = "HasGeneralLayer";
        bool hasGeneralLayer = false;
        public bool HasGeneralLayer
        {
            get
            {
                return hasGeneralLayer;
            }

            set
            {
                if (hasGeneralLayer == value)
                {
                    return;
                }
                RaisePropertyChanging(HasGeneralLayerPropertyName);
                hasGeneralLayer = value;
                RaisePropertyChanged(HasGeneralLayerPropertyName);
            }
        }

        public const string BasePriorityPropertyName = "BasePriority";
        int basePriority = 0;
        public int BasePriority
        {
            get
            {
                return basePriority;
            }

            set
            {
                if (basePriority == value)
                {
                    return;
                }
                RaisePropertyChanging(BasePriorityPropertyName);
                basePriority = value;
                RaisePropertyChanged(BasePriorityPropertyName);
            }
        }

        Profile profile = null;
        /// <summary>
        /// Replacing the profile does not re-read any file. Later reads, saves and validations use
        /// the new profile.
        /// </summary>
        public Profile Profile
        {
            get
            {
                return profile;
            }

            set
            {
                profile = value;
            }
        }
        #endregion
        #region private fields

        object sync1 = new object();
        object sync2 = new object();
        /// <summary>
        /// Being static, the flag is shared by every SceneryCfgFile instance.
        /// </summary>
        private static bool suppressValidation = false;
        private static Logger logger = LogManager.GetCurrentClassLogger();
        private ObservableCollection<SceneryLayer> sceneryLayers = new ObservableCollection<SceneryLayer>();
        private SceneryLayer generalLayer = null;
        /// <summary>
        /// These capacities only reserve space up front, and each list grows beyond them as needed.
        /// </summary>
        private List<Runway> runways = new List<Runway>(100000);
        private List<Parking> parkings = new List<Parking>(100000);
        private List<RadioStation> radioStations = new List<RadioStation>(50000);
        private List<Helipad> helipads = new List<Helipad>(5000);
        private List<TaxiWaypath> taxiWaypaths = new List<TaxiWaypath>(500000);
        private List<Approach> approaches = new List<Approach>(25000);
        private List<TaxiWaypoint> taxiWaypoints = new List<TaxiWaypoint>(400000);
        private List<VictorAirwaySegment> victorAirwaySegments = new List<VictorAirwaySegment>(50000);
        private List<JetAirwaySegment> jetAirwaySegments = new List<JetAirwaySegment>(50000);
        /// <summary>
        /// Keys are property names. SetErrors stores only non-empty lists, and HasErrors reads the
        /// dictionary's count.
        /// </summary>
        protected Dictionary<string, List<string>> errors = new Dictionary<string, List<string>>();
        
        #endregion
    }
}
