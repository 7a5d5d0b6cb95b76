/*
 * Angle keeps radians and derives degrees and hours from them, RaDec pairs two Angles, and
 * Coordinates turns UTC into a Julian date and J2000 RA/Dec into alt-az.
 */
using System;

namespace PWLib.Astro
{
    public class Angle
    {
        public Angle(double rads)
        {
            Rads = rads;
        }

        public double Rads { get; }
        public double Degs => Rads * 180.0 / Math.PI;
        /// <summary>
        /// At 15 degrees per hour, π rad is 180 degrees or 12 h.
        /// </summary>
        public double Hours => Degs / 15.0;
    }

    public class RaDec
    {
        public RaDec(double raRads, double decRads)
        {
            Ra = new Angle(raRads);
            Dec = new Angle(decRads);
        }

        public Angle Ra { get; }
        public Angle Dec { get; }
    }

    public static class Coordinates
    {
        public const double DegToRad = Math.PI / 180.0;

        public static double JulianDate(DateTime utc)
        {
            // OLE Automation dates count days from a base that is Julian date 2415018.5.
            return utc.ToOADate() + 2415018.5;
        }

        /// <summary>
        /// J2000 RA/Dec to altitude and azimuth (north through east) through mean local sidereal
        /// time; no precession, nutation or refraction. Longitude is east positive.
        /// </summary>
        public static void RaDec2000ToAltAz(double raRads, double decRads, DateTime utc,
            double latitudeDegs, double longitudeDegs, out double altDegs, out double azDegs)
        {
            // Left unreduced, because sine and cosine accept any multiple of 360.
            double lstDegs = 280.46061837 + 360.98564736629 * (JulianDate(utc) - 2451545.0) + longitudeDegs;
            double ha = lstDegs * DegToRad - raRads;
            double lat = latitudeDegs * DegToRad;
            altDegs = Math.Asin(Math.Sin(decRads) * Math.Sin(lat) + Math.Cos(decRads) * Math.Cos(lat) * Math.Cos(ha)) / DegToRad;
            azDegs = Math.Atan2(-Math.Cos(decRads) * Math.Sin(ha),
                Math.Sin(decRads) * Math.Cos(lat) - Math.Cos(decRads) * Math.Sin(lat) * Math.Cos(ha)) / DegToRad;
            // Atan2 gives -180 to 180, and shifting the negatives gives 0 to 360; for example, -90
            // becomes 270, which is west.
            if (azDegs < 0)
            {
                azDegs += 360.0;
            }
        }
    }
}
