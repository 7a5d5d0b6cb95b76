// Stand-in for the mount controller, a device these machines lack. It keeps two axis positions
// in degrees and moves both to given positions at a fixed rate, working out where they are from
// the time elapsed since the move began.
using System;

namespace Stubs
{
    public class MountController
    {
        public const double RateDegsPerSec = 60.0;

        private double[] _from = new double[2];
        private double[] _to = new double[2];
        private DateTime _moveStart;
        private double _moveSeconds;

        public bool IsConnected { get; private set; }
        public bool IsMoving => Fraction < 1.0;

        private double Fraction => _moveSeconds <= 0 ? 1.0
            : Math.Min(1.0, (DateTime.UtcNow - _moveStart).TotalSeconds / _moveSeconds);

        public void Connect()
        {
            IsConnected = true;
        }

        public void Disconnect()
        {
            IsConnected = false;
        }

        public double Position(int axis)
        {
            return _from[axis] + (_to[axis] - _from[axis]) * Fraction;
        }

        public void MoveTo(double axis0Degs, double axis1Degs)
        {
            _from = new[] { Position(0), Position(1) };
            _to = new[] { axis0Degs, axis1Degs };
            _moveStart = DateTime.UtcNow;
            _moveSeconds = Math.Max(Math.Abs(_to[0] - _from[0]), Math.Abs(_to[1] - _from[1])) / RateDegsPerSec;
        }

        public void SetPositions(double axis0Degs, double axis1Degs)
        {
            _from = new[] { axis0Degs, axis1Degs };
            _to = new[] { axis0Degs, axis1Degs };
            _moveSeconds = 0;
        }
    }
}
