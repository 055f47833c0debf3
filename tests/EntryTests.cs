/*
 * Tests the entry list of the main window by typing lines into txtEntry and pressing Add, Apply
 * and Revert, as a user would. Source and sink lists are checked for how they read lines and
 * reject water or bad prefixes, for red and gray colouring, for drag-and-drop of species, and for
 * how Revert restores text. Heat exchange entries are checked for each form they accept, for
 * case-sensitive keywords, and for clones that keep their state. Results are read from the
 * displayed text column and the log.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace Reaction_Editor.Tests
{
    public class EntryTests : TestBase
    {
        private void SelectEntry(int index)
        {
            // Selecting an item is what loads its save text into txtEntry and makes Apply and
            // Revert act on it.
            EntryList.Items[index].Selected = true;
        }

        /// <summary>
        /// Drags a species from the species list over an entry and drops it there; returns the
        /// effect the entry list offered while dragging.
        /// </summary>
        private DragDropEffects Drop(string species, int entry)
        {
            var speciesList = Find<ListBox>("lstSpecies");
            // The index is found by display text. A name not in the list gives -1.
            int index = speciesList.Items.Cast<object>().Select(s => s.ToString()).ToList().IndexOf(species);
            var bounds = EntryList.Items[entry].Bounds;
            // The drop point lies 5 pixels inside the row, at mid-height, in screen coordinates,
            // as a real drag would report it.
            var point = EntryList.PointToScreen(new Point(bounds.X + 5, bounds.Y + bounds.Height / 2));
            var drag = new DragEventArgs(new DataObject(new SpeciesDrag(speciesList, index, Window)), 0, point.X, point.Y, DragDropEffects.Copy, DragDropEffects.Copy);
            Raise(EntryList, "OnDragOver", drag);
            // The effect is read after drag-over and before the drop, so the result is what the
            // list offered while hovering.
            var effect = drag.Effect;
            Raise(EntryList, "OnDragDrop", drag);
            return effect;
        }

        [Fact]
        public void SourceAndSinkListsAreReadEditedAndReverted()
        {
            Open();
            // Water is dropped from the list with a logged message, so only CO2(g) remains.
            Click("btnAdd", "SourceList: Source H2O(l), CO2(g)");
            // A line whose lines all start with ';' and which carries Enabled=False adds a
            // disabled entry, which is shown gray.
            Click("btnAdd", ";RC2: spent\r\n;Sink: CuO(s)\r\n;Enabled=False");
            // The unknown species Xyz keeps the entry and its text but turns it red.
            Click("btnAdd", "Sink: CuO(s), Xyz");
            Click("btnAdd", "Nothing: CuO(s)");

            Assert.Equal(new[] { "Source: CO2(g)", "Sink: CuO(s)", "Sink:  CuO(s), Xyz" }, Entries);
            Assert.Equal(Color.Gray, EntryList.Items[1].ForeColor);
            Assert.Equal(Color.Red, EntryList.Items[2].ForeColor);
            Assert.Contains("Cannot add water as source or sink.", Log);
            Assert.Contains("'Nothing: CuO(s)' is not a source, sink or heat exchange entry.", Log);

            // The first drop of a new species is offered as Copy and adds it. A second drop of the
            // same species, or of water, is refused with None.
            Assert.Equal(DragDropEffects.Copy, Drop("H2SO4(aq)", 1));
            Assert.Equal(DragDropEffects.None, Drop("H2SO4(aq)", 1));
            Assert.Equal(DragDropEffects.None, Drop("H2O(l)", 1));
            Assert.Equal("Sink: CuO(s), H2SO4(aq)", Entries[1]);

            SelectEntry(1);
            // The editor shows the save text of the disabled entry, so the species line keeps its
            // ';' prefix.
            Assert.Equal(";RC2: spent" + Environment.NewLine + ";Sink:CuO(s), H2SO4(aq)\r\n;Enabled=False", Find<TextBox>("txtEntry").Text);
            // Revert restores the entry as it was before the drop, not just the last Apply.
            Find<Button>("btnRevert").PerformClick();
            Assert.Equal("Sink: CuO(s)", Entries[1]);

            SelectEntry(0);
            // A combined "Source,Recycle" type is accepted and shown in the display text.
            Click("btnApply", "SourceList: Source,Recycle CuO(s), H2SO4(aq)");
            Assert.Equal("Source,Recycle: CuO(s), H2SO4(aq)", Entries[0]);
            Find<Button>("btnRevert").PerformClick();
            Assert.Equal("Source: CO2(g)", Entries[0]);
        }

        [Fact]
        public void BelowVersion9_3SourcesTakeTheFirstFormatAndKeepWater()
        {
            // Set before Open so the window reads entries under the older format rules.
            Program.SysCADVersion = new Version(9, 2);
            Open("speciesdata.ini");
            // Under this version the plain "Source:" form is read and water is kept. The
            // "SourceList:" line after it adds nothing, which is why Single finds one entry.
            Click("btnAdd", "Source: H2O(l), CO2(g)");
            Click("btnAdd", "SourceList: Source CO2(g)");

            var source = (SpeciesListReaction)EntryList.Items.Cast<ListViewItem>().Single().Tag;
            Assert.Equal(SpeciesListReaction.ListType.SourceRecycle, source.SourceOrSink);
            Assert.Equal(";RC1: " + Environment.NewLine + "Source:H2O(l), CO2(g)\r\n", source.ToSaveString());
        }

        [Fact]
        public void AnInvalidListKeepsItsTextThroughEditsAndClones()
        {
            Open();
            // The unknown Xyz and the trailing comma make the list invalid. The edits below must
            // keep Xyz in the text while adding and removing known species.
            Click("btnAdd", "Sink: Xyz, CuO(s),");
            var sink = (SpeciesListReaction)EntryList.Items[0].Tag;

            sink.AddSpecies(Species.SpeciesList["CO2(g)"]);
            sink.RemoveSpecies(Species.SpeciesList["CuO(s)"]);
            Assert.Equal("Sink: Xyz, CO2(g)", Entries[0]);

            // The clone gets a fresh two-column item because the display text lives in the second
            // subitem.
            var clone = sink.Clone(new ListViewItem(new[] { "", "" }));
            Assert.Equal("Sink: Xyz, CO2(g)", clone.LVI.SubItems[1].Text);
            Assert.Equal(sink.SpeciesString, clone.SpeciesString);
        }

        [Fact]
        public void HeatExchangeEntriesOfEachTypeAreReadEditedAndReverted()
        {
            Open();
            // Run under a comma-decimal culture, so "0.5" and "0.4" must still read and display
            // with a dot.
            InCommaCulture(() =>
            {
                foreach (var line in new[]
                {
                    "HeatExchange: FinalT = 30",
                    "HeatExchange: FinalT = FeedT",
                    "HeatExchange: Power = 50",
                    "HeatExchange: Electrolysis = 0.4",
                    "HeatExchange: Target = 25, Approach = 0.5, Basis = Feed",
                    "HeatExchange: Ambient = EnvironmentT, Approach = 2"
                })
                    Click("btnAdd", line);

                // Each form displays as written, except the Ambient form, which is expected to
                // display as the Target line shown last.
                Assert.Equal(new[]
                {
                    "HeatExchange: FinalT = 30",
                    "HeatExchange: FinalT = FeedT",
                    "HeatExchange: Power = 50",
                    "HeatExchange: Electrolysis = 0.4",
                    "HeatExchange: Target = 25, Approach = 0.5, Basis = Feed",
                    "HeatExchange: Target = EnvironmentT, Approach = 1, Basis = Product"
                }, Entries);
            });

            SelectEntry(2);
            Click("btnApply", "HeatExchange: Power = 75");
            Assert.Equal("HeatExchange: Power = 75", Entries[2]);
            // The keyword is matched case-sensitively, so "power" is logged as unsupported and not
            // applied.
            Click("btnApply", "HeatExchange: power = 80");
            Assert.Contains("Unsupported Sequence: power", Log);
            // Revert goes back to the value from when the entry was added, past the successful
            // Apply of 75.
            Find<Button>("btnRevert").PerformClick();
            Assert.Equal("HeatExchange: Power = 50", Entries[2]);
        }

        [Fact]
        public void HeatExchangeClonesKeepWhatTheirSaveTextHolds()
        {
            Open();
            // This first entry is disabled through its ';'-prefixed lines and Enabled=False.
            Click("btnAdd", ";HX: off\r\n;HeatExchange: Electrolysis = 1.5\r\n;Enabled=False");
            Click("btnAdd", "HeatExchange: FinalT = FeedT");
            Click("btnAdd", "HeatExchange: Target = 25, Approach = 0.5, Basis = Feed");

            // Each clone, disabled or not, must match its source in enabled state and displayed
            // text.
            foreach (var hx in EntryList.Items.Cast<ListViewItem>().Select(i => (HXReaction)i.Tag))
            {
                var clone = hx.Clone(new ListViewItem(new[] { "", "" }));
                Assert.Equal(hx.Enabled, clone.Enabled);
                Assert.Equal(hx.LVI.SubItems[1].Text, clone.LVI.SubItems[1].Text);
            }
            // The disabled entry's 1.5 is expected to display as 1.
            Assert.Equal("HeatExchange: Electrolysis = 1", Entries[0]);
        }
    }
}
