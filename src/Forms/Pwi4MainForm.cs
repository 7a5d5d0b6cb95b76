/*
 * Main window with connect and disconnect buttons, a status line, the sky chart, and buttons that
 * open the alignment wizard and the encoder form. The constructor subscribes to events on the
 * shared select-target and set-encoders forms, which creates them through MyForms. Through these
 * subscriptions a suggested target gets ringed on the chart and new encoder values go to the
 * mount. A 500 ms timer refreshes the status line and repaints the chart, so plotted positions
 * follow the sky.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using PWI4Core;
using PWI4WF.Controls;
using PWLib.Astro;
using PWLibForms;

namespace PWI4WF.Forms
{
    public class Pwi4MainForm : Form
    {
        private Button buttonConnect;
        private Button buttonDisconnect;
        private Button buttonAlignMount;
        private Button buttonSetEncoders;
        private Label labelStatus;
        private SkyChart skyChart;
        private Timer timerRefresh;

        private IContainer components = null;

        public Pwi4MainForm()
        {
            InitializeComponent();
            WinFormsThemer.ApplyTheme(this);

            MyForms.SetMountEncodersForm.SetPositionClicked += SetMountEncodersForm_SetPositionClicked;
            MyForms.AlignMountWizard_SelectTargetForm.SuggestedTargetSelected += AlignMountWizard_SelectTargetForm_SuggestedTargetSelected;
            // Filling the label in the constructor avoids a blank status line until the first
            // tick.
            UpdateStatus();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        // Picking on the sky chart is on exactly while the select-target form is shown.
        public void SetSkyChartBehavior()
        {
            skyChart.PickingEnabled = MyForms.AlignMountWizard_SelectTargetForm.Visible;
        }

        private void UpdateStatus()
        {
            MountService mount = Pwi4.MountService;
            labelStatus.Text = string.Format("{0}, {1}    Axis 0: {2:0.0000} deg    Axis 1: {3:0.0000} deg",
                mount.IsConnected ? "Connected" : "Not connected", mount.IsSlewing ? "slewing" : "not slewing",
                mount.Axis0PositionDegs, mount.Axis1PositionDegs);
        }

        /// <summary>
        /// Writes the entered axis positions to the controller and shows them at once instead of
        /// waiting for the next tick.
        /// </summary>
        private void SetMountEncodersForm_SetPositionClicked(double axis0Degs, double axis1Degs)
        {
            Pwi4.MountService.SetAxisPositions(axis0Degs, axis1Degs);
            UpdateStatus();
        }

        /// <summary>
        /// The suggestion arrives as two radian values and is wrapped as a RaDec for the chart's
        /// J2000 marker.
        /// </summary>
        private void AlignMountWizard_SelectTargetForm_SuggestedTargetSelected(double raRads, double decRads)
        {
            skyChart.MarkTarget(new RaDec(raRads, decRads));
        }

        private void buttonConnect_Click(object sender, EventArgs e)
        {
            Pwi4.MountService.Connect();
            UpdateStatus();
        }

        private void buttonDisconnect_Click(object sender, EventArgs e)
        {
            Pwi4.MountService.Disconnect();
            UpdateStatus();
        }

        private void buttonAlignMount_Click(object sender, EventArgs e)
        {
            MyForms.AlignMountWizard_SelectTargetForm.Show();
        }

        private void buttonSetEncoders_Click(object sender, EventArgs e)
        {
            MyForms.SetMountEncodersForm.Show();
        }

        private void timerRefresh_Tick(object sender, EventArgs e)
        {
            UpdateStatus();
            // Repainting recomputes every plotted position for the current time.
            skyChart.Invalidate();
        }

        private void InitializeComponent()
        {
            components = new Container();
            buttonConnect = new Button();
            buttonDisconnect = new Button();
            buttonAlignMount = new Button();
            buttonSetEncoders = new Button();
            labelStatus = new Label();
            skyChart = new SkyChart();
            timerRefresh = new Timer(components);
            SuspendLayout();
            // 
            // buttonConnect
            // 
            buttonConnect.Location = new System.Drawing.Point(12, 12);
            buttonConnect.Name = "buttonConnect";
            buttonConnect.Size = new System.Drawing.Size(100, 23);
            buttonConnect.TabIndex = 0;
            buttonConnect.Text = "Connect";
            buttonConnect.Click += buttonConnect_Click;
            // 
            // buttonDisconnect
            // 
            buttonDisconnect.Location = new System.Drawing.Point(118, 12);
            buttonDisconnect.Name = "buttonDisconnect";
            buttonDisconnect.Size = new System.Drawing.Size(100, 23);
            buttonDisconnect.TabIndex = 1;
            buttonDisconnect.Text = "Disconnect";
            buttonDisconnect.Click += buttonDisconnect_Click;
            // 
            // buttonAlignMount
            // 
            buttonAlignMount.Location = new System.Drawing.Point(224, 12);
            buttonAlignMount.Name = "buttonAlignMount";
            buttonAlignMount.Size = new System.Drawing.Size(100, 23);
            buttonAlignMount.TabIndex = 2;
            buttonAlignMount.Text = "Align Mount...";
            buttonAlignMount.Click += buttonAlignMount_Click;
            // 
            // buttonSetEncoders
            // 
            buttonSetEncoders.Location = new System.Drawing.Point(330, 12);
            buttonSetEncoders.Name = "buttonSetEncoders";
            buttonSetEncoders.Size = new System.Drawing.Size(100, 23);
            buttonSetEncoders.TabIndex = 3;
            buttonSetEncoders.Text = "Set Encoders...";
            buttonSetEncoders.Click += buttonSetEncoders_Click;
            // 
            // labelStatus
            // 
            labelStatus.Location = new System.Drawing.Point(12, 42);
            labelStatus.Name = "labelStatus";
            labelStatus.Size = new System.Drawing.Size(536, 18);
            labelStatus.TabIndex = 4;
            // 
            // skyChart
            // 
            skyChart.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            skyChart.Location = new System.Drawing.Point(12, 66);
            skyChart.Name = "skyChart";
            skyChart.Size = new System.Drawing.Size(536, 536);
            skyChart.TabIndex = 5;
            // 
            // timerRefresh
            // 
            timerRefresh.Enabled = true;
            timerRefresh.Interval = 500;
            timerRefresh.Tick += timerRefresh_Tick;
            // 
            // Pwi4MainForm
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new System.Drawing.Size(560, 614);
            Controls.Add(skyChart);
            Controls.Add(labelStatus);
            Controls.Add(buttonSetEncoders);
            Controls.Add(buttonAlignMount);
            Controls.Add(buttonDisconnect);
            Controls.Add(buttonConnect);
            Name = "Pwi4MainForm";
            Text = "Telescope Mount Control";
            ResumeLayout(false);
        }
    }
}
