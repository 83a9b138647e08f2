/*
 * Extends ILocation with settable Range and Frequency values, both doubles.
 */
using System;

namespace DorneZa.SimLauncherX.Model
{
    public interface INavLocation : ILocation
    {
        double Range { get; set; }
        double Frequency { get; set; }
    }
}
