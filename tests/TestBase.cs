/*
 * Gives every test a fresh application window started through Program.Start, with the static
 * settings reset before each test. Tests then drive the window by finding named controls, setting
 * their text or selection, and invoking protected event handlers by reflection to stand in for key
 * presses and drags. The helpers read back the log list, the entry list's text column and the
 * extent line. Dispose closes the window after each test. Tests must run one at a time because
 * this state is shared.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Xunit;

// The program keeps its database, settings and log in static fields, so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Reaction_Editor.Tests
{
    /// <summary>
    /// Starts the program as Main does, with the stand-in database copied beside the tests, and
    /// works its window through its own controls and handlers.
    /// </summary>
    public abstract class TestBase : IDisposable
    {
        protected FrmReaction Window;

        protected TestBase()
        {
            // Reset in every constructor because the static values would otherwise leak from the
            // test that changed them. Tests that need other values change them before calling
            // Open.
            Program.SysCADVersion = new Version(9, 3, 137);
            Program.Dynamic = false;
            Program.EnforceChargeBalance = true;
        }

        protected FrmReaction Open(params string[] args)
        {
            Window = Program.Start(args);
            // Showing the window creates its handles, which Bounds and PointToScreen in the drag
            // tests depend on.
            Window.Show();
            return Window;
        }

        public void Dispose()
        {
            Window?.Close();
            Window?.Dispose();
        }

        /// <summary>
        /// Runs the steps under a culture whose decimal separator is a comma.
        /// </summary>
        protected static void InCommaCulture(Action steps)
        {
            var culture = Thread.CurrentThread.CurrentCulture;
            // de-DE uses ',' as its decimal separator. The previous culture is restored in
            // finally, even when an assertion inside throws.
            Thread.CurrentThread.CurrentCulture = new CultureInfo("de-DE");
            try { steps(); }
            finally { Thread.CurrentThread.CurrentCulture = culture; }
        }

        /// <summary>
        /// The search covers nested controls. Single throws if the name is missing or appears
        /// twice.
        /// </summary>
        protected T Find<T>(string name) where T : Control => (T)Window.Controls.Find(name, true).Single();

        /// <summary>
        /// On* handlers are protected, so they are found by reflection with the event-argument type
        /// given exactly, and invoked as if the event had occurred.
        /// </summary>
        protected static void Raise(Control control, string handler, EventArgs e) =>
            typeof(Control).GetMethod(handler, BindingFlags.Instance | BindingFlags.NonPublic, null, new[] { e.GetType() }, null).Invoke(control, new object[] { e });

        protected static void Press(Control control, Keys keys) => Raise(control, "OnKeyDown", new KeyEventArgs(keys));

        protected static void Select(ComboBox combo, object item) =>
            combo.SelectedItem = combo.Items.Cast<object>().Single(i => i.ToString() == item.ToString());

        protected ListViewItem[] LogItems => Find<ListView>("lstLog").Items.Cast<ListViewItem>().ToArray();
        protected string[] Log => LogItems.Select(i => i.SubItems[1].Text).ToArray();
        protected ListView EntryList => Find<ListView>("lstEntries");
        /// <summary>
        /// The second column holds the entry's displayed text.
        /// </summary>
        protected string[] Entries => EntryList.Items.Cast<ListViewItem>().Select(i => i.SubItems[1].Text).ToArray();
        protected string ExtentLine => Find<TextBox>("txtExtent").Text;

        protected void TypeExtent(string line)
        {
            var box = Find<TextBox>("txtExtent");
            box.Text = line;
            // Enter commits the typed line. Without it, the extent keeps its old value.
            Press(box, Keys.Enter);
        }

        protected void SetReaction(string reactants, string products)
        {
            // No key is pressed. The tests rely on the boxes' own change handling to update the
            // reaction and its extent.
            Find<TextBox>("txtReactants").Text = reactants;
            Find<TextBox>("txtProducts").Text = products;
        }

        protected void ChooseExtent(ExtentTypes type) => Find<ComboBox>("comboExtentType").SelectedItem = type;

        protected void Click(string button, string line)
        {
            Find<TextBox>("txtEntry").Text = line;
            Find<Button>(button).PerformClick();
        }
    }
}
