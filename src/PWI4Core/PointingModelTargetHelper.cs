/*
 * Picks bright stars and planets spread around the sky as alignment targets, filling four azimuth
 * quadrants brightest first, up to a cap per quadrant.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PWLib.Astro;
using PWLib.Catalogs;

namespace PWI4Core
{
    public class SuggestedTargetResults
    {
        public List<SkyObject> NorthEastTargets { get; } = new List<SkyObject>();
        public List<SkyObject> SouthEastTargets { get; } = new List<SkyObject>();
        public List<SkyObject> SouthWestTargets { get; } = new List<SkyObject>();
        public List<SkyObject> NorthWestTargets { get; } = new List<SkyObject>();
    }

    public static class PointingModelTargetHelper
    {
        /// <summary>
        /// The brightest stars and planets above minAltitudeDegs now, by azimuth quadrant.
        /// </summary>
        public static SuggestedTargetResults FindSuggestedTargets(int maxTargetsPerQuadrant, double maxMagnitude, double minAltitudeDegs)
        {
            // Using one instant for every object keeps planet positions and alt-az consistent with
            // each other.
            DateTime now = DateTime.UtcNow;
            var results = new SuggestedTargetResults();
            // Ascending magnitude means brightest first, so each quadrant keeps its brightest
            // visible objects; OrderBy is stable, so ties keep catalog order.
            var candidates = BrightStarCatalog.Stars.Concat(Planets.Positions(now))
                .Where(o => o.Magnitude <= maxMagnitude).OrderBy(o => o.Magnitude);
            foreach (SkyObject obj in candidates)
            {
                Pwi4.Settings.AltAz(obj.RaDec2000, now, out double altDegs, out double azDegs);
                if (altDegs < minAltitudeDegs)
                {
                    continue;
                }
                // Azimuth runs north through east: 45 lands in NorthEast, 135 in SouthEast, 225 in
                // SouthWest, and 270 up to 360 in NorthWest.
                List<SkyObject> quadrant = azDegs < 90 ? results.NorthEastTargets
                    : azDegs < 180 ? results.SouthEastTargets
                    : azDegs < 270 ? results.SouthWestTargets : results.NorthWestTargets;
                // A cap of zero or less leaves every list empty.
                if (quadrant.Count < maxTargetsPerQuadrant)
                {
                    quadrant.Add(obj);
                }
            }
            return results;
        }
    }
}
