/*
 * Loads the amount in each fuel tank from the "Fuel.0" section, one dictionary entry per
 * FuelTankTypes member, keyed by that member and read under the name its FuelTankType gives.
 */
using System;
using System.Collections.Generic;
using DorneZa.SimLauncherX.Model.Common;

namespace DorneZa.SimLauncherX.Model
{
    public class AircraftFuel
    {
        /// <summary>
        /// Not filled by the constructor, so it stays 0 until TotalFuel is set.
        /// </summary>
        private Double totalFuel;


        private Dictionary<FuelTankTypes, Double> fuel;

        public AircraftFuel(SimIniData parsedData)
        {
            this.fuel = new Dictionary<FuelTankTypes, Double>();
            FuelTankType fuelTankType;
            foreach (FuelTankTypes fuelTankTypeKey in Enum.GetValues(typeof(FuelTankTypes)))
            {
                fuelTankType = new FuelTankType(fuelTankTypeKey);
                this.fuel[fuelTankTypeKey] = parsedData.Read<Double>("Fuel.0", fuelTankType.NameInFltFile);
            }
        }

        public Double TotalFuel
        {
            get { return this.totalFuel; }
            set { this.totalFuel = value; }
        }

        public Dictionary<FuelTankTypes, double> Fuel
        {
            get { return this.fuel; }
            set { this.fuel = value; }
        }
    }
}
