/*
 * Manages profiles held in FSX, Prepar3D and combined observable collections with one current
 * profile, and edits and saves simulator settings, simulator files and the scenery configuration.
 */
using DorneZa.SimLauncherX.Model.Common;
using System.Collections.ObjectModel;
using System.Threading.Tasks;

namespace DorneZa.SimLauncherX.Model.Services
{
    public interface IProfileService
    {
        Task<bool> SetProfiles();
        bool SaveProfiles();
        /// <summary>
        /// startup defaults to false, so ordinary callers omit it.
        /// </summary>
        Task<bool> EditSimSettings(bool startup = false);
        void SaveSimSettings();
        void SaveCurrentSimFiles(Simulator simulator);
        Task<bool> EditProfileSettings();
        /// <summary>
        /// sceneryCfgFile defaults to null, so callers may duplicate without naming a scenery
        /// configuration file.
        /// </summary>
        Task DuplicateProfile(string sceneryCfgFile = null);
        void DeleteCurrentProfile();
        void EditSceneryCfg();
        
        Profile CurrentProfile { get; set; }
        ObservableCollection<Profile> FsxProfiles { get; set; }
        ObservableCollection<Profile> P3dProfiles { get; set; }
        ObservableCollection<Profile> AllProfiles { get; set; }
    }
}
