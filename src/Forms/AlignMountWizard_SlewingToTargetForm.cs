/*
 * Second wizard step: it shows the target, waits for the mount to stop, then records a model
 * point. The caller sets TargetName and TargetRaDecJ2000 before showing the form, because the
 * VisibleChanged handler reads them to reset the labels and disable Add Point each time the form
 * appears. The timer polls the mount until slewing stops, then enables the button. Clicking the
 * button adds the point and hands over to the select-target form.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using PWI4Core;
using PWI4WF.Controls;
using PWLib.Astro;
using PWLib.Forms;
using PWLibForms;

namespace PWI4WF.Forms
{
    /// <summary>
    /// Wizard step shown while the mount slews to the chosen target. Once the mount has stopped,
    /// Add Point adds the target to the model and goes back to the select-target step.
    /// </summary>
    public class AlignMountWizard_SlewingToTargetForm : SingleInstanceForm
    {
        private ucAlignmentSidebar ucAlignmentSidebar;
        private Label labelSlewingTo;
        private Label labelTargetRaDec;
        private Label labelSlewStatus;
        private Button buttonAddPoint;
        private Timer timerRefresh;

        private IContainer components = null;

        public AlignMountWizard_SlewingToTargetForm()
        {
            InitializeComponent();
            WinFormsThemer.ApplyTheme(this);
        }

        public string TargetName { get; set; }
        public RaDec TargetRaDecJ2000 { get; set; }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void AlignMountWizard_SlewingToTargetForm_VisibleChanged(object sender, EventArgs e)
        {
            // Hiding also fires this event, so the display is reset only in the shown case.
            if (Visible)
            {
                labelSlewingTo.Text = "Slewing to " + TargetName;
                labelTargetRaDec.Text = string.Format("RA {0:0.0000} h    Dec {1:0.0000} deg",
                    TargetRaDecJ2000.Ra.Hours, TargetRaDecJ2000.Dec.Degs);
                labelSlewStatus.Text = "Slewing...";
                buttonAddPoint.Enabled = false;
                ucAlignmentSidebar.UpdateStatus();
            }
        }

        private void timerRefresh_Tick(object sender, EventArgs e)
        {
            if (Visible)
            {
                ucAlignmentSidebar.UpdateStatus();
                // Checking Enabled makes the arrival message and the enabling happen once per
                // showing instead of on every tick.
                if (!Pwi4.MountService.IsSlewing && !buttonAddPoint.Enabled)
                {
                    labelSlewStatus.Text = "Arrived at " + TargetName + ". Center it, then add the point.";
                    buttonAddPoint.Enabled = true;
                }
            }
        }

        private void buttonAddPoint_Click(object sender, EventArgs e)
        {
            // The point pairs the target's computed alt-az with the axes' current positions, so it
            // must be taken after the user has centred the target.
            Pwi4.MountService.AddPoint(TargetRaDecJ2000);

            // A manual start position lets the next step open where this one was.
            MyForms.AlignMountWizard_SelectTargetForm.StartPosition = FormStartPosition.Manual;
            MyForms.AlignMountWizard_SelectTargetForm.Location = Location;
            MyForms.AlignMountWizard_SelectTargetForm.Show();
            Hide();
        }

        private void InitializeComponent()
        {
            components = new Container();
            ucAlignmentSidebar = new ucAlignmentSidebar();
            labelSlewingTo = new Label();
            labelTargetRaDec = new Label();
            labelSlewStatus = new Label();
            buttonAddPoint = new Button();
            timerRefresh = new Timer(components);
            SuspendLayout();
            // 
            // ucAlignmentSidebar
            // 
            ucAlignmentSidebar.BackColor = System.Drawing.Color.Black;
            ucAlignmentSidebar.BorderStyle = BorderStyle.FixedSingle;
            ucAlignmentSidebar.Location = new System.Drawing.Point(0, 0);
            ucAlignmentSidebar.Name = "ucAlignmentSidebar";
            ucAlignmentSidebar.Size = new System.Drawing.Size(229, 343);
            ucAlignmentSidebar.TabIndex = 0;
            // 
            // labelSlewingTo
            // 
            labelSlewingTo.AutoSize = true;
            labelSlewingTo.Font = new System.Drawing.Font("Microsoft Sans Serif", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            labelSlewingTo.Location = new System.Drawing.Point(242, 9);
            labelSlewingTo.Name = "labelSlewingTo";
            labelSlewingTo.TabIndex = 1;
            // 
            // labelTargetRaDec
            // 
            labelTargetRaDec.AutoSize = true;
            labelTargetRaDec.Location = new System.Drawing.Point(243, 47);
            labelTargetRaDec.Name = "labelTargetRaDec";
            labelTargetRaDec.TabIndex = 2;
            // 
            // labelSlewStatus
            // 
            labelSlewStatus.Location = new System.Drawing.Point(243, 75);
            labelSlewStatus.Name = "labelSlewStatus";
            labelSlewStatus.Size = new System.Drawing.Size(285, 35);
            labelSlewStatus.TabIndex = 3;
            // 
            // buttonAddPoint
            // 
            buttonAddPoint.Enabled = false;
            buttonAddPoint.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            buttonAddPoint.Location = new System.Drawing.Point(246, 113);
            buttonAddPoint.Name = "buttonAddPoint";
            buttonAddPoint.Size = new System.Drawing.Size(282, 40);
            buttonAddPoint.TabIndex = 4;
            buttonAddPoint.Text = "Add Point";
            buttonAddPoint.Click += buttonAddPoint_Click;
            // 
            // timerRefresh
            // 
            timerRefresh.Enabled = true;
            timerRefresh.Tick += timerRefresh_Tick;
            // 
            // AlignMountWizard_SlewingToTargetForm
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new System.Drawing.Size(536, 341);
            Controls.Add(ucAlignmentSidebar);
            Controls.Add(labelSlewingTo);
            Controls.Add(labelTargetRaDec);
            Controls.Add(labelSlewStatus);
            Controls.Add(buttonAddPoint);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "AlignMountWizard_SlewingToTargetForm";
            Text = "Slewing to Alignment Target";
            VisibleChanged += AlignMountWizard_SlewingToTargetForm_VisibleChanged;
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
