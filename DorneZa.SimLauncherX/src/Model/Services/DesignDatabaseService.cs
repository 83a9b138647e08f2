/*
 * Design-time database service whose load only sets the static DatabaseReady flag, which all
 * instances share, to true on a pool thread; the profile and rebuild arguments are never read,
 * Errors stays null until a caller assigns it, and HasErrors stays false.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using DorneZa.SimLauncherX.Model.Common;

namespace DorneZa.SimLauncherX.Model.Services
{
    public class DesignDatabaseService : ServiceBase, IDatabaseService
    {
        #region IDatabaseService Members

        public static bool DatabaseReady = true;
        public List<string> Errors { get; set; }
        public string FatalError { get; set; }
        public bool HasErrors { get; set; }

        public async Task LoadDatabaseAsync(Profile profile, DatabaseRebuild recreate)
        {
            await Task.Run(() =>
            {
                DatabaseReady = true;
            });
        }
        #endregion
    }
}
