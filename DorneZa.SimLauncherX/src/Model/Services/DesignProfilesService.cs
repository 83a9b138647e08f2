/*
 * Supplies fixed sample profiles for FSX and Prepar3D, and implements every profile operation as a
 * no-op or an immediate success. The two profile getters fill lists created in the constructor and
 * set the shared current profile as they do so.
 */
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using System.Windows;
using GalaSoft.MvvmLight;

using DorneZa.SimLauncherX.Model.Common;
using System.Timers;


namespace DorneZa.SimLauncherX.Model.Services
{
    public class DesignProfilesService : ServiceBase, IProfileService
    {
        /// <summary>
        /// Holds the first profile made by whichever profile getter ran most recently.
        /// </summary>
        private Profile currentProfile;

        private ObservableCollection<Profile> fsxProfiles;
        private ObservableCollection<Profile> prepar3DProfiles;
        private SimSettings fsxSettings = new SimSettings(Simulator.FSX);
        private SimSettings p3dSettings = new SimSettings(Simulator.Prepar3D);


        public Profile CurrentProfile
        {
            get { return currentProfile; }
            set { currentProfile = value; }
        }

        public ObservableCollection<Profile> FsxProfiles
        {
            get
            {
                // Each read appends two new profiles and replaces currentProfile; reading
                // FsxProfiles twice yields four items, with currentProfile pointing to the third.
                Profile file = new Profile(Simulator.FSX);
                file.IsCurrent = true;
                currentProfile = file;
                fsxProfiles.Add(file);

                file = new Profile(Simulator.FSX);
                file.Name = "Second FSX profile";
                fsxProfiles.Add(file);

                return fsxProfiles;
            }
            // Assigned values are ignored, so callers always get the list made in the constructor.
            set { }
        }

        public ObservableCollection<Profile> P3dProfiles
        {
            get
            {
                Profile file = new Profile(Simulator.Prepar3D);
                file.IsCurrent = true;
                // Overwrites any profile the FSX getter chose, so the list read last decides
                // CurrentProfile.
                currentProfile = file;
                prepar3DProfiles.Add(file);

                file = new Profile(Simulator.Prepar3D);
                file.Name = "Second Prepar3D profile";
                prepar3DProfiles.Add(file);

                return prepar3DProfiles;
            }
            set { }
        }

        public ObservableCollection<Profile> AllProfiles { get; set; }

        /// <summary>
        /// Both lists must exist before either getter runs, since the getters add to them.
        /// </summary>
        public DesignProfilesService()
        {
            fsxProfiles = new ObservableCollection<Profile>();
            prepar3DProfiles = new ObservableCollection<Profile>();
        }

        /// <summary>
        /// Has no await, so it completes at once with true.
        /// </summary>
        public async Task<bool> SetProfiles()
        {
            return true;
        }

        public bool SaveProfiles()
        {
            return true;
        }

        public void SaveSimSettings()
        {
        }

        public void EditSceneryCfg()
        {
        }

        public async Task<bool> EditProfileSettings()
        {
            return true;
        }

        public async Task<bool> EditSimSettings(bool startup = false)
        {
            return true;
        }

        /// <summary>
        /// Completes at once without duplicating anything.
        /// </summary>
        public async Task DuplicateProfile(string sceneryCfgFile = null)
        {
        }

        public void SaveCurrentSimFiles(Simulator simulator)
        {

        }

        public void DeleteCurrentProfile()
        {

        }


    }
}
