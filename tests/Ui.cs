/*
 * Reflection helpers read non-public instance fields, invoke non-public handlers and click buttons
 * by field name, and Pump runs the message loop so timers fire; the assembly attribute makes tests
 * run one at a time.
 */
using System;
using System.Diagnostics;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Reaches the forms' private fields and handlers, and lets their timers run.
static class Ui
{
    private const BindingFlags Private = BindingFlags.NonPublic | BindingFlags.Instance;

    public static T Field<T>(object owner, string name) => (T)owner.GetType().GetField(name, Private).GetValue(owner);

    public static void Call(object owner, string name, EventArgs e) => owner.GetType().GetMethod(name, Private).Invoke(owner, new object[] { e });

    public static void Click(Form form, string button) => Field<Button>(form, button).PerformClick();

    public static string Text(object owner, string control) => Field<Control>(owner, control).Text;

    /// <summary>
    /// Returns once the time is up or until gives true, pumping every 20 ms; it never fails, so
    /// callers assert afterwards.
    /// </summary>
    public static void Pump(double seconds, Func<bool> until = null)
    {
        var watch = Stopwatch.StartNew();
        while (watch.Elapsed.TotalSeconds < seconds && (until == null || !until()))
        {
            Application.DoEvents();
            System.Threading.Thread.Sleep(20);
        }
    }
}
