namespace DorneZa.SimLauncherX.Model
{
    using GalaSoft.MvvmLight;
    using GalaSoft.MvvmLight.Messaging;
    using GalaSoft.MvvmLight.Threading;
    using DorneZa.SimLauncherX.Messages;
    using DorneZa.SimLauncherX.Model.Common;

    /// <summary>
    ///     This class contains all the engine parameters for an individual aircraft engine.
    /// </summary>
    public class EngineParameters : ObservableObject
    {
        /// <summary>
        ///     The <see cref="Flight" /> instance to which this <see cref="EngineParameters" /> belongs.
        /// </summary>
        private Flight parentFlight;

        /// <summary>
        ///     The index number of the engine.
        ///     Starting with 1.
        /// </summary>
        public const string EngineNumberPropertyName = "EngineNumber";

        private int engineNumber;

        /// <summary>
        ///     The afterburner stage.
        /// </summary>
        public const string AfterburnerStagePropertyName = "AfterburnerStage";

        private int afterburnerStage;

        /// <summary>
        ///     Indicates whether or not the carburetor heat is on or off.
        /// </summary>
        private bool carbHeat;

        /// <summary>
        ///     The cowl flap percentage.
        /// </summary>
        public const string CowlFlapPercentagePropertyName = "CowlFlapPercentage";

        private double cowlFlapPercentage;

        /// <summary>
        ///     The engine RPM percentage.
        /// </summary>
        public const string EngineRpmPercentagePropertyName = "EngineRpmPercentage";

        private double engineRpmPercentage;

        /// <summary>
        ///     Indicates whether or not the fuel pump is on or off.
        /// </summary>
        private bool fuelPump;

        /// <summary>
        ///     Indicates whether or not the generator is on or off.
        /// </summary>
        private bool generator;

        /// <summary>
        ///     Indicates whether or not the left magneto is on or off.
        /// </summary>
        public const string LeftMagnetoPropertyName = "LeftMagneto";

        private bool leftMagneto;

        /// <summary>
        ///     The mixture lever percentage.
        /// </summary>
        public const string MixtureLeverPercentagePropertyName = "MixtureLeverPercentage";

        private double mixtureLeverPercentage;

        /// <summary>
        ///     The propeller lever percentage.
        /// </summary>
        public const string PropellerLeverPercentagePropertyName = "PropellerLeverPercentage";

        private double propellerLeverPercentage;

        /// <summary>
        ///     Indicates whether or not the right magneto is on or off.
        /// </summary>
        public const string RightMagnetoPropertyName = "RightMagneto";

        private bool rightMagneto;

        /// <summary>
        ///     The throttle lever percentage.
        /// </summary>
        public const string ThrottleLeverPercentagePropertyName = "ThrottleLeverPercentage";

        private double throttleLeverPercentage;

        /// <summary>
        ///     Initializes a new instance of the <see cref="EngineParameters" /> class.
        /// </summary>
        /// <param name="engineNumber">The index number of the engine. Starting with 1.</param>
        /// <param name="parentFlight">The <see cref="Flight" /> instance to which this <see cref="EngineParameters" /> belongs.</param>
        public EngineParameters(int engineNumber, Flight parentFlight)
        {
            this.engineNumber = engineNumber;
            this.throttleLeverPercentage = 0;
            this.propellerLeverPercentage = 0;
            this.mixtureLeverPercentage = 0;
            this.engineRpmPercentage = 0;
            this.leftMagneto = false;
            this.rightMagneto = false;
            this.generator = false;
            this.cowlFlapPercentage = 0;
            this.fuelPump = false;
            this.carbHeat = false;
            this.afterburnerStage = 0;

            this.parentFlight = parentFlight;
        }

        /// <summary>
        ///     Initializes a new instance of the <see cref="EngineParameters" /> class.
        /// </summary>
        /// <param name="parsedData">The aircraft data instance where the properties should be read from.</param>
        /// <param name="engineNumber">The index number of the engine. Starting with 1.</param>
        /// <param name="parentFlight">The <see cref="Flight" /> instance to which this <see cref="EngineParameters" /> belongs.</param>
        public EngineParameters(SimIniData parsedData, int engineNumber, Flight parentFlight)
        {
            this.engineNumber = engineNumber;
            // The file keeps lever positions as fractions and this class keeps percentages, so
            // each read multiplies by 100. A stored 0.75 becomes 75.
            this.throttleLeverPercentage =
                100 * parsedData.Read<double>(string.Format("Engine Parameters.{0}.0", engineNumber), "ThrottleLeverPct");
            this.propellerLeverPercentage =
                100 * parsedData.Read<double>(string.Format("Engine Parameters.{0}.0", engineNumber), "PropellerLeverPct");
            this.mixtureLeverPercentage =
                100 * parsedData.Read<double>(string.Format("Engine Parameters.{0}.0", engineNumber), "MixtureLeverPct");
            this.engineRpmPercentage = 100 *
                                       parsedData.Read<double>(string.Format("Engine Parameters.{0}.0", engineNumber), "Pct Engine RPM");
            // The magneto keys reuse the property name constants, so renaming those constants also
            // renames the keys in the flight file.
            this.leftMagneto = parsedData.Read<bool>(string.Format("Engine Parameters.{0}.0", engineNumber), LeftMagnetoPropertyName);
            this.rightMagneto = parsedData.Read<bool>(string.Format("Engine Parameters.{0}.0", engineNumber),
                RightMagnetoPropertyName);
            this.generator = parsedData.Read<bool>(string.Format("Engine Parameters.{0}.0", engineNumber), "GeneratorSwitch");
            this.cowlFlapPercentage = 100 * parsedData.Read<double>(string.Format("Engine Parameters.{0}.0", engineNumber),
                                                    "CowlFlapPct");
            this.fuelPump = parsedData.Read<bool>(string.Format("Engine Parameters.{0}.0", engineNumber), "FuelPumpSwitch");
            this.carbHeat = parsedData.Read<bool>(string.Format("Engine Parameters.{0}.0", engineNumber), "CarbHeat/DeiceSwitch");
            // The afterburner stage is stored as a plain integer and is not scaled.
            this.afterburnerStage = parsedData.Read<int>(string.Format("Engine Parameters.{0}.0", engineNumber), "Afterburner");

            this.parentFlight = parentFlight;
        }

        /// <summary>
        ///     Writes the engine parameters to the given flight data.
        /// </summary>
        /// <param name="iniData">The flight data instance where the properties should be written to.</param>
        /// <param name="engineNumber">The index number of the engine. Starting with 1.</param>
        public void Save(SimIniData iniData, int engineNumber)
        {
            // The section name must match the one used by the reading constructor, or saved values
            // will not load back. Engine 2 gives "Engine Parameters.2.0".
            string section = string.Format("Engine Parameters.{0}.0", engineNumber);
            // Every percentage is divided by 100 here to undo the scaling applied on read. A value
            // of 75 is written as 0.75.
            iniData.Write<double>(section, "ThrottleLeverPct", this.throttleLeverPercentage / 100);
            iniData.Write<double>(section, "PropellerLeverPct", this.propellerLeverPercentage / 100);
            iniData.Write<double>(section, "MixtureLeverPct", this.mixtureLeverPercentage / 100);
            iniData.Write<double>(section, "Pct Engine RPM", this.engineRpmPercentage / 100);
            iniData.Write<bool>(section, LeftMagnetoPropertyName, this.leftMagneto);
            iniData.Write<bool>(section, RightMagnetoPropertyName, this.rightMagneto);
            iniData.Write<bool>(section, "GeneratorSwitch", this.generator);
            iniData.Write<double>(section, "CowlFlapPct", this.cowlFlapPercentage / 100);
            iniData.Write<bool>(section, "FuelPumpSwitch", this.fuelPump);
            iniData.Write<bool>(section, "CarbHeat/DeiceSwitch", this.carbHeat);
            iniData.Write<int>(section, "Afterburner", this.afterburnerStage);
        }

        /// <summary>
        ///     The <see cref="Flight" /> instance to which this <see cref="EngineParameters" /> belongs.
        /// </summary>
        public Flight ParentFlight
        {
            get
            {
                return this.parentFlight;
            }

            set
            {
                this.parentFlight = value;
            }
        }

        /// <summary>
        ///     The index number of the engine.
        ///     Starting with 1.
        /// </summary>
        public int EngineNumber
        {
            get
            {
                return this.engineNumber;
            }

            // Assignments are ignored, so the engine number never changes after construction.
            set
            {
            }
        }

        /// <summary>
        ///     The afterburner stage.
        /// </summary>
        public int AfterburnerStage
        {
            get
            {
                return this.afterburnerStage;
            }

            set
            {
                if (this.afterburnerStage == value)
                {
                    return;
                }

                this.RaisePropertyChanging(() => this.AfterburnerStage);
                this.afterburnerStage = value;
                this.RaisePropertyChanged(() => this.AfterburnerStage);
                // Every real change marks the owning flight as changed, so parentFlight must be
                // set before any setter runs. Setting an equal value returns early and leaves the
                // flag alone.
                this.parentFlight.IsDirty = true;
            }
        }

        /// <summary>
        ///     Indicates whether or not the carburetor heat is on or off.
        /// </summary>
        public bool CarbHeat
        {
            get
            {
                return this.carbHeat;
            }

            set
            {
                if (this.carbHeat == value)
                {
                    return;
                }

                this.RaisePropertyChanging(() => this.CarbHeat);
                this.carbHeat = value;
                this.RaisePropertyChanged(() => this.CarbHeat);
                this.parentFlight.IsDirty = true;
            }
        }

        /// <summary>
        ///     The cowl flap percentage.
        /// </summary>
        public double CowlFlapPercentage
        {
            get
            {
                return this.cowlFlapPercentage;
            }
            set
            {
                // Plain equality is used on doubles, so a value that differs only by rounding
                // still counts as a change and marks the flight.
                if (this.cowlFlapPercentage == value)
                {
                    return;
                }

                this.RaisePropertyChanging(() => this.CowlFlapPercentage);
                this.cowlFlapPercentage = value;
                this.RaisePropertyChanged(() => this.CowlFlapPercentage);
                this.parentFlight.IsDirty = true;
            }
        }

        /// <summary>
        ///     The engine RPM percentage.
        /// </summary>
        public double EngineRpmPercentage
        {
            get
            {
                return this.engineRpmPercentage;
            }
            set
            {
                if (this.engineRpmPercentage == value)
                {
                    return;
                }

                this.RaisePropertyChanging(() => this.EngineRpmPercentage);

                // Zero counts as stopped, so a message is sent only when the value moves from zero
                // to non-zero or back. Changing 40 to 60 sends nothing.
                if (value == 0 || this.engineRpmPercentage == 0)
                {
                    // engine turned on or off
                    bool started = this.engineRpmPercentage == 0;
                    DispatcherHelper.CheckBeginInvokeOnUI(
                        () =>
                        Messenger.Default.Send(new EngineStartedMessage(this, started)));
                }

                this.engineRpmPercentage = value;
                this.RaisePropertyChanged(() => this.EngineRpmPercentage);
                this.parentFlight.IsDirty = true;
            }
        }

        /// <summary>
        ///     Indicates whether or not the fuel pump is on or off.
        /// </summary>
        public bool FuelPump
        {
            get
            {
                return this.fuelPump;
            }

            set
            {
                if (this.fuelPump == value)
                {
                    return;
                }

                this.RaisePropertyChanging(() => this.FuelPump);
                this.fuelPump = value;
                this.RaisePropertyChanged(() => this.FuelPump);
                this.parentFlight.IsDirty = true;
            }
        }

        /// <summary>
        ///     Indicates whether or not the generator is on or off.
        /// </summary>
        public bool Generator
        {
            get
            {
                return this.generator;
            }

            set
            {
                if (this.generator == value)
                {
                    return;
                }

                this.RaisePropertyChanging(() => this.Generator);
                this.generator = value;
                this.RaisePropertyChanged(() => this.Generator);
                this.parentFlight.IsDirty = true;
            }
        }

        /// <summary>
        ///     Indicates whether or not the left magneto is on or off.
        /// </summary>
        public bool LeftMagneto
        {
            get
            {
                return this.leftMagneto;
            }

            set
            {
                if (this.leftMagneto == value)
                {
                    return;
                }

                this.RaisePropertyChanging(() => this.LeftMagneto);
                this.leftMagneto = value;
                this.RaisePropertyChanged(() => this.LeftMagneto);
                this.parentFlight.IsDirty = true;
            }
        }

        /// <summary>
        ///     The mixture lever percentage.
        /// </summary>
        public double MixtureLeverPercentage
        {
            get
            {
                return this.mixtureLeverPercentage;
            }
            set
            {
                if (this.mixtureLeverPercentage == value)
                {
                    return;
                }

                this.RaisePropertyChanging(() => this.MixtureLeverPercentage);
                this.mixtureLeverPercentage = value;
                this.RaisePropertyChanged(() => this.MixtureLeverPercentage);
                this.parentFlight.IsDirty = true;
            }
        }

        /// <summary>
        ///     The propeller lever percentage.
        /// </summary>
        public double PropellerLeverPercentage
        {
            get
            {
                return this.propellerLeverPercentage;
            }
            set
            {
                if (this.propellerLeverPercentage == value)
                {
                    return;
                }

                this.RaisePropertyChanging(() => this.PropellerLeverPercentage);
                this.propellerLeverPercentage = value;
                this.RaisePropertyChanged(() => this.PropellerLeverPercentage);
                this.parentFlight.IsDirty = true;
            }
        }

        /// <summary>
        ///     Indicates whether or not the right magneto is on or off.
        /// </summary>
        public bool RightMagneto
        {
            get
            {
                return this.rightMagneto;
            }

            set
            {
                if (this.rightMagneto == value)
                {
                    return;
                }

                this.RaisePropertyChanging(() => this.RightMagneto);
                this.rightMagneto = value;
                this.RaisePropertyChanged(() => this.RightMagneto);
                this.parentFlight.IsDirty = true;
            }
        }

        /// <summary>
        ///     The throttle lever percentage.
        /// </summary>
        public double ThrottleLeverPercentage
        {
            get
            {
                return this.throttleLeverPercentage;
            }
            set
            {
                if (this.throttleLeverPercentage == value)
                {
                    return;
                }

                this.RaisePropertyChanging(() => this.ThrottleLeverPercentage);
                this.throttleLeverPercentage = value;
                this.RaisePropertyChanged(() => this.ThrottleLeverPercentage);
                this.parentFlight.IsDirty = true;
            }
        }

        /// <summary>
        ///     Clones the current object.
        /// </summary>
        /// <returns>A cloned instance.</returns>
        public EngineParameters Clone()
        {
            // The copy is shallow and shares the same parent flight, so changing a copy's settings
            // also marks the original's flight as changed.
            return (EngineParameters)this.MemberwiseClone();
        }
    }
}
