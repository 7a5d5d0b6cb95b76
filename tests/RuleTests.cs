using System;
using System.Linq;
using System.Windows.Forms;
using PWI4Core;
using PWLib.Astro;
using PWLib.Forms;
using Xunit;

public class RuleTests
{
    private const double D = Coordinates.DegToRad;

    [Fact]
    public void AltAzMatchesWorkedExample()
    {
        // Venus from the US Naval Observatory, 1987 April 10 19:21 UT (Meeus, example 13.b):
        // azimuth 68.0337 west of south, altitude 15.1249.
        Coordinates.RaDec2000ToAltAz(347.3193375 * D, -6.7198917 * D, new DateTime(1987, 4, 10, 19, 21, 0),
            38.9213889, -77.0655556, out double alt, out double az);
        Assert.Equal(15.1249, alt, 2);
        Assert.Equal(248.0337, az, 2);
    }

    [Fact]
    public void VenusPositionMatchesWorkedValue()
    {
        // Meeus, example 33.a: 1992 December 20 0h, RA 21h04m41s, Dec -18.888 of date; precession
        // to J2000 adds 0.10 in RA and 0.03 in Dec.
        RaDec venus = Planets.Positions(new DateTime(1992, 12, 20)).Single(p => p.Name == "Venus").RaDec2000;
        Assert.InRange(venus.Ra.Degs, 316.27 - 0.2, 316.27 + 0.2);
        Assert.InRange(venus.Dec.Degs, -18.86 - 0.2, -18.86 + 0.2);
    }

    [Fact]
    public void RmsRemovesMeanOffsetsAcrossZeroAzimuth()
    {
        var model = new PointXPCore();
        model.AddPoint(359.9 * D, 60 * D, 0.4 * D, 61 * D);
        model.AddPoint(10 * D, 0, 10.5 * D, 1 * D);
        Assert.Equal(0, model.RMSErrorRad, 9);

        // Altitude offsets of +-10 and +-200 arcsec about their mean give sqrt(20050) arcsec.
        model = new PointXPCore();
        foreach (double offset in new[] { 10, -10, 200, -200 })
        {
            model.AddPoint(0, 0, 0, offset / 3600 * D);
        }
        Assert.Equal(Math.Sqrt(20050) / 3600 * D, model.RMSErrorRad, 9);
    }

    private class Probe : SingleInstanceForm
    {
        public bool CloseFor(CloseReason reason)
        {
            var e = new FormClosingEventArgs(reason, false);
            OnFormClosing(e);
            return e.Cancel;
        }
    }

    [Fact]
    public void UserCloseHidesAndOtherClosesGoAhead()
    {
        var form = new Probe();
        form.Show();
        form.Close();
        Assert.False(form.Visible);
        Assert.False(form.IsDisposed);

        form.Show();
        form.FormClosing += (s, e) => e.Cancel = true;
        form.Close();
        Assert.True(form.Visible);

        Assert.False(new Probe().CloseFor(CloseReason.ApplicationExitCall));
        form.Dispose();
    }
}
