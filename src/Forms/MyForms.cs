/*
 * Hands out one lazily created instance per form type, so every caller shares the same window and
 * its event subscribers.
 */
using System.Windows.Forms;

namespace PWI4WF.Forms
{
    /// <summary>
    /// The one instance of each form, made on first use and made again if disposed.
    /// </summary>
    public static class MyForms
    {
        private static Pwi4MainForm _pwi4MainForm;
        private static AlignMountWizard_SelectTargetForm _alignMountWizard_SelectTargetForm;
        private static AlignMountWizard_SlewingToTargetForm _alignMountWizard_SlewingToTargetForm;
        private static SetMountEncodersForm _setMountEncodersForm;

        public static Pwi4MainForm Pwi4MainForm => Get(ref _pwi4MainForm);
        public static AlignMountWizard_SelectTargetForm AlignMountWizard_SelectTargetForm => Get(ref _alignMountWizard_SelectTargetForm);
        public static AlignMountWizard_SlewingToTargetForm AlignMountWizard_SlewingToTargetForm => Get(ref _alignMountWizard_SlewingToTargetForm);
        public static SetMountEncodersForm SetMountEncodersForm => Get(ref _setMountEncodersForm);

        /// <summary>
        /// Takes the backing field by ref so it can replace it: a null field or a disposed form
        /// yields a fresh instance that is stored back, while a hidden form is returned as is.
        /// </summary>
        private static T Get<T>(ref T form) where T : Form, new()
        {
            if (form == null || form.IsDisposed)
            {
                form = new T();
            }
            return form;
        }
    }
}
