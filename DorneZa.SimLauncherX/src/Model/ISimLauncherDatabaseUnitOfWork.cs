/*
 * Exposes each stored entity set as an IQueryable on a Telerik OpenAccess unit of work. Callers
 * compose LINQ queries on these roots, and the queries run when they are enumerated.
 */
using System;
using Telerik.OpenAccess;
using System.Linq;


namespace DorneZa.SimLauncherX.Model
{
/// <summary>
/// Adds only query roots; saving and the other unit-of-work operations come from the inherited
/// IUnitOfWork.
/// </summary>
public interface ISimLauncherDatabaseUnitOfWork : IUnitOfWork
{
	/// <summary>
	/// Property names are plural and element types singular, except Ils, whose property and type
	/// share one name.
	/// </summary>
	IQueryable<Runway> Runways { get; }
	IQueryable<Parking> Parkings { get; }
	IQueryable<Airline> Airlines { get; }
	IQueryable<RadioStation> RadioStations { get; }
	IQueryable<AircraftType> AircraftTypes { get; }
	IQueryable<ParkingCategory> ParkingCategories { get; }
	IQueryable<ParkingType> ParkingTypes { get; }
	IQueryable<FuelTank> FuelTanks { get; }
	IQueryable<PayloadStation> PayloadStations { get; }
	IQueryable<AircraftVariation> AircraftVariations { get; }
	IQueryable<FuelTankType> FuelTankTypes { get; }
	IQueryable<Camera> Cameras { get; }
	IQueryable<WeatherTheme> WeatherThemes { get; }
	IQueryable<Engine> Engines { get; }
	IQueryable<Vor> Vors { get; }
	IQueryable<Ils> Ils { get; }
	IQueryable<Ndb> Ndbs { get; }
	IQueryable<Marker> Markers { get; }
	IQueryable<Boundary> Boundaries { get; }
	IQueryable<BoundaryPoint> BoundaryPoints { get; }
	IQueryable<Waypoint> Waypoints { get; }
	IQueryable<AirwayEntry> AirwayEntries { get; }
	IQueryable<Airport> Airports { get; }
	IQueryable<Helipad> Helipads { get; }
	IQueryable<Apron> Aprons { get; }
	IQueryable<ApronVertex> ApronVertices { get; }
	IQueryable<TaxiWaypoint> TaxiWaypoints { get; }
	IQueryable<TaxiWaypath> TaxiWaypaths { get; }
	IQueryable<Approach> Approaches { get; }
	IQueryable<ApproachLeg> ApproachLegs { get; }
	IQueryable<Transition> Transitions { get; }
	IQueryable<VictorAirwaySegment> VictorAirwaySegments { get; }
	IQueryable<JetAirwaySegment> JetAirwaySegments { get; }
	/// <summary>
	/// Inside this namespace, a model type named TimeZone or Version takes precedence over the
	/// System.TimeZone and System.Version imported by using System.
	/// </summary>
	IQueryable<TimeZone> TimeZones { get; }
	IQueryable<Version> Versions { get; }
}
}
