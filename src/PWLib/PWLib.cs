using System;
using System.Drawing;
using System.Windows.Forms;

namespace PWLib.ComboBoxItems
{
    public class ComboBoxItem<T>
    {
        public ComboBoxItem(string name, T value)
        {
            Name = name;
            Value = value;
        }

        public string Name { get; }
        public T Value { get; }

        public override string ToString()
        {
            return Name;
        }
    }
}

namespace PWLib.Forms
{
    /// <summary>
    /// A form the program keeps one instance of: a user close hides it instead of disposing it,
    /// unless a FormClosing handler has cancelled the close.
    /// </summary>
    public class SingleInstanceForm : Form
    {
        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            base.OnFormClosing(e);
            if (!e.Cancel && e.CloseReason == CloseReason.UserClosing)
            {
                e.Cancel = true;
                Hide();
            }
        }
    }
}

namespace PWLib.Maths
{
    public static class MathUtil
    {
        public static double RadsToArcsec(double rads)
        {
            return rads * 180.0 / Math.PI * 3600.0;
        }
    }
}

namespace PWLibForms
{
    /// <summary>
    /// The program's dark night colour scheme: red text on near-black.
    /// </summary>
    public static class WinFormsThemer
    {
        public static void ApplyTheme(Control control)
        {
            bool input = control is ButtonBase || control is ListControl || control is UpDownBase || control is TextBoxBase;
            control.BackColor = input ? Color.FromArgb(50, 10, 10) : Color.FromArgb(20, 0, 0);
            control.ForeColor = Color.FromArgb(230, 70, 60);
            if (control is ButtonBase button)
            {
                button.FlatStyle = FlatStyle.Flat;
            }
            foreach (Control child in control.Controls)
            {
                ApplyTheme(child);
            }
        }
    }
}
