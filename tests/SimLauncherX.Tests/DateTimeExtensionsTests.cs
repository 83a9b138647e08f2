using System;
using System.Device.Location;
using DorneZa.Utilities;
using Xunit;

namespace SimLauncherX.Tests
{
    public class DateTimeExtensionsTests
    {
        // Greenwich, 21 June 2024: sunrise 03:43 UTC, sunset 20:21 UTC (published times).
        private static readonly GeoCoordinate Greenwich = new GeoCoordinate(51.4769, 0.0);
        private static readonly GeoCoordinate Sydney = new GeoCoordinate(-33.87, 151.21);

        [Fact]
        public void SunRiseAndSunSetAreWithinMinutesOfThePublishedTimes()
        {
            var day = new DateTime(2024, 6, 21, 12, 0, 0, DateTimeKind.Utc);

            var sunrise = day.SunRise(Greenwich);
            var sunset = day.SunSet(Greenwich);

            // Subtracting DateTimes ignores Kind, so the Unspecified expected times compare as
            // UTC. The tolerance is ±5 minutes.
            Assert.InRange((sunrise - new DateTime(2024, 6, 21, 3, 43, 0)).TotalMinutes, -5, 5);
            Assert.InRange((sunset - new DateTime(2024, 6, 21, 20, 21, 0)).TotalMinutes, -5, 5);
        }

        [Fact]
        public void SeasonIsMirroredBetweenTheHemispheres()
        {
            var july = new DateTime(2024, 7, 15, 12, 0, 0);
            var january = new DateTime(2024, 1, 15, 12, 0, 0);
            var april = new DateTime(2024, 4, 15, 12, 0, 0);
            var december = new DateTime(2024, 12, 30, 12, 0, 0);

            Assert.Equal(Seasons.Summer, july.Season(Greenwich));
            // The same date gives the opposite season south of the equator.
            Assert.Equal(Seasons.Winter, july.Season(Sydney));
            Assert.Equal(Seasons.Winter, january.Season(Greenwich));
            Assert.Equal(Seasons.Summer, january.Season(Sydney));
            Assert.Equal(Seasons.Spring, april.Season(Greenwich));
            Assert.Equal(Seasons.Fall, april.Season(Sydney));
            // A date late in December still counts as winter, not the next year's season.
            Assert.Equal(Seasons.Winter, december.Season(Greenwich));
        }

        [Fact]
        public void SetSeasonAndSetDaytimeLandInTheAskedSeasonAndDaytime()
        {
            var start = new DateTime(2024, 3, 1, 12, 0, 0);

            // Each season is checked from the same start in both hemispheres.
            foreach (Seasons season in Enum.GetValues(typeof(Seasons)))
            {
                Assert.Equal(season, start.SetSeason(season, Greenwich).Season(Greenwich));
                Assert.Equal(season, start.SetSeason(season, Sydney).Season(Sydney));
            }

            // At Greenwich on this date the sun rises and sets, so every daytime is reachable.
            var day = new DateTime(2024, 6, 21, 12, 0, 0);
            foreach (Daytimes daytime in Enum.GetValues(typeof(Daytimes)))
            {
                Assert.Equal(daytime, day.SetDaytime(daytime, Greenwich).Daytime(Greenwich));
            }
        }

        [Fact]
        public void DaytimeBoundariesAreThirtyMinutesAroundSunriseAndSunset()
        {
            var day = new DateTime(2024, 6, 21, 12, 0, 0);
            var sunrise = day.SunRise(Greenwich);
            var sunset = day.SunSet(Greenwich);

            // Checking 29 and 31 minutes on each side fails the test if a boundary moves by more
            // than a minute.
            Assert.True(sunrise.AddMinutes(-29).IsDawnTime(Greenwich));
            Assert.Equal(Daytimes.Dawn, sunrise.AddMinutes(29).Daytime(Greenwich));
            Assert.Equal(Daytimes.Night, sunrise.AddMinutes(-31).Daytime(Greenwich));
            Assert.Equal(Daytimes.Day, sunrise.AddMinutes(31).Daytime(Greenwich));
            Assert.Equal(Daytimes.Day, sunset.AddMinutes(-31).Daytime(Greenwich));
            Assert.Equal(Daytimes.Dusk, sunset.AddMinutes(-29).Daytime(Greenwich));
            Assert.True(sunset.AddMinutes(29).IsDuskTime(Greenwich));
            Assert.Equal(Daytimes.Night, sunset.AddMinutes(31).Daytime(Greenwich));
            Assert.True(sunset.AddMinutes(31).IsNightTime(Greenwich));
        }
    }
}
