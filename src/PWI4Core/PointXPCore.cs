/*
 * Stores expected and measured positions and reports, in radians, their scatter once the mean
 * azimuth and altitude offsets are removed, recomputed from all points on each read.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace PWI4Core
{
    /// <summary>
    /// The pointing model: each point is the expected and the measured azimuth and altitude, in
    /// radians. The model fits a mean offset in each axis.
    /// </summary>
    public class PointXPCore
    {
        private readonly List<double[]> _points = new List<double[]>();

        public int NumPointsUsed => _points.Count;

        public void AddPoint(double expectedAzRads, double expectedAltRads, double measuredAzRads, double measuredAltRads)
        {
            _points.Add(new[] { expectedAzRads, expectedAltRads, measuredAzRads, measuredAltRads });
        }

        public double RMSErrorRad
        {
            get
            {
                // Average throws on an empty array, so zero points return zero.
                if (_points.Count == 0)
                {
                    return 0;
                }
                // Wraps the azimuth difference into -π..π, so 359.9° expected and 0.4° measured
                // give +0.5°, not -359.5°.
                double[] dAz = _points.Select(p => Math.IEEERemainder(p[2] - p[0], 2 * Math.PI)).ToArray();
                double[] dAlt = _points.Select(p => p[3] - p[1]).ToArray();
                double meanAz = dAz.Average(), meanAlt = dAlt.Average();
                double sum = 0;
                for (int i = 0; i < _points.Count; i++)
                {
                    // Scales by the cosine of expected altitude to give on-sky distance: at 60° a
                    // 1° azimuth residual counts as 0.5°.
                    double az = (dAz[i] - meanAz) * Math.Cos(_points[i][1]);
                    double alt = dAlt[i] - meanAlt;
                    sum += az * az + alt * alt;
                }
                return Math.Sqrt(sum / _points.Count);
            }
        }
    }
}
