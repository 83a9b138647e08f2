using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using GalaSoft.MvvmLight.Messaging;
using GalaSoft.MvvmLight.Threading;
using DorneZa.SimLauncherX.Common;
using DorneZa.SimLauncherX.Messages;
using DorneZa.SimLauncherX.Model;
using DorneZa.SimLauncherX.Model.Services;
using DorneZa.SimLauncherX.ViewModel;
using Telerik.Windows.Controls;
using Telerik.Windows.Controls.GridView;

namespace DorneZa.SimLauncherX.Views
{
    /// <summary>
    /// Interaction logic for FuelView.xaml
    /// </summary>
    public partial class FuelView
    {
        /// <summary>
        /// the actual unit of weight used in the application
        /// </summary>
        private WeightUnits weightUnit;

        /// <summary>
        /// the actual unit of fuel used in the application
        /// </summary>
        private FuelUnits fuelUnit;

        /// <summary>
        /// The tooltip showing the fuel weight too high
        /// </summary>
        private ToolTip fuelToHighTooltip;

        /// <summary>
        /// the tooltip showing the gross weight too high
        /// </summary>
        private ToolTip grossweightToHighTooltip;

        /// <summary>
        /// Provides an easy accessor to the Viewmodel
        /// </summary>
        public FuelViewModel Vm
        {
            // Returns null until a FuelViewModel is set as DataContext, and throws if the
            // DataContext is of another type.
            get { return (FuelViewModel) DataContext; }
        }

        public FuelView()
        {
            this.InitializeComponent();

            // register custom keyboard provider for fuel grid
            xFuelGrid.KeyboardCommandProvider = new GridCustomKeyboardCommandProvider(xFuelGrid);
            // register custom keyboard provider for payload grid
            xPayloadGrid.KeyboardCommandProvider = new GridCustomKeyboardCommandProvider(xPayloadGrid);

            // register for the weight unit changed message
            Messenger.Default.Register<WeightUnitChangedMessage>(this, UpdateWeights);
            // register for the fuel unit changed message
            Messenger.Default.Register<FuelUnitChangedMessage>(this, UpdateVolumes);
            // After a reset both grids are reloaded and the totals redrawn, and then the flight is
            // marked clean. The flag is cleared last so the reload does not leave it dirty.
            Messenger.Default.Register<FuelPayloadResetMessage>(this, _ =>
                                                                          {
                                                                              xFuelGrid.Rebind();
                                                                              xPayloadGrid.Rebind();
                                                                              UpdateData();
                                                                              if (Vm != null)
                                                                              {
                                                                                  Vm.SelectedFlight.IsFuelPayloadDirty = false;
                                                                              }
                                                                          });
            Messenger.Default.Register<PaneActivatedMessage>(this, message =>
            {
                if(message.NewPane == PaneTypes.FuelPayload)
                {
                    xFuelGrid.Focus();
                }
            });

            // create the tooltips for fuel and gross weight too high
            fuelToHighTooltip = new ToolTip { Content = "Fuel more than maximum allowed" };
            grossweightToHighTooltip = new ToolTip { Content = "Gross weight higher than maximum allowed" };
        }

        /// <summary>
        /// The unit for fuel changed. Update the viewmodel
        /// </summary>
        /// <param name="message"></param>
        private void UpdateVolumes(FuelUnitChangedMessage message)
        {
            fuelUnit = message.NewVolumeUnit;
            UpdateData();
        }

        /// <summary>
        /// The unit for weight changed. Update the viewmodel
        /// </summary>
        /// <param name="message"></param>
        private void UpdateWeights(WeightUnitChangedMessage message)
        {
            weightUnit = message.NewWeightUnit;
            UpdateData();
        }

        /// <summary>
        /// Shows the empty, fuel, payload, gross and maximum gross weights in the chosen units
        /// (fuel as Capacity gives it), puts the too-high tooltips on fuel above the tanks'
        /// capacity and on a gross weight above the maximum, and moves the centre of gravity
        /// indicator.
        /// </summary>
        private void UpdateData()
        {
            if (Vm == null || Vm.SelectedFlight == null || Vm.SelectedFlight.Aircraft == null || Vm.SelectedFlight.Aircraft.Variation == null || Vm.SelectedFlight.Aircraft.Variation.AircraftType == null)
            {
                return;
            }
            var aircraft = Vm.SelectedFlight.Aircraft;
            var t = aircraft.Variation.AircraftType;
            var factor = weightUnit == WeightUnits.Pounds ? 1 : FuelTank.KilogramsPerPound;
            var weightText = weightUnit == WeightUnits.Pounds ? "lb" : "kg";
            var fuelPounds = aircraft.FuelTanks.Sum(tk => tk.UsableCapacity * tk.PercentageFull / 100) * (t.FuelType == FuelTypes.AvGas ? FuelTank.AvGasPoundsPerGallon : FuelTank.JetAPoundsPerGallon);
            var fuel = aircraft.FuelTanks.Sum(tk => Capacity(tk) * tk.PercentageFull / 100);
            var capacity = aircraft.FuelTanks.Sum(tk => Capacity(tk));
            var payload = aircraft.PayloadStations.Sum(x => x.LoadInPounds);
            var gross = t.EmptyWeight + fuelPounds + payload;

            xEmptyWeight.Text = (t.EmptyWeight * factor).ToString("F0");
            xFuel.Text = fuel.ToString("F0");
            xPayload.Text = (payload * factor).ToString("F0");
            xGrossWeight.Text = (gross * factor).ToString("F0");
            xMaxGrossWeight.Text = (t.MaximumGrossWeight * factor).ToString("F0");
            xEmptyWeightUnit.Text = weightText;
            xFuelUnit.Text = fuelUnit == FuelUnits.Volume ? (weightUnit == WeightUnits.Pounds ? "gal" : "l") : weightText;
            xPayloadUnit.Text = weightText;
            xGrossWeightUnit.Text = weightText;
            xMaxGrossWeightUnit.Text = weightText;
            xFuel.ToolTip = fuel > capacity ? fuelToHighTooltip : null;
            xGrossWeight.ToolTip = t.MaximumGrossWeight > 0 && gross > t.MaximumGrossWeight ? grossweightToHighTooltip : null;

            UpdateCenterOfGravity();
        }

        /// <summary>
        /// Calculates the fuel capacity in the required units
        /// </summary>
        /// <param name="t"></param>
        /// <returns></returns>
        private double Capacity(FuelTank t)
        {
            // UsableCapacity is taken as gallons. It is converted by the fuel mode and weight
            // unit: volume in pounds mode stays gallons, otherwise liters; weight uses 6.02 lb/gal
            // for AvGas and 6.74 for other fuel, in kg times 0.453592. Example: 10 gal AvGas is
            // 60.2 lb or about 27.31 kg.
            double result = t.UsableCapacity;
            if (fuelUnit == FuelUnits.Volume)
            {
                // gallon
                if (weightUnit == WeightUnits.Pounds)
                {
                    result *= 1;
                }
                // liter
                else
                {
                    result *= FuelTank.LitersPerGallon;
                }
            }
            else
            {
                // pound
                if (weightUnit == WeightUnits.Pounds)
                {
                    result *= t.FuelType == FuelTypes.AvGas ? FuelTank.AvGasPoundsPerGallon : FuelTank.JetAPoundsPerGallon;
                }
                // kilogram
                else
                {
                    result *= (t.FuelType == FuelTypes.AvGas ? FuelTank.AvGasPoundsPerGallon : FuelTank.JetAPoundsPerGallon) * FuelTank.KilogramsPerPound;
                }
            }
            return result;
        }

        /// <summary>
        /// The edit operation on a cell has ended. Update the viewmodel if needed
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void xFuelGridRowEditEnded(object sender, GridViewRowEditEndedEventArgs e)
        {
            if (e.EditAction == GridViewEditAction.Commit)
            {
                // The grid is rebound so derived columns pick up the committed value before the
                // totals are recomputed.
                xFuelGrid.Rebind();
                UpdateData();
                Vm.SelectedFlight.IsFuelPayloadDirty = true;
            }
        }

        /// <summary>
        /// The grid data has been loaded. Update the viewmodel
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void DataLoaded(object sender, EventArgs e)
        {
            UpdateData();
        }

        /// <summary>
        /// Commit the current cell edit if enter is pressed
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void xFuelGridKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                xFuelGrid.CommitEdit();
            }
        }

        /// <summary>
        /// validate the edited value for fuel weight and percentage
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void xFuelGridCellValidating(object sender, GridViewCellValidatingEventArgs e)
        {
            // check if the value is convertable to a double
            double v;
            try
            {
                // A failed cast gives a null editor, and its Text access throws; this is caught
                // below and reported as not numeric.
                v = Convert.ToDouble((e.EditingElement as RadMaskedNumericInput).Text);
            }
            catch (Exception)
            {
                e.IsValid = false;
                e.ErrorMessage = "Value must be numeric";
                return;
            }
            // validate the percentage is between 0 and 100
            if (e.Cell.Column.UniqueName == "xFuelPercentage")
            {
                if (v < 0 || v > 100)
                {
                    e.IsValid = false;
                    e.ErrorMessage = "Value must be between 0 and 100";
                }
            }
            // validate the weight is maximum the capacity
            else if (e.Cell.Column.UniqueName == "xFuelInGallons" || e.Cell.Column.UniqueName == "xFuelInPounds" ||
                e.Cell.Column.UniqueName == "xFuelInLiters" || e.Cell.Column.UniqueName == "xFuelInKilograms")
            {
                double c;
                // The row's last cell is expected to hold the tank capacity as text. If it can't
                // be parsed, the value is accepted without a limit check.
                if (!double.TryParse((e.Row.Cells[e.Row.Cells.Count - 1].Content as TextBlock).Text, out c))
                {
                    return;
                }
                // Only the upper bound is checked here, although the message states a range from
                // 0.
                if (v > c)
                {
                    e.IsValid = false;
                    e.ErrorMessage = string.Format("Value must be between 0 and {0:F2}", c);
                }
            }
        }

        /// <summary>
        /// validate the payload data is numeric
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void xPayloadGridCellValidating(object sender, GridViewCellValidatingEventArgs e)
        {
            try
            {
                Convert.ToDouble((e.EditingElement as RadMaskedNumericInput).Text);
            }
            catch (Exception)
            {
                e.IsValid = false;
                e.ErrorMessage = "Value must be numeric";
            }
        }

        /// <summary>
        /// Commit the current cell edit if enter is pressed
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void xPayloadGridKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                xPayloadGrid.CommitEdit();
            }
        }

        /// <summary>
        /// The edit operation on a cell in the payload grid has ended. Update the viewmodel if needed
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void xPayloadGridRowEditEnded(object sender, GridViewRowEditEndedEventArgs e)
        {
            if (e.EditAction == GridViewEditAction.Commit)
            {
                xPayloadGrid.Rebind();
                UpdateData();
                Vm.SelectedFlight.IsFuelPayloadDirty = true;
            }
        }

        /// <summary>
        /// The layout of the canvas has been updated
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void CanvasLayoutUpdated(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// The center of gravity of the aircraft is updated
        /// </summary>
        private void UpdateCenterOfGravity()
        {
            // Each step of the chain can be missing, as can the database, and any gap leaves the
            // indicator where it was.
            if (Vm.IsInDesignMode || Vm.SelectedFlight == null)
            {
                return;
            }
            var f = Vm.SelectedFlight;
            var aircraft = f.Aircraft;
            if(aircraft == null)
            {
                return;
            }
            var variation = aircraft.Variation;
            if(variation == null)
            {
                return;
            }
            var t = variation.AircraftType;
            if(t == null)
            {
                return;
            }
            if (!DatabaseService.DatabaseReady)
            {
                return;
            }
            var poundsPerGallon = t.FuelType == FuelTypes.AvGas ? FuelTank.AvGasPoundsPerGallon : FuelTank.JetAPoundsPerGallon;

            var emptyWeight = t.EmptyWeight;
            // PercentageFull runs from 0 to 100, hence the division by 100. Example: a 40 gal tank
            // at 50% holds 20 gal.
            var totalVolume = aircraft.FuelTanks.Sum(tk => tk.UsableCapacity*tk.PercentageFull/100);
            // Fuel moments are weight times arm, with weight from gallons times pounds per gallon.
            // PositionY is the horizontal arm and PositionX the vertical arm.
            double hTotalMoment = aircraft.FuelTanks.Sum(tk => poundsPerGallon*tk.UsableCapacity*tk.PercentageFull*tk.PositionY/100);
            double vTotalMoment = aircraft.FuelTanks.Sum(tk => poundsPerGallon * tk.UsableCapacity * tk.PercentageFull * tk.PositionX / 100);
            double payloadWeight = aircraft.PayloadStations.Sum(x => x.LoadInPounds);

            double hPayloadMoment = aircraft.PayloadStations.Sum(ps => ps.LoadInPounds*ps.PositionY);
            double vPayloadMoment = aircraft.PayloadStations.Sum(ps => ps.LoadInPounds*ps.PositionX);
            double hEmptyWeightMoment = emptyWeight*t.EmptyWeightCenterOfGravityPositionY;
            double vEmptyWeightMoment = emptyWeight*t.EmptyWeightCenterOfGravityPositionX;

            hTotalMoment = hPayloadMoment + hTotalMoment + hEmptyWeightMoment;
            vTotalMoment = vPayloadMoment + vTotalMoment + vEmptyWeightMoment;
            // Gross weight is in pounds. If it is zero, the moment divisions below give a
            // non-finite value.
            var gw = emptyWeight + totalVolume*poundsPerGallon + payloadWeight;

            // get the chord at the root of the wing
            var rootCord = t.WingRootCord;
            //if exact chord at root is not available, estimate it using wing area and wing span
            if (rootCord <= 0)
            {
                // Mean chord is estimated as area over span. Example: 174 sq ft over 36 ft gives
                // about 4.83 ft.
                if (t.WingSpan*t.WingArea > 0)
                {
                    rootCord = t.WingArea/t.WingSpan;
                }
                else
                {
                    // no wing data available: use a default reference chord of 6 feet,
                    // giving limits of -3 and +3 feet around the center of gravity
                    rootCord = 6.0;
                }
            }

            // get the horizontal screen coordinates
            var hScreenUnitsPerFoot = 80 * xIndicatorCanvas.ActualWidth / (163 * rootCord);
            // get the vertical screen coordinates
            var vScreenUnitsPerFoot = 80 * xIndicatorCanvas.ActualHeight / (264 * rootCord);

            // update the indicator
            // need to handle the update of the view from non-UI thread
            DispatcherHelper.CheckBeginInvokeOnUI(() => {
                // Centred on the canvas, then offset by the centre of gravity plus the reference
                // position, and clamped to the canvas width. The indicator's own width is not
                // subtracted at the right edge.
                xIndicator.SetValue(Canvas.LeftProperty, Math.Max(Math.Min((xIndicatorCanvas.ActualWidth - xIndicator.ActualWidth) / 2 + hScreenUnitsPerFoot * (hTotalMoment / gw + t.ReferencePositionY), xIndicatorCanvas.ActualWidth), 0));
                // The quarter-chord point sits 70/264 of the way down the canvas. The value is
                // clamped from 0 to the canvas height.
                xIndicator.SetValue(Canvas.TopProperty, Math.Max(Math.Min((xIndicatorCanvas.ActualHeight * 70 / 264) - xIndicator.ActualHeight / 2 - vScreenUnitsPerFoot * (vTotalMoment / gw + t.ReferencePositionX - rootCord / 4), xIndicatorCanvas.ActualHeight), 0));
                xIndicator.Visibility = Visibility.Visible;
            });
        }

        /// <summary>
        /// Size of the indicator canvas has changed. Update the indicator
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void xIndicatorCanvasSizeChanged(object sender, SizeChangedEventArgs e)
        {
            // The view model is checked for null here because UpdateCenterOfGravity reads it
            // without a check.
            if(Vm != null && !Vm.IsInDesignMode)
            {
                UpdateCenterOfGravity();
            }
        }
    }
}
