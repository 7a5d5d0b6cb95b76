/*
 * Shows the alignment wizard's status text, which changes only when a caller invokes UpdateStatus.
 */
using System.Windows.Forms;
using PWI4Core;
using PWLib.Maths;

namespace PWI4WF.Controls
{
    /// <summary>
    /// The alignment wizard's status panel: mount state and the pointing model's size and error.
    /// </summary>
    public class ucAlignmentSidebar : UserControl
    {
        private Label labelTitle;
        private Label labelStatus;

        public ucAlignmentSidebar()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Reads connection, slewing, model point count and RMS error from the shared mount
        /// service; the error is held in radians and shown in arcseconds to one decimal, so 1e-5
        /// rad shows as 2.1.
        /// </summary>
        public void UpdateStatus()
        {
            MountService mount = Pwi4.MountService;
            labelStatus.Text = string.Format("Mount: {0}\nSlewing: {1}\n\nPoints in model: {2}\nRMS error: {3:0.0} arcsec",
                mount.IsConnected ? "connected" : "not connected", mount.IsSlewing ? "yes" : "no",
                mount.PointXPCore.NumPointsUsed, MathUtil.RadsToArcsec(mount.PointXPCore.RMSErrorRad));
        }

        private void InitializeComponent()
        {
            labelTitle = new Label();
            labelStatus = new Label();
            SuspendLayout();
            // 
            // labelTitle
            // 
            labelTitle.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            labelTitle.Location = new System.Drawing.Point(8, 8);
            labelTitle.Name = "labelTitle";
            labelTitle.Size = new System.Drawing.Size(210, 24);
            labelTitle.TabIndex = 0;
            labelTitle.Text = "Mount Alignment";
            // 
            // labelStatus
            // 
            labelStatus.Location = new System.Drawing.Point(8, 40);
            labelStatus.Name = "labelStatus";
            labelStatus.Size = new System.Drawing.Size(210, 120);
            labelStatus.TabIndex = 1;
            // 
            // ucAlignmentSidebar
            // 
            Controls.Add(labelStatus);
            Controls.Add(labelTitle);
            Name = "ucAlignmentSidebar";
            Size = new System.Drawing.Size(229, 343);
            ResumeLayout(false);
        }
    }
}
