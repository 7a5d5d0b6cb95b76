/*
 * Holds the program-wide settings and mount service, and converts J2000 coordinates to alt-az for
 * the configured site.
 */
using System;
using System.IO;
using System.Xml.Serialization;
using PWLib.Astro;

namespace PWI4Core
{
    public static class Pwi4
    {
        /// <summary>
        /// Static initializers run in text order, so Settings exists before MountService is built
        /// with it; swapping the two would pass null.
        /// </summary>
        public static readonly Settings Settings = Settings.Load(
            Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "PWI4WF.settings.xml"));

        public static readonly MountService MountService = new MountService(Settings);
    }

    /// <summary>
    /// Site and limits, read from PWI4WF.settings.xml beside the program when it is there.
    /// </summary>
    public class Settings
    {
        public double SlewLimitAltitudeLowDegs { get; set; } = 15.0;
        public double SiteLatitudeDegs { get; set; } = 40.0;
        public double SiteLongitudeDegs { get; set; } = -105.0;

        public static Settings Load(string path)
        {
            // If there is no file, the defaults below are used.
            if (!File.Exists(path))
            {
                return new Settings();
            }
            using (var stream = File.OpenRead(path))
            {
                // XmlSerializer runs the property initializers first, so elements missing from the
                // file keep their defaults; a malformed file throws.
                return (Settings)new XmlSerializer(typeof(Settings)).Deserialize(stream);
            }
        }

        public void AltAz(RaDec raDec2000, DateTime utc, out double altDegs, out double azDegs)
        {
            Coordinates.RaDec2000ToAltAz(raDec2000.Ra.Rads, raDec2000.Dec.Rads, utc,
                SiteLatitudeDegs, SiteLongitudeDegs, out altDegs, out azDegs);
        }
    }
}
