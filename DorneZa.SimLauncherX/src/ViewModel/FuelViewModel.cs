/*
 * Holds the fuel and payload pane's unit choices, the flight it shows and that flight's fuel load
 * picture, and keeps them in step with the rest of the app through the MVVM Light default
 * messenger. The constructor subscribes to messages. A changed flight replaces SelectedFlight and
 * rebuilds the picture, a non-sim aircraft variation change rebuilds it too, and a database
 * rebuild clears the flight. Unit requests are answered from the two bool flags. Setting
 * WeightInKilograms or FuelInVolume broadcasts the new unit so other listeners can follow. The
 * reset command reloads the flight's fuel and payload and announces it, and an undo aimed at this
 * pane runs that same command.
 */
using System;
using System.Windows.Media.Imaging;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Messaging;
using GalaSoft.MvvmLight.Command;
using System.IO;
using DorneZa.SimLauncherX.Model;
using DorneZa.SimLauncherX.Messages;
using DorneZa.SimLauncherX.Common;
using DorneZa.SimLauncherX.Model.Services;

namespace DorneZa.SimLauncherX.ViewModel
{
    /// <summary>
    /// This class contains properties that the fuel and payload view can data bind to.
    /// </summary>
    public class FuelViewModel : ViewModelBase
    {

        #region Private variables

        /// <summary>
        /// Read only in SetFuelLoadImage, to find the simulator folder through
        /// CurrentProfile.SimPath.
        /// </summary>
        private IProfileService profileService;
        /// <summary>
        /// Backing fields for WeightUnit and FuelUnit; the kilogram and volume setters never touch
        /// them, so they keep these texts unless set from outside.
        /// </summary>
        private string weightUnit = "Pounds";
        private string fuelUnit = "Gallons";

        /// <summary>
        /// Label texts whose starting values match the default false state of WeightInKilograms.
        /// </summary>
        private string fuelUnitWeightText = "Pounds";
        private string fuelUnitVolumeText = "Gallons";

        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets the FuelLoadImage property.
        /// </summary>
        public const string FuelLoadImagePropertyName = "FuelLoadImage";

        /// <summary>
        /// Stays null until SetFuelLoadImage succeeds, and is not cleared when a database rebuild
        /// clears the flight.
        /// </summary>
        private BitmapImage fuelLoadImage = null;

        /// <summary>
        /// Gets or sets the property value.
        /// </summary>
        public BitmapImage FuelLoadImage
        {
            get
            {
                return fuelLoadImage;
            }

            set
            {
                // BitmapImage compares by reference here, and SetFuelLoadImage always builds a new
                // instance, so its assignments always raise notifications.
                if (fuelLoadImage == value)
                {
                    return;
                }

                RaisePropertyChanging(FuelLoadImagePropertyName);
                fuelLoadImage = value;
                RaisePropertyChanged(FuelLoadImagePropertyName);
            }
        }

        /// <summary>
        /// Gets or sets the WeightUnit property.
        /// </summary>
        public const string WeightUnitPropertyName = "WeightUnit";

        public string WeightUnit
        {
            get
            {
                return weightUnit;
            }

            set
            {
                if (weightUnit == value)
                {
                    return;
                }

                RaisePropertyChanging(WeightUnitPropertyName);
                weightUnit = value;
                RaisePropertyChanged(WeightUnitPropertyName);
            }
        }

        /// <summary>
        /// Gets or sets the FuelUnit property.
        /// </summary>
        public const string FuelUnitPropertyName = "FuelUnit";

        public string FuelUnit
        {
            get
            {
                return fuelUnit;
            }

            set
            {
                if (fuelUnit == value)
                {
                    return;
                }

                RaisePropertyChanging(FuelUnitPropertyName);
                fuelUnit = value;
                RaisePropertyChanged(FuelUnitPropertyName);
            }
        }


        /// <summary>
        /// Gets or sets the SelectedFlight property.
        /// </summary>
        public const string SelectedFlightPropertyName = "SelectedFlight";

        private Flight selectedFlight = null;

        /// <summary>
        /// Gets or sets the property value.
        /// </summary>
        public Flight SelectedFlight
        {
            get
            {
                return selectedFlight;
            }

            set
            {
                // Unlike the other setters there is no equality check, so assigning the same
                // flight still raises both notifications.
                RaisePropertyChanging(SelectedFlightPropertyName);
                selectedFlight = value;
                RaisePropertyChanged(SelectedFlightPropertyName);
            }
        }

        /// <summary>
        /// Gets or sets the WeightInKilograms property.
        /// </summary>
        public const string WeightInKilogramsPropertyName = "WeightInKilograms";

        private bool weightInKilograms = false;

        /// <summary>
        /// Gets or sets the property value.
        /// </summary>
        public bool WeightInKilograms
        {
            get
            {
                return weightInKilograms;
            }

            set
            {
                if (weightInKilograms == value)
                {
                    return;
                }

                RaisePropertyChanging(WeightInKilogramsPropertyName);
                weightInKilograms = value;

                // The weight flag also picks the volume label: kilograms pair with liters, and
                // pounds with gallons.
                if (weightInKilograms)
                {
                    this.FuelUnitWeightText = "Kilograms";
                    this.FuelUnitVolumeText = "Liters";
                }
                else
                {
                    this.FuelUnitWeightText = "Pounds";
                    this.FuelUnitVolumeText = "Gallons";
                }

                // Sent after the field and labels change but before PropertyChanged for the flag.
                // A handler that asks back through RequestWeightUnitMessage already gets the new
                // unit. For example, setting true sends WeightUnits.Kilograms.
                Messenger.Default.Send(new WeightUnitChangedMessage(this, this.weightInKilograms ? WeightUnits.Kilograms : WeightUnits.Pounds));
                RaisePropertyChanged(WeightInKilogramsPropertyName);
            }
        }

        /// <summary>
        /// Gets or sets the FuelInVolume property.
        /// </summary>
        public const string VolumeInLitersPropertyName = "FuelInVolume";

        private bool fuelInVolume = false;

        /// <summary>
        /// Gets or sets the property value.
        /// </summary>
        public bool FuelInVolume
        {
            get
            {
                return fuelInVolume;
            }

            set
            {
                if (fuelInVolume == value)
                {
                    return;
                }

                // The constant's value "FuelInVolume" matches this property's name, which is what
                // bindings listen for.
                RaisePropertyChanging(VolumeInLitersPropertyName);
                fuelInVolume = value;
                // Unlike the weight flag, this changes no label text; it only broadcasts Volume or
                // Weight.
                Messenger.Default.Send(new FuelUnitChangedMessage(this, this.fuelInVolume ? FuelUnits.Volume : FuelUnits.Weight));
                RaisePropertyChanged(VolumeInLitersPropertyName);
            }
        }

        /// <summary>
        /// Gets or sets the FuelUnitWeightText property.
        /// </summary>
        public const string FuelUnitWeightTextPropertyName = "FuelUnitWeightText";

        public string FuelUnitWeightText
        {
            get
            {
                return fuelUnitWeightText;
            }

            set
            {
                if (fuelUnitWeightText == value)
                {
                    return;
                }

                RaisePropertyChanging(FuelUnitWeightTextPropertyName);
                fuelUnitWeightText = value;
                RaisePropertyChanged(FuelUnitWeightTextPropertyName);
            }
        }

        /// <summary>
        /// Gets or sets the FuelUnitVolumeText property.
        /// </summary>
        public const string FuelUnitVolumeTextPropertyName = "FuelUnitVolumeText";

        public string FuelUnitVolumeText
        {
            get
            {
                return fuelUnitVolumeText;
            }

            set
            {
                if (fuelUnitVolumeText == value)
                {
                    return;
                }

                RaisePropertyChanging(FuelUnitVolumeTextPropertyName);
                fuelUnitVolumeText = value;
                RaisePropertyChanged(FuelUnitVolumeTextPropertyName);
            }
        }

        #endregion

        #region Commands

        private RelayCommand resetFuelAndPayloadCommand;

        public RelayCommand ResetFuelAndPayloadCommand
        {
            get
            {
                // Created once and cached, so the undo handler's CanExecute and Execute calls
                // reach the same instance that the view binds to.
                return resetFuelAndPayloadCommand
                    ?? (resetFuelAndPayloadCommand = new RelayCommand(
                    () =>
                    {
                        // The action dereferences selectedFlight with no check of its own, so it
                        // relies on the predicate below having passed, as the undo handler
                        // ensures.
                        this.selectedFlight.ReloadFuelPayload();
                        // Sent after the reload so listeners read the reloaded values.
                        Messenger.Default.Send(new FuelPayloadResetMessage(this));
                    },
                    () => { return this.selectedFlight != null && this.selectedFlight.Aircraft != null;  }));
            }
        }
        #endregion

        #region "Constructor"
        public FuelViewModel(IProfileService profileService)
        {
            this.profileService = profileService;

            // Each handler is registered with this instance as recipient. A rebuild clears the
            // flight, which disables the reset command but leaves the old picture in place.
            Messenger.Default.Register<RecreatingDatabaseMessage>(this, (message) =>
            {
                this.SelectedFlight = null;
            });

            Messenger.Default.Register<FlightChangedMessage>(this, (message) =>
            {
                // The flight is assigned first because SetFuelLoadImage reads selectedFlight.
                this.SelectedFlight = message.NewFlight;
                this.SetFuelLoadImage();
            });

            Messenger.Default.Register<AircraftVariationChangedMessage>(this, (message) =>
            {
                // Only variation changes not flagged as sim aircraft rebuild the picture.
                if (!message.IsSimAircraft)
                {
                    this.SetFuelLoadImage();
                }
            });

            Messenger.Default.Register<RequestWeightUnitMessage>(this, (message) =>
            {
                // The requester supplies a callback, which is answered at once from the current
                // flag rather than by a reply message.
                message.Action(this.weightInKilograms ? WeightUnits.Kilograms : WeightUnits.Pounds);
            });

            Messenger.Default.Register<RequestFuelUnitMessage>(this, (message) =>
            {
                message.Action(this.fuelInVolume ? FuelUnits.Volume : FuelUnits.Weight);
            });

            Messenger.Default.Register<UndoMessage>(this, (message) =>
            {
                // CanExecute is checked first, so an undo arriving with no flight or aircraft does
                // nothing.
                if (message.Pane == Common.PaneTypes.FuelPayload && ResetFuelAndPayloadCommand.CanExecute(null))
                {
                    ResetFuelAndPayloadCommand.Execute(null);
                }
            });
        }
        #endregion
        /// <summary>
        /// Builds the picture path from SimPath plus Uires\img_fuelload_ and a suffix, then
        /// publishes the loaded picture. For example, SimPath C:\Sim with an Airplane category
        /// gives C:\Sim\Uires\img_fuelload_plane.bmp, and every other category gives the chopper
        /// file. If any null guard fails, FuelLoadImage keeps its previous value.
        /// </summary>
        private void SetFuelLoadImage()
        {
            if (this.selectedFlight != null && this.selectedFlight.Aircraft != null && this.selectedFlight.Aircraft.Variation != null)
            {
                if (this.selectedFlight.Aircraft.Variation.AircraftType != null && profileService.CurrentProfile.SimPath != null)
                {
                    BitmapImage image = new BitmapImage();
                    image.BeginInit();
                    // OnLoad reads the whole file during EndInit and keeps it in memory, so the
                    // file is not held open afterwards.
                    image.CacheOption = BitmapCacheOption.OnLoad;
                    // RelativeOrAbsolute lets a relative SimPath produce a relative URI instead of
                    // throwing.
                    image.UriSource = new Uri(Path.Combine(profileService.CurrentProfile.SimPath, string.Format(@"Uires\img_fuelload_{0}.bmp", this.selectedFlight.Aircraft.Variation.AircraftType.Category == AircraftCategories.Airplane ? "plane" : "chopper")), UriKind.RelativeOrAbsolute);
                    image.EndInit();
                    // Freezing makes the picture read-only and usable from other threads; checking
                    // CanFreeze first avoids an exception when it cannot be frozen.
                    if (image.CanFreeze)
                    {
                        image.Freeze();
                    }
                    this.FuelLoadImage = image;
                }
            }
        }
    }
}
