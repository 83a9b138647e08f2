using Telerik.OpenAccess;
using System.Linq;


namespace DorneZa.SimLauncherX.Model.Mef
{
/// <summary>
/// Unit of work exposing only the MEF entry set.
/// </summary>
public interface IMefDatabaseUnitOfWork : IUnitOfWork
{
	IQueryable<MefEntry> MefEntries { get; }
}
}
