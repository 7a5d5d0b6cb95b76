/*
 * Drives the windows as a user would, clicking buttons and reading labels through the Ui
 * reflection helpers. It checks the alignment wizard end to end: connecting, setting encoders,
 * listing and picking targets, slewing, adding model points and finishing. An earlier test may
 * leave the MyForms forms open, so the constructor first shows the main window, hides both wizard
 * steps and makes any prompt fail.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using PWI4Core;
using PWI4WF.Controls;
using PWI4WF.Forms;
using PWLib.Astro;
using PWLib.Catalogs;
using PWLib.ComboBoxItems;
using Xunit;
using static Ui;

// One test for each thing a user does, through the forms as MyForms joins them.
public class JobTests
{
    private readonly Pwi4MainForm _main = MyForms.Pwi4MainForm;
    private readonly AlignMountWizard_SelectTargetForm _select = MyForms.AlignMountWizard_SelectTargetForm;
    /// <summary>
    /// Records the second argument of each SuggestedTargetSelected event, which tests compare with
    /// the picked target's Dec.Rads.
    /// </summary>
    private readonly List<double> _suggested = new List<double>();

    public JobTests()
    {
        _main.Show();
        MyForms.AlignMountWizard_SlewingToTargetForm.Hide();
        _select.Hide();
        // Any prompt a test does not expect throws with the prompt text and fails that test;
        // FinishAlignmentAsksOnlyOnUserClose swaps in queued answers.
        MountAlignmentHelper.Ask = text => throw new InvalidOperationException(text);
    }

    private ComboBox List => Field<ComboBox>(_select, "comboBoxSuggestedTargets");
    private SkyChart Chart => Field<SkyChart>(_main, "skyChart");
    private SkyObject FirstSuggested => List.Items.OfType<ComboBoxItem<SkyObject>>().First().Value;

    private void OpenWizard()
    {
        Click(_main, "buttonConnect");
        Click(_main, "buttonAlignMount");
        _select.SuggestedTargetSelected += (ra, dec) => _suggested.Add(dec);
    }

    [Fact]
    public void StartShowsThemedMainWindowNotConnectedWithSkyChart()
    {
        // Disconnects first because an earlier test may have left the mount connected; a
        // brightness under 0.2 checks for a dark background.
        Click(_main, "buttonDisconnect");
        Assert.StartsWith("Not connected", Text(_main, "labelStatus"));
        Assert.True(Chart.Visible);
        Assert.True(_main.BackColor.GetBrightness() < 0.2);
    }

    [Fact]
    public void ConnectAndDisconnectShowInStatusLine()
    {
        Click(_main, "buttonConnect");
        Assert.Matches("^Connected, not slewing +Axis 0: [-0-9.]+ deg +Axis 1: [-0-9.]+ deg$", Text(_main, "labelStatus"));
        Click(_main, "buttonDisconnect");
        Assert.StartsWith("Not connected", Text(_main, "labelStatus"));
    }

    [Fact]
    public void SetEncodersSendsPositionsToMount()
    {
        Click(_main, "buttonSetEncoders");
        SetMountEncodersForm encoders = MyForms.SetMountEncodersForm;
        Field<NumericUpDown>(encoders, "numericPrimaryAxisDegs").Value = 12.5m;
        Field<NumericUpDown>(encoders, "numericSecondaryAxisDegs").Value = 45m;
        // Pairs each button with the axis values it should show: Set Position takes the two boxes,
        // the index buttons ignore them, and 12.5 shows as 12.5000.
        foreach (var button in new[] { Tuple.Create("buttonSetPosition", 12.5, 45.0),
            Tuple.Create("buttonSetGemNorthIndex", 90.0, 90.0), Tuple.Create("buttonSetGemSouthIndex", 180.0, 270.0) })
        {
            Click(encoders, button.Item1);
            Assert.EndsWith($"Axis 0: {button.Item2:0.0000} deg    Axis 1: {button.Item3:0.0000} deg", Text(_main, "labelStatus"));
        }
        encoders.Hide();
        // A separately built form, not the one MyForms hands out; clicking its index buttons must
        // simply not throw.
        using (var unsubscribed = new SetMountEncodersForm())
        {
            unsubscribed.Show();
            Click(unsubscribed, "buttonSetGemNorthIndex");
            Click(unsubscribed, "buttonSetGemSouthIndex");
        }
    }

    [Fact]
    public void EachShowingResetsAndListsTargetsByQuadrant()
    {
        OpenWizard();
        // Selecting a target first shows that hiding and showing the form again clears the
        // selection and disables Go to.
        _select.TargetSelected("Vega", BrightStarCatalog.Stars[4].RaDec2000);
        _select.Hide();
        _select.Show();
        Assert.Equal("(no target selected)", Text(_select, "labelSelectedTarget"));
        Assert.False(Field<Button>(_select, "buttonGoToTarget").Enabled);
        Assert.Equal("Go to target", Text(_select, "buttonGoToTarget"));

        Assert.Equal(new[] { "Southwestern sky", "Northwestern sky", "Northeastern sky", "Southeastern sky" }, List.Items.OfType<string>());
        // Header order fixes the azimuth ranges: entries after Southwestern sky must lie in
        // 180..270 degrees, and after Southeastern sky in 90..180, with 0.1 degree slack.
        double[] quadrantStart = { 180, 270, 0, 90 };
        int quadrant = -1, count = 0;
        foreach (object item in List.Items)
        {
            if (item is string)
            {
                // Each header starts the next quadrant and restarts the count, so each quadrant
                // may list one to four targets.
                quadrant++;
                count = 0;
                continue;
            }
            Pwi4.Settings.AltAz(((ComboBoxItem<SkyObject>)item).Value.RaDec2000, DateTime.UtcNow, out double alt, out double az);
            Assert.InRange(++count, 1, 4);
            Assert.True(alt > Pwi4.Settings.SlewLimitAltitudeLowDegs - 0.1);
            Assert.InRange(az, quadrantStart[quadrant] - 0.1, quadrantStart[quadrant] + 90.1);
        }
        Assert.True(List.Items.Count > 8);
    }

    [Fact]
    public void PickingSuggestedTargetSelectsAndMarksIt()
    {
        OpenWizard();
        SkyObject target = FirstSuggested;
        List.SelectedIndex = List.Items.Cast<object>().ToList().FindIndex(i => !(i is string));
        Assert.Equal("Selected: " + target.Name, Text(_select, "labelSelectedTarget"));
        Assert.True(Field<Button>(_select, "buttonGoToTarget").Enabled);
        Assert.Equal("Go to " + target.Name, Text(_select, "buttonGoToTarget"));
        Assert.Equal(new[] { target.RaDec2000.Dec.Rads }, _suggested);
        // The pick raises the event once, and the list then drops back to no selection.
        Assert.Equal(-1, List.SelectedIndex);
        Assert.Equal(target.RaDec2000.Dec.Rads, Field<RaDec>(Chart, "_markedTarget").Dec.Rads);

        // Index 0 is a header string, so choosing it changes nothing and raises no event.
        List.SelectedIndex = 0;
        Assert.Equal("Selected: " + target.Name, Text(_select, "labelSelectedTarget"));
        Assert.Single(_suggested);
    }

    [Fact]
    public void SkyChartClickSelectsOnlyWhileFormShown()
    {
        OpenWizard();
        Func<SkyObject, PointF> at = s => Chart.Plot(s.RaDec2000).Value;
        var plotted = BrightStarCatalog.Stars.Where(s => Chart.Plot(s.RaDec2000) != null).ToList();
        // Keeps stars more than 16 pixels (x plus y distance) from every other plotted star, so a
        // click 2 pixels to the right hits only that star.
        var lonely = plotted.Where(s => plotted.All(o => o == s || Math.Abs(at(o).X - at(s).X) + Math.Abs(at(o).Y - at(s).Y) > 16)).ToList();
        // The first click lands while the wizard is shown; the second comes after Hide, so the
        // selection must stay on lonely[0].
        foreach (SkyObject star in lonely.Take(2))
        {
            Call(Chart, "OnMouseClick", new MouseEventArgs(MouseButtons.Left, 1, (int)at(star).X + 2, (int)at(star).Y, 0));
            _select.Hide();
        }
        Assert.Equal("Selected: " + lonely[0].Name, Text(_select, "labelSelectedTarget"));
        Assert.True(Field<Button>(_select, "buttonGoToTarget").Enabled);
        Assert.Empty(_suggested);
    }

    [Fact]
    public void GotoSlewsThenAddPointReturnsToSelectStep()
    {
        OpenWizard();
        // A fixed location lets the test check that the slewing step opens where the select step
        // was and later hands that spot back.
        _select.Location = new Point(140, 120);
        SkyObject target = FirstSuggested;
        _select.TargetSelected(target.Name, target.RaDec2000);
        int points = Pwi4.MountService.PointXPCore.NumPointsUsed;
        Click(_select, "buttonGoToTarget");

        AlignMountWizard_SlewingToTargetForm slewing = MyForms.AlignMountWizard_SlewingToTargetForm;
        Assert.True(slewing.Visible && !_select.Visible && Pwi4.MountService.IsSlewing);
        Assert.Equal(new Point(140, 120), slewing.Location);
        Assert.Equal("Slewing to " + target.Name, Text(slewing, "labelSlewingTo"));
        // Waits up to 10 seconds for Add Point to be enabled, then matches axis 0 to azimuth and
        // axis 1 to altitude within 0.1 degree.
        Pump(10, () => Field<Button>(slewing, "buttonAddPoint").Enabled);
        Pwi4.Settings.AltAz(target.RaDec2000, DateTime.UtcNow, out double alt, out double az);
        Assert.InRange(Pwi4.MountService.Axis0PositionDegs - az, -0.1, 0.1);
        Assert.InRange(Pwi4.MountService.Axis1PositionDegs - alt, -0.1, 0.1);

        Click(slewing, "buttonAddPoint");
        Assert.Equal(points + 1, Pwi4.MountService.PointXPCore.NumPointsUsed);
        Assert.True(!slewing.Visible && _select.Visible);
        Assert.Equal(new Point(140, 120), _select.Location);
        Assert.Equal("(no target selected)", Text(_select, "labelSelectedTarget"));
    }

    [Fact]
    public void TimerShowsModelStatus()
    {
        PointXPCore model = Pwi4.MountService.PointXPCore;
        // Empties the model's private point list, so counts start from zero whatever earlier tests
        // added.
        Field<List<double[]>>(model, "_points").Clear();
        OpenWizard();
        string[] quality = { "Low accuracy", "Medium accuracy near first calibration point", "Medium accuracy", "Medium accuracy", "High accuracy" };
        // RMS about the mean offset: 10 and -10 give 10 arcsec; adding 200 gives a mean of 66.7
        // and sqrt(8956) = 94.6 arcsec = 1.58 arcmin; adding -200 gives sqrt(20050) = 141.6 arcsec
        // = 2.36 arcmin.
        string[] rms = { "0", "0", "10.0 arcsec", "1.58 arcmin", "2.36 arcmin" };
        double[] altOffsetsArcsec = { 10, -10, 200, -200 };
        for (int n = 0; n <= 4; n++)
        {
            if (n > 0)
            {
                // Converts arcseconds to radians: divide by 3600 to get degrees, then multiply by
                // DegToRad.
                model.AddPoint(0, 0, 0, altOffsetsArcsec[n - 1] / 3600 * Coordinates.DegToRad);
            }
            Pump(0.3);
            Assert.Equal(new[] { n.ToString(), quality[n], rms[n] },
                new[] { Text(_select, "labelNumPoints"), Text(_select, "labelPointingQuality"), Text(_select, "labelModelRms") });
            Assert.Contains("Points in model: " + n, Text(Field<ucAlignmentSidebar>(_select, "ucAlignmentSidebar"), "labelStatus"));
        }
    }

    [Fact]
    public void DisconnectHidesSelectForm()
    {
        OpenWizard();
        Pump(0.3);
        Assert.True(_select.Visible);
        Click(_main, "buttonDisconnect");
        Pump(0.3);
        Assert.False(_select.Visible);
    }

    [Fact]
    public void FinishAlignmentAsksOnlyOnUserClose()
    {
        OpenWizard();
        var answers = new Queue<DialogResult>(new[] { DialogResult.No, DialogResult.Yes });
        MountAlignmentHelper.Ask = text => answers.Dequeue();
        // The first answer, No, leaves the wizard open; the second, Yes, hides it.
        Click(_select, "buttonEndAlignment");
        Assert.True(_select.Visible);
        Click(_select, "buttonEndAlignment");
        Assert.False(_select.Visible);

        _select.Show();
        var exit = new FormClosingEventArgs(CloseReason.ApplicationExitCall, false);
        // Both queued answers are used up, so any prompt here would throw from Dequeue; an
        // application exit must close without asking or cancelling.
        Call(_select, "OnFormClosing", exit);
        Assert.False(exit.Cancel);
    }
}
