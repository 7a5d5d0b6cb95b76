/*
 * Draws the catalog stars and the planets on a polar alt-az chart that is recomputed from the
 * current UTC time at each paint, and lets a click choose one of them. Plot maps J2000 coordinates
 * to pixels for both painting and picking, working over the list that SkyObjects builds. A pick
 * passes the object to the select-target form and rings it on the chart.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using PWI4Core;
using PWI4WF.Forms;
using PWLib.Astro;
using PWLib.Catalogs;

namespace PWI4WF.Controls
{
    /// <summary>
    /// Polar plot of the sky now at the site: zenith at the centre, horizon at the rim, north up,
    /// east left. A click picks the nearest star or planet while picking is on.
    /// </summary>
    public class SkyChart : Control
    {
        private const float PickRadiusPixels = 6;
        private RaDec _markedTarget;

        public SkyChart()
        {
            DoubleBuffered = true;
        }

        public bool PickingEnabled { get; set; }

        /// <summary>
        /// Largest circle that fits, less a two-pixel margin: a 536 by 400 control gives 198.
        /// </summary>
        private float Radius => Math.Min(Width, Height) / 2f - 2;

        public void MarkTarget(RaDec raDec2000)
        {
            _markedTarget = raDec2000;
            Invalidate();
        }

        // Where an object is drawn now, or null below the horizon.
        public PointF? Plot(RaDec raDec2000)
        {
            Pwi4.Settings.AltAz(raDec2000, DateTime.UtcNow, out double altDegs, out double azDegs);
            if (altDegs < 0)
            {
                return null;
            }
            // Zenith distance maps linearly to radius, so Radius 200 and altitude 45 give r 100.
            // Subtracting r·sin(az) and r·cos(az) puts azimuth 0 up and azimuth 90 to the left.
            double r = Radius * (90 - altDegs) / 90, az = azDegs * Coordinates.DegToRad;
            return new PointF((float)(Width / 2f - r * Math.Sin(az)), (float)(Height / 2f - r * Math.Cos(az)));
        }

        private SkyObject[] SkyObjects()
        {
            // Planet positions are recomputed for the current time on each call.
            return BrightStarCatalog.Stars.Concat(Planets.Positions(DateTime.UtcNow)).ToArray();
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            using (var pen = new Pen(ForeColor))
            using (var brush = new SolidBrush(ForeColor))
            {
                e.Graphics.DrawEllipse(pen, Width / 2f - Radius, Height / 2f - Radius, 2 * Radius, 2 * Radius);
                foreach (SkyObject obj in SkyObjects())
                {
                    PointF? p = Plot(obj.RaDec2000);
                    if (p != null)
                    {
                        // Lower magnitude means brighter and a bigger dot: magnitude 0 gives 6 px,
                        // and anything fainter than 4 clamps to 2 px.
                        float size = (float)Math.Max(2.0, 6.0 - obj.Magnitude);
                        e.Graphics.FillEllipse(brush, p.Value.X - size / 2, p.Value.Y - size / 2, size, size);
                    }
                }
                PointF? mark = _markedTarget == null ? null : Plot(_markedTarget);
                if (mark != null)
                {
                    e.Graphics.DrawEllipse(pen, mark.Value.X - 8, mark.Value.Y - 8, 16, 16);
                }
            }
        }

        protected override void OnMouseClick(MouseEventArgs e)
        {
            base.OnMouseClick(e);
            if (!PickingEnabled)
            {
                return;
            }
            SkyObject nearest = null;
            // Starting at the pick radius rejects anything farther than 6 px; with <=, an equally
            // close later object wins.
            double nearestDistance = PickRadiusPixels;
            foreach (SkyObject obj in SkyObjects())
            {
                PointF? p = Plot(obj.RaDec2000);
                // Objects below the horizon get MaxValue and so are never picked.
                double distance = p == null ? double.MaxValue : Math.Sqrt(Math.Pow(p.Value.X - e.X, 2) + Math.Pow(p.Value.Y - e.Y, 2));
                if (distance <= nearestDistance)
                {
                    nearest = obj;
                    nearestDistance = distance;
                }
            }
            if (nearest != null)
            {
                MyForms.AlignMountWizard_SelectTargetForm.TargetSelected(nearest.Name, nearest.RaDec2000);
                MarkTarget(nearest.RaDec2000);
            }
        }
    }
}
