/*
 * Runs the message loop on the shared main form, with visual styles enabled.
 */
using System;
using System.Windows.Forms;
using PWI4WF.Forms;

namespace PWI4WF
{
    static class Program
    {
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.Run(MyForms.Pwi4MainForm);
        }
    }
}
