/*
 * Wraps the mount controller for the rest of the program and owns the pointing model's points.
 * GotoRaDec2000 and AddPoint both convert J2000 RA/Dec to alt-az for the current time using the
 * site in Settings. They then pass azimuth for axis 0 and altitude for axis 1.
 */
using System;
using PWLib.Astro;
using Stubs;

namespace PWI4Core
{
    /// <summary>
    /// The program's mount logic over the mount controller. The mount is alt-az: axis 0 is
    /// azimuth and axis 1 altitude, both in degrees.
    /// </summary>
    public class MountService
    {
        private readonly Settings _settings;
        private readonly MountController _controller = new MountController();

        public MountService(Settings settings)
        {
            _settings = settings;
        }

        public PointXPCore PointXPCore { get; } = new PointXPCore();
        public bool IsConnected => _controller.IsConnected;
        public bool IsSlewing => _controller.IsMoving;
        public double Axis0PositionDegs => _controller.Position(0);
        public double Axis1PositionDegs => _controller.Position(1);

        public void Connect()
        {
            _controller.Connect();
        }

        public void Disconnect()
        {
            _controller.Disconnect();
        }

        public void SetAxisPositions(double axis0Degs, double axis1Degs)
        {
            _controller.SetPositions(axis0Degs, axis1Degs);
        }

        public void GotoRaDec2000(double raRads, double decRads)
        {
            _settings.AltAz(new RaDec(raRads, decRads), DateTime.UtcNow, out double altDegs, out double azDegs);
            // Azimuth goes first because axis 0 is azimuth.
            _controller.MoveTo(azDegs, altDegs);
        }

        public void AddPoint(RaDec raDec2000)
        {
            _settings.AltAz(raDec2000, DateTime.UtcNow, out double altDegs, out double azDegs);
            // Each point is the target's expected azimuth and altitude next to the axes' current
            // readings, all in radians, so the mount must be on target when this runs.
            PointXPCore.AddPoint(azDegs * Coordinates.DegToRad, altDegs * Coordinates.DegToRad,
                Axis0PositionDegs * Coordinates.DegToRad, Axis1PositionDegs * Coordinates.DegToRad);
        }
    }
}
