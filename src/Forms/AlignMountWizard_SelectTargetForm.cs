/*
 * Runs the target-picking step of mount alignment. It lists suggested targets in an owner-drawn
 * combo box grouped by sky quadrant, keeps one chosen target, and on Go-To starts a slew and
 * passes the target to the slewing form before hiding. Each time it is shown, it clears the
 * selection and rebuilds the list. A timer refreshes the sidebar and pointing-model labels while
 * the form is visible, and hides the form if the mount disconnects. A close by the user is
 * cancelled unless MountAlignmentHelper allows ending alignment.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using PWI4Core;
using PWLib.Astro;
using PWLib.Catalogs;
using PWLib.ComboBoxItems;
using PWLib.Forms;
using PWLib.Maths;
using PWLibForms;
using PWI4WF.Controls;

namespace PWI4WF.Forms
{
    public class AlignMountWizard_SelectTargetForm : SingleInstanceForm
    {
        /// <summary>
        /// Set together with _targetRaDec2000 by TargetSelected. The Go-To button is enabled only
        /// after that call, so its click handler can read both.
        /// </summary>
        private string _selectedTargetName = null;
        /// <summary>
        /// Cleared to null every time the form is shown. It becomes non-null again only through
        /// TargetSelected.
        /// </summary>
        private RaDec _targetRaDec2000;
        private Button buttonGoToTarget;
        private Label labelSelectedTarget;
        private Label label1;
        private Button buttonEndAlignment;
        private Timer timerRefresh;
        private Label labelModelRms;
        private Label labelPointingQuality;
        private Label labelNumPoints;
        private Label label7;
        private Label label6;
        private Label label5;
        private Label label4;
        private ComboBox comboBoxSuggestedTargets;
        private ucAlignmentSidebar ucAlignmentSidebar;
        /// <summary>
        /// Holds the designer text with its {targetName} placeholder. Replacing into the button's
        /// current text would lose the placeholder after the first target.
        /// </summary>
        private string _gotoButtonTemplate;
        private System.ComponentModel.IContainer components = null;

        public AlignMountWizard_SelectTargetForm()
        {
            InitializeComponent();
            _gotoButtonTemplate = buttonGoToTarget.Text;   // save it so we can substitute the target's name later

            WinFormsThemer.ApplyTheme(this);
        }

        /// <summary>
        /// Raised only for picks from the combo box, not when TargetSelected is called directly.
        /// The arguments are J2000 RA and Dec in radians.
        /// </summary>
        public event Action<double, double> SuggestedTargetSelected;

        // "Public" method so that we could select a target from the sky chart, if desired.
        public void TargetSelected(string name, RaDec raDec2000)
        {
            _selectedTargetName = name;

            // Update the GUI
            labelSelectedTarget.Text = "Selected: " + name;

            // Remember the target's coordinates for later
            _targetRaDec2000 = raDec2000;

            // And enable the Go-To button
            buttonGoToTarget.Enabled = true;

            // And update that button's text
            UpdateGotoButtonLabel(name);
        }

        // Use the target button's original contents (text) so that
        // we put in the target's name each time.
        private void UpdateGotoButtonLabel(string targetName)
        {
            // Example: the template "Go to {targetName}" with "Arcturus" gives "Go to Arcturus".
            // If the template has no placeholder, the text stays unchanged.
            buttonGoToTarget.Text = _gotoButtonTemplate.Replace("{targetName}", targetName);
        }

        private void UpdateSidebar()
        {
            // Update the alignment sidebar
            ucAlignmentSidebar.UpdateStatus();
        }

        private void buttonGoToTarget_Click(object sender, EventArgs e)
        {
            // Slew!
            Pwi4.MountService.GotoRaDec2000(_targetRaDec2000.Ra.Rads, _targetRaDec2000.Dec.Rads);

            // Show the slewing form, then hide this form (shouldn't be on the screen
            // while we're slewing).
            MyForms.AlignMountWizard_SlewingToTargetForm.StartPosition = FormStartPosition.Manual;
            // StartPosition is set to Manual first so that this Location is honoured, placing the
            // slewing form where this one stood.
            MyForms.AlignMountWizard_SlewingToTargetForm.Location = this.Location;
            MyForms.AlignMountWizard_SlewingToTargetForm.TargetName = _selectedTargetName;
            MyForms.AlignMountWizard_SlewingToTargetForm.TargetRaDecJ2000 = _targetRaDec2000;
            MyForms.AlignMountWizard_SlewingToTargetForm.Show();
            // Hide rather than Close keeps this instance for reuse and does not raise FormClosing,
            // so no end-of-alignment check runs.
            this.Hide();
        }

        private void buttonEndAlignment_Click(object sender, EventArgs e)
        {
            // Goes through the FormClosing handler, which may cancel the close.
            this.Close();
        }

        private void timerRefresh_Tick(object sender, EventArgs e)
        {
            // A disconnected mount hides the form here.
            if (this.Visible)
            {
                if (!Pwi4.MountService.IsConnected)
                {
                    // Hide, and don't update.
                    this.Hide();
                }
            }

            // Visible is read again so that a form hidden just above skips all label updates.
            if (this.Visible)
            {
                UpdateSidebar();

                // Update related information about the model
                var pointingModel = Pwi4.MountService.PointXPCore;
                // Picks the quality text: 0 points gives low, 1 gives medium near the first point,
                // 2 or 3 give medium, 4 or more give high. A negative count leaves the label
                // unchanged.
                int numPoints = pointingModel.NumPointsUsed;
                // The model reports RMS in radians; the labels below work in arcseconds.
                double errorArcsec = MathUtil.RadsToArcsec(pointingModel.RMSErrorRad);

                // Labels updated
                if (numPoints == 0)
                {
                    labelPointingQuality.Text = "Low accuracy";
                }
                else if (numPoints == 1)
                {
                    labelPointingQuality.Text = "Medium accuracy near first calibration point";
                }
                else if (numPoints >= 2 && numPoints <= 3)     // 2,3
                {
                    labelPointingQuality.Text = "Medium accuracy";
                }
                else if (numPoints > 3)      // 4 and up
                {
                    labelPointingQuality.Text = "High accuracy";
                }

                labelNumPoints.Text = numPoints.ToString();

                // An exact zero is shown as "0" with no unit. Above 60 arcsec the value switches
                // to arcminutes, so 90 arcsec shows "1.50 arcmin", while exactly 60 shows "60.0
                // arcsec".
                if (errorArcsec == 0.0)
                {
                    // Don't report an insanely low RMS error.
                    labelModelRms.Text = "0";
                }
                else if (errorArcsec > 60.0)
                {
                    labelModelRms.Text = string.Format("{0:0.00} arcmin", errorArcsec / 60.0);
                }
                else
                {
                    labelModelRms.Text = string.Format("{0:0.0} arcsec", errorArcsec);
                }
            }
        }

        /// <summary>
        /// Fires on both show and hide. The reset runs only on show, but the sky chart behaviour is
        /// refreshed either way.
        /// </summary>
        private void AlignMountWizard_SelectTargetForm_VisibleChanged(object sender, EventArgs e)
        {
            if (this.Visible)
            {
                // Re-initialize
                _targetRaDec2000 = null;
                buttonGoToTarget.Enabled = false;
                labelSelectedTarget.Text = "(no target selected)";
                UpdateGotoButtonLabel("target");

                // Rebuilt on every show, so the list always comes from a fresh call.
                PopulateSuggestedTargets();

                UpdateSidebar();
            }

            MyForms.Pwi4MainForm.SetSkyChartBehavior();
        }

        private void PopulateSuggestedTargets()
        {
            // Passes the low-altitude slew limit from settings along with the two fixed arguments.
            SuggestedTargetResults suggestedTargets = PointingModelTargetHelper.FindSuggestedTargets(
                4, 4, Pwi4.Settings.SlewLimitAltitudeLowDegs);

            comboBoxSuggestedTargets.Items.Clear();
            // The order of this list fixes the combo order: southwest, northwest, northeast,
            // southeast. Each header string is added even when its quadrant has no targets.
            List<Tuple<string, List<SkyObject>>> quadrants = new List<Tuple<string, List<SkyObject>>> {
            new Tuple<string, List<SkyObject>>( "Southwestern sky", suggestedTargets.SouthWestTargets ),
            new Tuple<string, List<SkyObject>>( "Northwestern sky", suggestedTargets.NorthWestTargets ),
            new Tuple<string, List<SkyObject>>( "Northeastern sky", suggestedTargets.NorthEastTargets ),
            new Tuple<string, List<SkyObject>>( "Southeastern sky", suggestedTargets.SouthEastTargets )
            };
            foreach(var quadrant in quadrants)
            {
                // Add a not-actually-selectable item in bold to represent this quadrant's name
                comboBoxSuggestedTargets.Items.Add( quadrant.Item1 );

                // Then any actual targets
                foreach (var target in quadrant.Item2)
                {
                    // Populate the combo box with those
                    ComboBoxItem<SkyObject> cbi = new ComboBoxItem<SkyObject>(target.Name, target);
                    // Targets are wrapped objects while headers are plain strings. DrawItem and
                    // SelectedIndexChanged both tell them apart by that type.
                    comboBoxSuggestedTargets.Items.Add(cbi);
                }
            }
        }

        private void comboBoxSuggestedTargets_SelectedIndexChanged(object sender, EventArgs e)
        {
            ComboBoxItem<SkyObject> cbi = comboBoxSuggestedTargets.SelectedItem as ComboBoxItem<SkyObject>;
            // A header string fails the cast and lands here. So does the second call that happens
            // when this handler clears SelectedItem below.
            if (cbi == null)
            {
                // e.g., selected the title item of a quadrant
                return;
            }

            RaDec raDec2000 = cbi.Value.RaDec2000;

            TargetSelected(cbi.Name, raDec2000);
            // Raised after TargetSelected, so listeners find the form already updated.
            SuggestedTargetSelected?.Invoke(raDec2000.Ra.Rads, raDec2000.Dec.Rads);

            // Clear the selection - don't show it in the combo box
            comboBoxSuggestedTargets.SelectedItem = null;

            // Switch focus away immediately (don't make a target selection "sticky")
            buttonGoToTarget.Focus();
        }

        private void comboBoxSuggestedTargets_SelectionChangeCommitted(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Index -1 means the closed box has no selection; it then shows a bold "Suggested targets"
        /// placeholder. Headers are drawn bold, and targets are indented two spaces in the combo's
        /// regular font.
        /// </summary>
        private void comboBoxSuggestedTargets_DrawItem(object sender, DrawItemEventArgs e)
        {
            ComboBox combo = (ComboBox)sender;
            object item = "Suggested targets";
            if (e.Index >= 0)
            {
                item = combo.Items[e.Index];
            }

            e.DrawBackground();
            // Text is drawn only when the bounds have height; the background and focus rectangle
            // are drawn regardless.
            if (e.Bounds.Height > 0)
            {
                using (System.Drawing.Brush brush = new System.Drawing.SolidBrush(combo.ForeColor))
                {
                    using (System.Drawing.Font font = new System.Drawing.Font(combo.Font,
                        System.Drawing.FontStyle.Bold))
                    {
                        if (item is string)
                        {
                            e.Graphics.DrawString(item.ToString(), font,
                                brush, e.Bounds);
                        }
                        else
                        {
                            e.Graphics.DrawString("  " + item.ToString(), combo.Font,
                                brush, e.Bounds);
                        }
                    }
                }
            }
            e.DrawFocusRectangle();
        }

        /// <summary>
        /// Leaves the item height supplied in the event args, which the OwnerDrawVariable mode
        /// still requires this event for.
        /// </summary>
        private void comboBoxSuggestedTargets_MeasureItem(object sender, MeasureItemEventArgs e)
        {
            // Do nothing
        }

        private void AlignMountWizard_SelectTargetForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Only user-initiated closes are checked; closes for any other reason proceed without
            // asking.
            if (e.CloseReason == CloseReason.UserClosing)
            {
                if (!MountAlignmentHelper.OkToEndAlignment())
                {
                    e.Cancel = true;
                }
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                // The container owns the refresh timer, so disposing it stops and releases the
                // timer.
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The Go-To button starts disabled with placeholder text. The timer is enabled at
        /// construction with its default interval, and the combo is a DropDownList drawn by the
        /// owner with variable item height.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.buttonGoToTarget = new System.Windows.Forms.Button();
            this.labelSelectedTarget = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.buttonEndAlignment = new System.Windows.Forms.Button();
            this.timerRefresh = new System.Windows.Forms.Timer(this.components);
            this.labelModelRms = new System.Windows.Forms.Label();
            this.labelPointingQuality = new System.Windows.Forms.Label();
            this.labelNumPoints = new System.Windows.Forms.Label();
            this.label7 = new System.Windows.Forms.Label();
            this.label6 = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.comboBoxSuggestedTargets = new System.Windows.Forms.ComboBox();
            this.ucAlignmentSidebar = new PWI4WF.Controls.ucAlignmentSidebar();
            this.SuspendLayout();
            // 
            // buttonGoToTarget
            // 
            this.buttonGoToTarget.Enabled = false;
            this.buttonGoToTarget.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.buttonGoToTarget.Location = new System.Drawing.Point(246, 113);
            this.buttonGoToTarget.Name = "buttonGoToTarget";
            this.buttonGoToTarget.Size = new System.Drawing.Size(282, 40);
            this.buttonGoToTarget.TabIndex = 5;
            this.buttonGoToTarget.Text = "Go to {targetName}";
            this.buttonGoToTarget.UseVisualStyleBackColor = true;
            this.buttonGoToTarget.Click += new System.EventHandler(this.buttonGoToTarget_Click);
            // 
            // labelSelectedTarget
            // 
            this.labelSelectedTarget.AutoSize = true;
            this.labelSelectedTarget.Font = new System.Drawing.Font("Microsoft Sans Serif", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelSelectedTarget.Location = new System.Drawing.Point(242, 83);
            this.labelSelectedTarget.Name = "labelSelectedTarget";
            this.labelSelectedTarget.Size = new System.Drawing.Size(171, 24);
            this.labelSelectedTarget.TabIndex = 2;
            this.labelSelectedTarget.Text = "(no target selected)";
            // 
            // label1
            // 
            this.label1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label1.Location = new System.Drawing.Point(243, 9);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(285, 35);
            this.label1.TabIndex = 4;
            this.label1.Text = "Select a bright star or planet from the list below, or select a target from the sky chart.";
            // 
            // buttonEndAlignment
            // 
            this.buttonEndAlignment.Location = new System.Drawing.Point(246, 176);
            this.buttonEndAlignment.Name = "buttonEndAlignment";
            this.buttonEndAlignment.Size = new System.Drawing.Size(282, 23);
            this.buttonEndAlignment.TabIndex = 6;
            this.buttonEndAlignment.Text = "Finish alignment";
            this.buttonEndAlignment.UseVisualStyleBackColor = true;
            this.buttonEndAlignment.Click += new System.EventHandler(this.buttonEndAlignment_Click);
            // 
            // timerRefresh
            // 
            this.timerRefresh.Enabled = true;
            this.timerRefresh.Tick += new System.EventHandler(this.timerRefresh_Tick);
            // 
            // labelModelRms
            // 
            this.labelModelRms.AutoSize = true;
            this.labelModelRms.Location = new System.Drawing.Point(327, 278);
            this.labelModelRms.Name = "labelModelRms";
            this.labelModelRms.Size = new System.Drawing.Size(67, 13);
            this.labelModelRms.TabIndex = 7;
            this.labelModelRms.Text = "0 arcminutes";
            this.labelModelRms.Visible = false;
            // 
            // labelPointingQuality
            // 
            this.labelPointingQuality.AutoSize = true;
            this.labelPointingQuality.Location = new System.Drawing.Point(327, 262);
            this.labelPointingQuality.Name = "labelPointingQuality";
            this.labelPointingQuality.Size = new System.Drawing.Size(29, 13);
            this.labelPointingQuality.TabIndex = 8;
            this.labelPointingQuality.Text = "Poor";
            this.labelPointingQuality.Visible = false;
            // 
            // labelNumPoints
            // 
            this.labelNumPoints.AutoSize = true;
            this.labelNumPoints.Location = new System.Drawing.Point(327, 246);
            this.labelNumPoints.Name = "labelNumPoints";
            this.labelNumPoints.Size = new System.Drawing.Size(13, 13);
            this.labelNumPoints.TabIndex = 9;
            this.labelNumPoints.Text = "0";
            this.labelNumPoints.Visible = false;
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.Location = new System.Drawing.Point(231, 278);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(90, 13);
            this.label7.TabIndex = 10;
            this.label7.Text = "Model RMS error:";
            this.label7.Visible = false;
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(231, 262);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(81, 13);
            this.label6.TabIndex = 11;
            this.label6.Text = "Pointing quality:";
            this.label6.Visible = false;
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(231, 246);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(90, 13);
            this.label5.TabIndex = 12;
            this.label5.Text = "Number of points:";
            this.label5.Visible = false;
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label4.Location = new System.Drawing.Point(231, 224);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(160, 13);
            this.label4.TabIndex = 13;
            this.label4.Text = "Pointing model information:";
            this.label4.Visible = false;
            // 
            // comboBoxSuggestedTargets
            // 
            this.comboBoxSuggestedTargets.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawVariable;
            this.comboBoxSuggestedTargets.DropDownHeight = 300;
            this.comboBoxSuggestedTargets.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxSuggestedTargets.Font = new System.Drawing.Font("Microsoft Sans Serif", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.comboBoxSuggestedTargets.FormattingEnabled = true;
            this.comboBoxSuggestedTargets.IntegralHeight = false;
            this.comboBoxSuggestedTargets.Location = new System.Drawing.Point(246, 47);
            this.comboBoxSuggestedTargets.Name = "comboBoxSuggestedTargets";
            this.comboBoxSuggestedTargets.Size = new System.Drawing.Size(278, 30);
            this.comboBoxSuggestedTargets.TabIndex = 14;
            this.comboBoxSuggestedTargets.DrawItem += new System.Windows.Forms.DrawItemEventHandler(this.comboBoxSuggestedTargets_DrawItem);
            this.comboBoxSuggestedTargets.MeasureItem += new System.Windows.Forms.MeasureItemEventHandler(this.comboBoxSuggestedTargets_MeasureItem);
            this.comboBoxSuggestedTargets.SelectedIndexChanged += new System.EventHandler(this.comboBoxSuggestedTargets_SelectedIndexChanged);
            this.comboBoxSuggestedTargets.SelectionChangeCommitted += new System.EventHandler(this.comboBoxSuggestedTargets_SelectionChangeCommitted);
            // 
            // ucAlignmentSidebar
            // 
            this.ucAlignmentSidebar.BackColor = System.Drawing.Color.Black;
            this.ucAlignmentSidebar.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.ucAlignmentSidebar.Location = new System.Drawing.Point(0, 0);
            this.ucAlignmentSidebar.Name = "ucAlignmentSidebar";
            this.ucAlignmentSidebar.Size = new System.Drawing.Size(229, 343);
            this.ucAlignmentSidebar.TabIndex = 0;
            // 
            // AlignMountWizard_SelectTargetForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(536, 341);
            this.Controls.Add(this.ucAlignmentSidebar);
            this.Controls.Add(this.comboBoxSuggestedTargets);
            this.Controls.Add(this.labelModelRms);
            this.Controls.Add(this.labelPointingQuality);
            this.Controls.Add(this.labelNumPoints);
            this.Controls.Add(this.label7);
            this.Controls.Add(this.label6);
            this.Controls.Add(this.label5);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.buttonEndAlignment);
            this.Controls.Add(this.buttonGoToTarget);
            this.Controls.Add(this.labelSelectedTarget);
            this.Controls.Add(this.label1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "AlignMountWizard_SelectTargetForm";
            this.Text = "Select Alignment Target";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.AlignMountWizard_SelectTargetForm_FormClosing);
            this.VisibleChanged += new System.EventHandler(this.AlignMountWizard_SelectTargetForm_VisibleChanged);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
