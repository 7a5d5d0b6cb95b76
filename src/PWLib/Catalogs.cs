/*
 * SkyObject holds a name, a J2000 position and a magnitude. BrightStarCatalog parses the embedded
 * star list once and hands the same list to every caller.
 */
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using PWLib.Astro;

namespace PWLib.Catalogs
{
    public class SkyObject
    {
        public SkyObject(string name, RaDec raDec2000, double magnitude)
        {
            Name = name;
            RaDec2000 = raDec2000;
            Magnitude = magnitude;
        }

        public string Name { get; }
        public RaDec RaDec2000 { get; }
        public double Magnitude { get; }
    }

    /// <summary>
    /// Named bright stars from the embedded BrightStars.csv: name, RA hours, Dec degrees, visual
    /// magnitude (J2000).
    /// </summary>
    public static class BrightStarCatalog
    {
        private static List<SkyObject> _stars;

        public static List<SkyObject> Stars
        {
            get
            {
                // Loaded on first access; later calls return the cached list.
                if (_stars == null)
                {
                    var stars = new List<SkyObject>();
                    // A missing resource gives a null stream, which StreamReader rejects with an
                    // exception.
                    using (var reader = new StreamReader(Assembly.GetExecutingAssembly().GetManifestResourceStream("BrightStars.csv")))
                    {
                        string line;
                        while ((line = reader.ReadLine()) != null)
                        {
                            // Every line is parsed and no header is skipped. A line with fewer
                            // than four fields or a non-numeric field throws, and _stars stays
                            // null, so the next access tries again.
                            string[] f = line.Split(',');
                            double raHours = double.Parse(f[1], CultureInfo.InvariantCulture);
                            double decDegs = double.Parse(f[2], CultureInfo.InvariantCulture);
                            // RA hours times 15 gives degrees: 6 h becomes 90 degrees, which is
                            // π/2 rad.
                            stars.Add(new SkyObject(f[0], new RaDec(raHours * 15 * Coordinates.DegToRad, decDegs * Coordinates.DegToRad),
                                double.Parse(f[3], CultureInfo.InvariantCulture)));
                        }
                    }
                    _stars = stars;
                }
                return _stars;
            }
        }
    }
}
