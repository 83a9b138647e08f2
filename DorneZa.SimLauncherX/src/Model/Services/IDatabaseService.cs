/*
 * Loads the database for a profile asynchronously and reports errors as a list and as a single
 * fatal error text.
 */
using DorneZa.SimLauncherX.Model.Common;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace DorneZa.SimLauncherX.Model.Services
{
    public interface IDatabaseService
    {
        bool HasErrors { get; }
        string FatalError { get; }
        List<string> Errors { get; }
        Task LoadDatabaseAsync(Profile profile, DatabaseRebuild recreate);
    }
}
