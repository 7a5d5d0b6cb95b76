/*
 * Computes geocentric J2000 RA/Dec for the five listed planets. Each orbit's elements are advanced
 * to the given time and solved for a heliocentric ecliptic position. That position is made
 * relative to the EarthMoon position and rotated into equatorial coordinates. Each planet's
 * SkyObject gets the fixed magnitude listed for it.
 */
using System;
using System.Collections.Generic;
using PWLib.Catalogs;

namespace PWLib.Astro
{
    /// <summary>
    /// Low-precision planet positions from mean Keplerian elements (J2000 ecliptic) and their
    /// rates per century.
    /// </summary>
    public static class Planets
    {
        // a, e, I, L, longitude of perihelion, longitude of node; then the rates of each
        private static readonly double[] EarthMoon = { 1.00000261, 0.01671123, -0.00001531, 100.46457166, 102.93768193, 0.0,
            0.00000562, -0.00004392, -0.01294668, 35999.37244981, 0.32327364, 0.0 };

        private static readonly Tuple<string, double, double[]>[] Elements =
        {
            Tuple.Create("Mercury", 0.0, new[] { 0.38709927, 0.20563593, 7.00497902, 252.25032350, 77.45779628, 48.33076593,
                0.00000037, 0.00001906, -0.00594749, 149472.67411175, 0.16047689, -0.12534081 }),
            Tuple.Create("Venus", -4.2, new[] { 0.72333566, 0.00677672, 3.39467605, 181.97909950, 131.60246718, 76.67984255,
                0.00000390, -0.00004107, -0.00078890, 58517.81538729, 0.00268329, -0.27769418 }),
            Tuple.Create("Mars", 0.7, new[] { 1.52371034, 0.09339410, 1.84969142, -4.55343205, -23.94362959, 49.55953891,
                0.00001847, 0.00007882, -0.00813131, 19140.30268499, 0.44441088, -0.29257343 }),
            Tuple.Create("Jupiter", -2.2, new[] { 5.20288700, 0.04838624, 1.30439695, 34.39644051, 14.72847983, 100.47390909,
                -0.00011607, -0.00013253, -0.00183714, 3034.74612775, 0.21252668, 0.20469106 }),
            Tuple.Create("Saturn", 0.7, new[] { 9.53667594, 0.05386179, 2.48599187, 49.95424423, 92.59887831, 113.66242448,
                -0.00125060, -0.00050991, 0.00193609, 1222.49362201, -0.54179478, -0.28867794 }),
        };

        public static List<SkyObject> Positions(DateTime utc)
        {
            // Julian centuries since J2000.0, the unit in which the rates are given.
            double t = (Coordinates.JulianDate(utc) - 2451545.0) / 36525.0;
            double[] earth = Heliocentric(EarthMoon, t);
            double eps = 23.43928 * Coordinates.DegToRad;
            var planets = new List<SkyObject>();
            foreach (var planet in Elements)
            {
                double[] p = Heliocentric(planet.Item3, t);
                // Subtracting Earth's heliocentric vector gives the planet as seen from Earth.
                double x = p[0] - earth[0], y = p[1] - earth[1], z = p[2] - earth[2];
                // Rotating about x by the obliquity eps turns ecliptic y and z into equatorial
                // ones; x stays the same.
                double yEq = Math.Cos(eps) * y - Math.Sin(eps) * z;
                double zEq = Math.Sin(eps) * y + Math.Cos(eps) * z;
                // Atan2 returns -π to π, so a negative RA is shifted into 0 to 2π.
                double ra = Math.Atan2(yEq, x);
                planets.Add(new SkyObject(planet.Item1,
                    new RaDec(ra < 0 ? ra + 2 * Math.PI : ra, Math.Atan2(zEq, Math.Sqrt(x * x + yEq * yEq))), planet.Item2));
            }
            return planets;
        }

        private static double[] Heliocentric(double[] el, double t)
        {
            // Each element is its base value plus its rate times t, with indexes 0 to 5 paired
            // with 6 to 11.
            double a = el[0] + el[6] * t, e = el[1] + el[7] * t;
            double i = (el[2] + el[8] * t) * Coordinates.DegToRad;
            double l = el[3] + el[9] * t, peri = el[4] + el[10] * t, node = (el[5] + el[11] * t) * Coordinates.DegToRad;
            // Mean anomaly is mean longitude minus perihelion longitude, wrapped to -180..180: 400
            // becomes 40, and 200 becomes -160.
            double m = Math.IEEERemainder(l - peri, 360.0) * Coordinates.DegToRad;
            // Perihelion longitude minus node gives the argument of perihelion.
            double w = peri * Coordinates.DegToRad - node;
            double ecc = m;
            // Fixed-point iteration of Kepler's equation E = M + e·sin E; with M = 1 rad and e =
            // 0.1 it goes 1, 1.084, 1.088 and settles near 1.089.
            for (int n = 0; n < 10; n++)
            {
                ecc = m + e * Math.Sin(ecc);
            }
            // Position in the orbital plane, with x pointing toward perihelion.
            double xp = a * (Math.Cos(ecc) - e), yp = a * Math.Sqrt(1 - e * e) * Math.Sin(ecc);
            double cw = Math.Cos(w), sw = Math.Sin(w), cn = Math.Cos(node), sn = Math.Sin(node), ci = Math.Cos(i);
            // Rotating by the argument of perihelion, the inclination and the node gives
            // heliocentric ecliptic x, y and z.
            return new[]
            {
                (cw * cn - sw * sn * ci) * xp + (-sw * cn - cw * sn * ci) * yp,
                (cw * sn + sw * cn * ci) * xp + (-sw * sn + cw * cn * ci) * yp,
                sw * Math.Sin(i) * xp + cw * Math.Sin(i) * yp
            };
        }
    }
}
