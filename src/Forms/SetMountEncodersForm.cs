/*
 * A small Windows Forms dialog for setting both mount axis positions in degrees, either from two
 * numeric boxes or from two fixed presets. Each of its three buttons raises the single
 * SetPositionClicked event with the primary value first and the secondary value second. The form
 * does nothing else with these values, so a subscriber must attach before any click has an effect.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using PWLib.Forms;
using PWLibForms;

namespace PWI4WF.Forms
{
    public class SetMountEncodersForm : SingleInstanceForm
    {
        private Label label1;
        private NumericUpDown numericPrimaryAxisDegs;
        private Label label2;
        private NumericUpDown numericSecondaryAxisDegs;
        private Button buttonSetPosition;
        private Button buttonSetGemNorthIndex;
        private Button buttonSetGemSouthIndex;

        private IContainer components = null;

        public SetMountEncodersForm()
        {
            InitializeComponent();
            // Called after InitializeComponent so every control has been created before the theme
            // is applied.
            WinFormsThemer.ApplyTheme(this);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// axis0Degs is the primary axis and axis1Degs the secondary axis, both in degrees.
        /// </summary>
        public delegate void SetPositionEventHandler(double axis0Degs, double axis1Degs);

        public event SetPositionEventHandler SetPositionClicked = null;

        private void buttonSetPosition_Click(object sender, EventArgs e)
        {
            // The designer limits both values to -360..360 degrees with four decimal places. With
            // no subscriber, the click does nothing.
            SetPositionClicked?.Invoke((double)numericPrimaryAxisDegs.Value, (double)numericSecondaryAxisDegs.Value);
        }

        private void buttonSetGemNorthIndex_Click(object sender, EventArgs e)
        {
            // The north preset sends 90 degrees for the primary axis and 90 for the secondary.
            SetPositionClicked?.Invoke(90,90);
        }

        private void buttonSetGemSouthIndex_Click(object sender, EventArgs e)
        {
            // The south preset sends 180 degrees for the primary axis and 270 for the secondary.
            SetPositionClicked?.Invoke(180,270);
        }

        /// <summary>
        /// The BeginInit and EndInit calls bracket each numeric box, so its limits and decimal
        /// places are applied together.
        /// </summary>
        private void InitializeComponent()
        {
            label1 = new Label();
            numericPrimaryAxisDegs = new NumericUpDown();
            label2 = new Label();
            numericSecondaryAxisDegs = new NumericUpDown();
            buttonSetPosition = new Button();
            buttonSetGemNorthIndex = new Button();
            buttonSetGemSouthIndex = new Button();
            ((ISupportInitialize)numericPrimaryAxisDegs).BeginInit();
            ((ISupportInitialize)numericSecondaryAxisDegs).BeginInit();
            SuspendLayout();
            // 
            // label1
            // 
            label1.AutoSize = true;
            label1.Location = new System.Drawing.Point(9, 17);
            label1.Name = "label1";
            label1.Size = new System.Drawing.Size(65, 13);
            label1.TabIndex = 0;
            label1.Text = "Primary axis:";
            // 
            // numericPrimaryAxisDegs
            // 
            numericPrimaryAxisDegs.DecimalPlaces = 4;
            numericPrimaryAxisDegs.Location = new System.Drawing.Point(97, 15);
            numericPrimaryAxisDegs.Maximum = new decimal(new int[]
            {360, 0, 0, 0});
            numericPrimaryAxisDegs.Minimum = new decimal(new int[]
            {360, 0, 0, -2147483648});
            numericPrimaryAxisDegs.Name = "numericPrimaryAxisDegs";
            numericPrimaryAxisDegs.Size = new System.Drawing.Size(108, 20);
            numericPrimaryAxisDegs.TabIndex = 1;
            // 
            // label2
            // 
            label2.AutoSize = true;
            label2.Location = new System.Drawing.Point(9, 43);
            label2.Name = "label2";
            label2.Size = new System.Drawing.Size(82, 13);
            label2.TabIndex = 0;
            label2.Text = "Secondary axis:";
            // 
            // numericSecondaryAxisDegs
            // 
            numericSecondaryAxisDegs.DecimalPlaces = 4;
            numericSecondaryAxisDegs.Location = new System.Drawing.Point(97, 41);
            numericSecondaryAxisDegs.Maximum = new decimal(new int[]
            {360, 0, 0, 0});
            numericSecondaryAxisDegs.Minimum = new decimal(new int[]
            {360, 0, 0, -2147483648});
            numericSecondaryAxisDegs.Name = "numericSecondaryAxisDegs";
            numericSecondaryAxisDegs.Size = new System.Drawing.Size(108, 20);
            numericSecondaryAxisDegs.TabIndex = 1;
            // 
            // buttonSetPosition
            // 
            buttonSetPosition.Location = new System.Drawing.Point(12, 67);
            buttonSetPosition.Name = "buttonSetPosition";
            buttonSetPosition.Size = new System.Drawing.Size(193, 23);
            buttonSetPosition.TabIndex = 2;
            buttonSetPosition.Text = "Set Manual Position";
            buttonSetPosition.UseVisualStyleBackColor = true;
            buttonSetPosition.Click += buttonSetPosition_Click;
            // 
            // buttonSetGemNorthIndex
            // 
            buttonSetGemNorthIndex.Location = new System.Drawing.Point(12, 106);
            buttonSetGemNorthIndex.Name = "buttonSetGemNorthIndex";
            buttonSetGemNorthIndex.Size = new System.Drawing.Size(193, 23);
            buttonSetGemNorthIndex.TabIndex = 2;
            buttonSetGemNorthIndex.Text = "Set GEM North Index Position";
            buttonSetGemNorthIndex.UseVisualStyleBackColor = true;
            buttonSetGemNorthIndex.Click += buttonSetGemNorthIndex_Click;
            // 
            // buttonSetGemSouthIndex
            // 
            buttonSetGemSouthIndex.Location = new System.Drawing.Point(12, 135);
            buttonSetGemSouthIndex.Name = "buttonSetGemSouthIndex";
            buttonSetGemSouthIndex.Size = new System.Drawing.Size(193, 23);
            buttonSetGemSouthIndex.TabIndex = 2;
            buttonSetGemSouthIndex.Text = "Set GEM South Index Position";
            buttonSetGemSouthIndex.UseVisualStyleBackColor = true;
            buttonSetGemSouthIndex.Click += buttonSetGemSouthIndex_Click;
            // 
            // SetMountEncodersForm
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new System.Drawing.Size(222, 169);
            Controls.Add(buttonSetGemSouthIndex);
            Controls.Add(buttonSetGemNorthIndex);
            Controls.Add(buttonSetPosition);
            Controls.Add(numericSecondaryAxisDegs);
            Controls.Add(label2);
            Controls.Add(numericPrimaryAxisDegs);
            Controls.Add(label1);
            Name = "SetMountEncodersForm";
            Text = "Set Encoders";
            ((ISupportInitialize)numericPrimaryAxisDegs).EndInit();
            ((ISupportInitialize)numericSecondaryAxisDegs).EndInit();
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
