/*
 * Drives the main window through TestBase helpers to check that a start loads the database and
 * logs with icons, that a missing file is logged as an error, and what double-click and Ctrl+C do
 * in the log.
 */
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace Reaction_Editor.Tests
{
    public class StartAndLogTests : TestBase
    {
        [Fact]
        public void StartOpensTheDefaultDatabaseAndLogsItsNotesWithIcons()
        {
            Open();

            Assert.Equal(11, Find<ListBox>("lstSpecies").Items.Count);
            Assert.Contains("4 IPhases, 5 Elements and 11 Species loaded.", Log);
            Assert.Contains("3 Calculation Views, 2 Sp Calcs, 1 Sp Models and 2 User Calcs loaded.", Log);
            Assert.All(LogItems, i => Assert.True(Program.Images.Images.ContainsKey(i.ImageKey)));
            // A good load logs only Info and Warning messages, each with an icon from
            // Program.Images.
            Assert.Equal(new[] { "Info", "Warning" }, LogItems.Select(i => i.ImageKey).Distinct().OrderBy(k => k));
        }

        [Fact]
        public void AMissingDatabaseIsLoggedNotThrown()
        {
            Open("nowhere.ini");

            Assert.Contains(Log, m => m.StartsWith("Species database '") && m.EndsWith("nowhere.ini' not found."));
            Assert.Equal("Error", LogItems.Single().ImageKey);
        }

        [Fact]
        public void DoubleClickOnAMessageSelectsItsEntryAndCtrlCCopiesTheSelectedLines()
        {
            Open();
            Click("btnAdd", "Sink: CO2(g)");
            // The second entry uses water as a source, which logs a warning naming Entry 2.
            Click("btnAdd", "SourceList: Source H2O(l), CuO(s)");
            EntryList.Items[0].Selected = true;

            var log = Find<ListView>("lstLog");
            var warning = LogItems.Single(i => i.SubItems[0].Text == "Entry 2");
            Assert.Equal("Warning", warning.ImageKey);
            warning.Selected = true;
            // Index 0 was selected; the double-click moves the selection to index 1 alone.
            Raise(log, "OnDoubleClick", new System.EventArgs());
            Assert.Equal(new[] { 1 }, EntryList.SelectedIndices.Cast<int>());

            Press(log, Keys.Control | Keys.C);
            // A copied line joins the source and the message with a colon.
            Assert.Equal("Entry 2: Cannot add water as source or sink.", Clipboard.GetText().TrimEnd());
        }
    }
}
