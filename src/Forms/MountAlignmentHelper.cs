/*
 * Asks the user to confirm ending alignment, quoting the model's point count, and returns true
 * only for Yes.
 */
using System;
using System.Windows.Forms;
using PWI4Core;

namespace PWI4WF.Forms
{
    public static class MountAlignmentHelper
    {
        /// <summary>
        /// This delegate is internal and assignable, so code in the same assembly can replace the
        /// yes/no message box with another prompt.
        /// </summary>
        internal static Func<string, DialogResult> Ask = text =>
            MessageBox.Show(text, "Finish Alignment", MessageBoxButtons.YesNo, MessageBoxIcon.Question);

        public static bool OkToEndAlignment()
        {
            int numPoints = Pwi4.MountService.PointXPCore.NumPointsUsed;
            return Ask("The pointing model has " + numPoints + " point(s). Finish alignment?") == DialogResult.Yes;
        }
    }
}
