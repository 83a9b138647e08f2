/*
 * Lets the user edit the speed values of one aircraft variation and stores them in a per-simulator
 * XML file under the user's Personal folder. Setting SelectedVariation updates the title and calls
 * LoadSettings, which calls SetVSpeeds on the variation and puts a Clone() of its speeds into
 * VSpeeds for editing. Save writes the edited values into the file and assigns them back to the
 * variation, then sends a VSpeedsChangedMessage. The write covers either the selected variation or
 * every variation sharing its type and manufacturer. Undo repeats LoadSettings, which discards the
 * edits.
 */
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Messaging;
using DorneZa.SimLauncherX.Common;
using DorneZa.SimLauncherX.Messages;
using DorneZa.SimLauncherX.Model;
using DorneZa.SimLauncherX.Model.Common;
using DorneZa.SimLauncherX.Views;
using DorneZa.SimLauncherX.Model.Services;
using NLog;
using Telerik.Windows.Controls;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;

namespace DorneZa.SimLauncherX.ViewModel
{
    #region Designer Supported Properties
    public class VSpeedsDialogViewModel : ViewModelBase
    {
        #region Logger

        private static Logger logger = LogManager.GetCurrentClassLogger();
        #endregion Logger

        #region Fields

        private IProfileService profileService;
        private bool isDirty;

        #endregion Fields

        #region Properties

        public const string DialogTitlePropertyName = "DialogTitle";
        /// <summary>
        /// Replaced whenever SelectedVariation changes.
        /// </summary>
        private string dialogTitle = "SimLauncherX - Aircraft speeds";
        public string DialogTitle
        {
            get
            {
                return dialogTitle;
            }

            set
            {
                if (dialogTitle == value)
                {
                    return;
                }
                RaisePropertyChanging(DialogTitlePropertyName);
                dialogTitle = value;
                RaisePropertyChanged(DialogTitlePropertyName);
            }
        }

        public const string SelectedVariationPropertyName = "SelectedVariation";
        private AircraftVariation selectedVariation;
        public AircraftVariation SelectedVariation
        {
            get
            {
                return selectedVariation;
            }

            set
            {
                if (selectedVariation == value)
                {
                    return;
                }

                RaisePropertyChanging(SelectedVariationPropertyName);
                selectedVariation = value;
                // The title is set before LoadSettings runs, and PropertyChanged for
                // SelectedVariation is raised only after VSpeeds has been replaced, so listeners
                // see the new speeds.
                DialogTitle = string.Format("SimLauncherX - Speeds {0}", selectedVariation.UiType);
                LoadSettings();
                RaisePropertyChanged(SelectedVariationPropertyName);
            }
        }

        public const string VSpeedsPropertyName = "VSpeeds";
        private VSpeeds vSpeeds;
        public VSpeeds VSpeeds
        {
            get
            {
                return vSpeeds;
            }

            set
            {
                if (vSpeeds == value)
                {
                    return;
                }

                RaisePropertyChanging(VSpeedsPropertyName);
                vSpeeds = value;
                RaisePropertyChanged(VSpeedsPropertyName);
            }
        }
        #endregion Properties

        #region Commands
        private RelayCommand saveCommand;
        public RelayCommand SaveCommand
        {
            get
            {
                return saveCommand
                    ?? (saveCommand = new RelayCommand(
                                          () =>
                                          {
                                              // The window reference may be null, and the settings
                                              // are still saved in that case.
                                              if (vSpeedsDialog != null)
                                              {
                                                  vSpeedsDialog.DialogResult = true;
                                                  vSpeedsDialog.Close();
                                              }
                                              SaveSettings();
                                          },
                                          () =>
                                          {
                                              // Enabled only when speeds are loaded, have been
                                              // edited and report no validation errors.
                                              return vSpeeds != null && vSpeeds.IsDirty && !vSpeeds.HasErrors;
                                          }));
            }
        }

        private RelayCommand undoCommand;
        public RelayCommand UndoCommand
        {
            get
            {
                return undoCommand
                    ?? (undoCommand = new RelayCommand(
                                          () =>
                                          {
                                              LoadSettings();
                                          },
                                          () =>
                                          {
                                              // Undo needs only an edit, so values with errors can
                                              // still be reverted.
                                              return vSpeeds != null && vSpeeds.IsDirty;
                                          }));
            }
        }
        #endregion Commands

        #region Dialogs
        public VSpeedsDialog vSpeedsDialog;
        #endregion Dialogs

        #region Methods

        /// <summary>
        /// Nothing is loaded here: VSpeeds stays null, and both commands stay disabled, until
        /// SelectedVariation is set.
        /// </summary>
        public VSpeedsDialogViewModel(IProfileService profileService)
        {
            this.profileService = profileService;
        }

        private void LoadSettings()
        {
            var speedSettingsFile = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal),
                string.Format("SimLauncherX\\SimLauncherX.{0}.AircraftSpeeds.xml",
                    profileService.CurrentProfile.Sim == Simulator.FSX ? "FSX" : "P3D"));

            if (selectedVariation != null)
            {
                // SetVSpeeds is called on the variation before its VSpeeds are read. The dialog
                // edits the object returned by Clone(), not the variation's own property.
                selectedVariation.SetVSpeeds();
                VSpeeds = selectedVariation.VSpeeds.Clone();
            }

            if (vSpeeds != null)
            {
                // Cleared after loading so that freshly loaded values do not enable Save or Undo.
                vSpeeds.IsDirty = false;
            }
        }

        private void SaveSettings()
        {
            // Becomes true only if the confirmation callback reports a DialogResult of true.
            bool saveAllVariations = false;

            ConfirmDialog.Confirm(string.Format("Do you want to save these speed settings for all variations of type {0}",
                    selectedVariation.UiType),
                (s, e) =>
                {
                    if (e.DialogResult == true)
                    {
                        saveAllVariations = true;
                    }
                });

            // When saveAllVariations is true, this matches every variation with the selected
            // UiType and UiManufacturer; otherwise it matches only those with the selected Title.
            // The filter is evaluated each time the query is enumerated, and both loops below
            // enumerate it.
            IEnumerable<AircraftVariation> variations = DatabaseService.GetContext().AircraftVariations
                .Where(x => saveAllVariations
                    ? (x.UiType == this.selectedVariation.UiType && x.UiManufacturer == this.selectedVariation.UiManufacturer)
                    : x.Title == selectedVariation.Title);

            // The file name contains "FSX" when the current profile's Sim is FSX and "P3D" for any
            // other value.
            string speedsSettingsFile = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), string.Format("SimLauncherX\\SimLauncherX.{0}.AircraftSpeeds.xml", profileService.CurrentProfile.Sim == Simulator.FSX ? "FSX" : "P3D"));

            // Create empty list of XElement objects
            List<XElement> list = new List<XElement>();

            // Check if the file exists and cannot be loaded, if so leave the list empty
            if (File.Exists(speedsSettingsFile))
            {
                try
                {
                    // Load the XElements in the list
                    list = XDocument.Load(speedsSettingsFile).Descendants("Aircraft").ToList();

                    // Remove the current aircraft variation
                    foreach (var variation in variations)
                    {
                        XElement y = null;
                        // y holds the Title child of the element being tested. Only the first
                        // Aircraft element with a matching title is removed per variation, so any
                        // later duplicates already in the file remain.
                        var aircraft = list.FirstOrDefault(x => (y = x.Descendants("Title").FirstOrDefault()) != null && y.Value == variation.Title);
                        if (aircraft != null)
                            list.Remove(aircraft);
                    }
                }
                catch (Exception ex)
                {
                    // A file that cannot be loaded is logged at Trace level and its contents are
                    // dropped, so the rewritten file holds only the entries added below.
                    logger.Trace(string.Format("Error loading speed settings from {0}", speedsSettingsFile), ex);
                    list.Clear();
                }
            }

            // Add the current aircraft variation
            foreach (var variation in variations)
            {
                // Every matched variation gets the same speed values under its own Title. For
                // example, saving for a type with three variations adds three Aircraft elements
                // with identical Vs0 to Vmaxvsi values.
                list.Add(new XElement("Aircraft",
                        new XElement("Title", variation.Title),
                        new XElement("Vs0", vSpeeds.Vs0.ToString()),
                        new XElement("Vs", vSpeeds.Vs.ToString()),
                        new XElement("Vfe", vSpeeds.Vfe.ToString()),
                        new XElement("Vno", vSpeeds.Vno.ToString()),
                        new XElement("Vne", vSpeeds.Vne.ToString()),
                        new XElement("Vmaxvsi", vSpeeds.Vmaxvsi.ToString())
                        ));
            }
            
            // Create the document and write the elements in alphabetical order
            XDocument doc = new XDocument(
                new XElement("AircraftSpeeds",
                    list.OrderBy(x => x.Descendants("Title").FirstOrDefault().Value).ToArray()
                    )
                );
            
            
            // Overwrites the whole file with the merged list sorted by Title. For example, a file
            // holding A, B and C that is saved for B alone keeps A and C, replaces B, and is
            // written back as A, B, C.
            doc.Save(speedsSettingsFile);

            if (selectedVariation != null)
            {
                // The variation receives another Clone() of the edited speeds, and the change is
                // announced through the default Messenger with this view model as the sender.
                selectedVariation.VSpeeds = vSpeeds.Clone();
                Messenger.Default.Send(new VSpeedsChangedMessage(this, selectedVariation));
            }

            // Clearing the flag disables Save and Undo until the next edit.
            vSpeeds.IsDirty = false;
        }
        #endregion Methods
    }
    #endregion Designer Supported Properties
}
