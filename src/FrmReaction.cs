/*
 * Drives one SimpleReaction from the window's controls. The reactant and product boxes replace the
 * species lists on every edit. The extent type list rebuilds the extent through
 * SimpleReaction.ExtentType, and ShowExtent then swaps in the matching edit panel and moves the
 * Changed subscription to the new extent. The entry line box is matched against the source, sink
 * and heat exchange patterns to add a new entry or apply the text to the selected one. Species can
 * also be dragged from the species list onto source and sink entries. Messages logged while an
 * entry is read carry a source naming that entry.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using Reaction_Editor.Controls;
using Reaction_Editor.DataStructures;

namespace Reaction_Editor
{
    /// <summary>
    /// The editor's window: the species list, the reaction with its extent and the panel that
    /// edits it, the source, sink and heat exchange entries, and the log.
    /// </summary>
    public partial class FrmReaction : Form
    {
        /// <summary>
        /// The one reaction this window edits; the text boxes and the extent controls all write
        /// into it.
        /// </summary>
        private readonly SimpleReaction _reaction = new SimpleReaction();
        /// <summary>
        /// One panel per control class, created on first use and reused. Several extent types share
        /// a class, so switching between them keeps the same panel instance.
        /// </summary>
        private readonly Dictionary<Type, CtrlExtentBase> _panels = new Dictionary<Type, CtrlExtentBase>();
        /// <summary>
        /// The extent whose Changed event is subscribed, kept so the subscription can be removed
        /// when the reaction gets a new extent.
        /// </summary>
        private ReactionExtent _shownExtent;

        public FrmReaction()
        {
            InitializeComponent();
            // The log is set before anything else in the window can write to it.
            Program.Log = new ListLog(lstLog);
            // The items are boxed ExtentTypes values, which is what the selection handler tests
            // SelectedItem against.
            comboExtentType.Items.AddRange(Enum.GetValues(typeof(ExtentTypes)).Cast<object>().ToArray());
        }

        /// <summary>
        /// The database is open by now, so the species and the panels' lists can be filled.
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            lstSpecies.Items.AddRange(Species.SpeciesList.Values.ToArray());
            // Selecting an item raises SelectedIndexChanged. The reaction has no extent yet, so
            // the handler builds the first one and shows it.
            comboExtentType.SelectedItem = ExtentTypes.FractionReacted;
        }

        #region Reaction and extent

        private void txtReactants_TextChanged(object sender, EventArgs e)
        {
            _reaction.ReactantSpecies = Species.FromCommaList(txtReactants.Text);
        }

        private void txtProducts_TextChanged(object sender, EventArgs e)
        {
            _reaction.ProductSpecies = Species.FromCommaList(txtProducts.Text);
        }

        private void comboExtentType_SelectedIndexChanged(object sender, EventArgs e)
        {
            // SelectedItem is null when nothing is selected.
            if (!(comboExtentType.SelectedItem is ExtentTypes)) return;
            _reaction.ExtentType = (ExtentTypes)comboExtentType.SelectedItem;
            ShowExtent();
        }

        /// <summary>
        /// SpCalc has no panel; its extent is edited through the line box alone.
        /// </summary>
        private CtrlExtentBase PanelFor(ExtentTypes type)
        {
            Type panelType;
            switch (type)
            {
                case ExtentTypes.FractionReacted:
                case ExtentTypes.Equilibrium:
                case ExtentTypes.DynamicRate:
                case ExtentTypes.DynamicFraction: panelType = typeof(CtrlExtentFractionReacted); break;
                case ExtentTypes.Ratio: panelType = typeof(CtrlExtentRatio); break;
                case ExtentTypes.FinalConc:
                case ExtentTypes.FinalConcIPhase: panelType = typeof(CtrlExtentFinalConc); break;
                case ExtentTypes.FinalElemConc:
                case ExtentTypes.FinalElemConcIPhase: panelType = typeof(CtrlExtentFinalElemConc); break;
                case ExtentTypes.FinalFrac: panelType = typeof(CtrlExtentFinalFrac); break;
                case ExtentTypes.AmountReacted:
                case ExtentTypes.FinalFlow: panelType = typeof(CtrlExtentAmtRctFinalFlow); break;
                case ExtentTypes.UserCalc: panelType = typeof(CtrlExtentUserCalc); break;
                case ExtentTypes.SpModelProp: panelType = typeof(CtrlExtentSpModelProp); break;
                // SpCalc and any type not listed get no panel, so ShowExtent leaves the panel area
                // empty.
                default: return null;
            }
            CtrlExtentBase panel;
            if (!_panels.TryGetValue(panelType, out panel))
                _panels[panelType] = panel = (CtrlExtentBase)Activator.CreateInstance(panelType);
            return panel;
        }

        private void ShowExtent()
        {
            // The reaction must already have an extent here, since its Type is read below.
            var extent = _reaction.ExtentInfo;
            if (_shownExtent != extent)
            {
                if (_shownExtent != null) _shownExtent.Changed -= Extent_Changed;
                _shownExtent = extent;
                extent.Changed += Extent_Changed;
            }
            // The subscription is moved before this line because setting the list can raise
            // SelectedIndexChanged and re-enter ShowExtent. The reaction's type already equals
            // this value, so ExtentType's setter returns without rebuilding the extent.
            comboExtentType.SelectedItem = extent.Type;

            var panel = PanelFor(extent.Type);
            foreach (var old in pnlExtent.Controls.OfType<CtrlExtentBase>().Where(p => p != panel).ToList())
            {
                // A removed panel is first cut off from its extent, so it no longer edits it.
                old.CurrentExtent = null;
                pnlExtent.Controls.Remove(old);
            }
            if (panel != null)
            {
                pnlExtent.Controls.Add(panel);
                panel.CurrentExtent = extent;
            }
            // Refreshes both text displays once, since changing extents raises no Changed event of
            // its own.
            Extent_Changed(extent, new EventArgs());
        }

        private void Extent_Changed(object sender, EventArgs e)
        {
            // Reads _shownExtent rather than sender, so the display always follows the extent that
            // is shown.
            txtExtent.Text = "Extent : " + _shownExtent;
            lblExtentDisplay.Text = _shownExtent.ToDisplayString();
        }

        /// <summary>
        /// Enter reads the typed line as the reaction's extent. A line naming an unknown species
        /// is logged and leaves the extent as it was.
        /// </summary>
        private void txtExtent_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode != Keys.Enter) return;
            // Stops Enter from also reaching the box as a key press.
            e.SuppressKeyPress = true;
            try
            {
                bool speciesError;
                var extent = ReactionExtent.GeneralParse(txtExtent.Text, out speciesError);
                if (!speciesError)
                    _reaction.ExtentInfo = extent;
            }
            catch (Exception ex) when (ex is ReactionEditorException || ex is InvalidDataException)
            {
                Program.Log.Message(ex.Message, MessageType.Error);
            }
            // Runs on success, on a species error and after a logged exception, so the box is
            // always rewritten from the reaction's current extent and a rejected line is replaced.
            // Exceptions of other kinds are not caught here.
            ShowExtent();
        }

        #endregion

        #region Sources, sinks and heat exchange

        /// <summary>
        /// Versions below 9.3 use format 1 source lines and save as format 1; later versions use
        /// format 3.
        /// </summary>
        private static bool Format1 => Program.SysCADVersion < new Version(9, 3);

        private static Regex SourceRegex => Format1 ? SpeciesListReaction.SourceRegex1 : SpeciesListReaction.SourceRegex3;

        private Reaction SelectedEntry => lstEntries.SelectedItems.Count == 0 ? null : lstEntries.SelectedItems[0].Tag as Reaction;

        /// <summary>
        /// Messages logged while reading an entry carry a source that selects the entry when
        /// double-clicked.
        /// </summary>
        private MessageSource EntrySource(int number, Func<Reaction> entry)
        {
            // The callback looks the entry up only when it is run. btnAdd makes the source before
            // its entry exists, and the lambda sees that entry once it is assigned.
            return new MessageSource("Entry " + number) { Callback = () => SelectEntry(entry()) };
        }

        private void SelectEntry(Reaction entry)
        {
            // Skips a null entry and any entry whose item is not in this list, such as one whose
            // line failed to read.
            if (entry?.LVI.ListView != lstEntries) return;
            entry.LVI.Selected = true;
            entry.LVI.EnsureVisible();
        }

        private void btnAdd_Click(object sender, EventArgs e)
        {
            Reaction entry = null;
            // Entries are numbered from 1, so with two entries listed the new one is number 3.
            int number = lstEntries.Items.Count + 1;
            var source = EntrySource(number, () => entry);
            // Set before parsing so that messages the entry constructors log carry the entry's
            // source; RemoveSource in finally clears it even if a constructor throws.
            Program.Log.SetSource(source);
            try
            {
                Match m;
                // A source line is tried first, then a sink line, then a heat exchange line; the
                // first pattern that matches decides the entry's class.
                if ((m = SourceRegex.Match(txtEntry.Text)).Success || (m = SpeciesListReaction.SinkRegex.Match(txtEntry.Text)).Success)
                    entry = new SpeciesListReaction(m, Format1 ? 1 : 3);
                else if ((m = HXReaction.HXRegex.Match(txtEntry.Text)).Success)
                    entry = new HXReaction(m);
                else
                    Program.Log.Message("'" + txtEntry.Text + "' is not a source, sink or heat exchange entry.", MessageType.Error);
            }
            finally
            {
                Program.Log.RemoveSource();
            }
            if (entry == null) return;

            entry.ReactionNumber = number;
            // The Tag links the list item back to its entry, which SelectedEntry and DropTarget
            // read.
            entry.LVI.Tag = entry;
            entry.NowChanged += entry.UpdateStatus;
            // Called once by hand so the new item shows the entry's status before any change is
            // raised.
            entry.UpdateStatus(this, new EventArgs());
            lstEntries.Items.Add(entry.LVI);
        }

        private void btnApply_Click(object sender, EventArgs e)
        {
            var entry = SelectedEntry;
            if (entry == null) return;
            var source = EntrySource(entry.ReactionNumber, () => entry);
            Program.Log.SetSource(source);
            try
            {
                var list = entry as SpeciesListReaction;
                // The selected entry's class picks the patterns: a source or sink entry takes a
                // source or sink line and a heat exchange entry takes a heat exchange line only,
                // so text of the other kind is logged and changes nothing.
                Match m = list != null ? SourceRegex.Match(txtEntry.Text) : HXReaction.HXRegex.Match(txtEntry.Text);
                if (list != null && !m.Success)
                    m = SpeciesListReaction.SinkRegex.Match(txtEntry.Text);
                if (!m.Success)
                    Program.Log.Message("'" + txtEntry.Text + "' does not fit the selected entry.", MessageType.Error);
                else if (list != null)
                {
                    // SetRegex also stores the line as the revert point; Apply keeps the old one.
                    var revertPoint = list.OriginalMatch;
                    // The entry keeps its own save format rather than the current one.
                    list.SetRegex(m, list.SaveFormatVer, source, "Apply");
                    list.OriginalMatch = revertPoint;
                }
                else
                    ((HXReaction)entry).SetRegex(m);
            }
            catch (ReactionEditorException ex)
            {
                Program.Log.Message(ex.Message, MessageType.Error);
            }
            finally
            {
                Program.Log.RemoveSource();
            }
        }

        private void btnRevert_Click(object sender, EventArgs e)
        {
            SelectedEntry?.Revert();
            // Rewrites the line box with the reverted entry's text.
            lstEntries_SelectedIndexChanged(sender, e);
        }

        private void lstEntries_SelectedIndexChanged(object sender, EventArgs e)
        {
            var entry = SelectedEntry;
            // With nothing selected the line box keeps its text.
            if (entry is SpeciesListReaction)
                txtEntry.Text = ((SpeciesListReaction)entry).ToSaveString();
            else if (entry is HXReaction)
                txtEntry.Text = ((HXReaction)entry).ToSaveString();
        }

        private void lstSpecies_MouseDown(object sender, MouseEventArgs e)
        {
            // IndexFromPoint returns -1 when the press is not on an item.
            int index = lstSpecies.IndexFromPoint(e.Location);
            if (index >= 0)
                lstSpecies.DoDragDrop(new SpeciesDrag(lstSpecies, index, this), DragDropEffects.Copy);
        }

        /// <summary>
        /// The source or sink entry under the drop point, if it may take the dragged species.
        /// </summary>
        private SpeciesListReaction DropTarget(DragEventArgs e, out Species species)
        {
            species = null;
            var drag = e.Data.GetData(typeof(SpeciesDrag)) as SpeciesDrag;
            if (drag == null) return null;
            species = ((ListBox)drag.Control).Items[drag.StartIndex] as Species;
            // The drag reports screen coordinates, which are turned into the list's own before the
            // hit test.
            var point = lstEntries.PointToClient(new Point(e.X, e.Y));
            var item = lstEntries.GetItemAt(point.X, point.Y);
            var list = item?.Tag as SpeciesListReaction;
            // Heat exchange entries are never targets, and neither is a source or sink entry that
            // refuses the species.
            return list != null && species != null && list.CanAddSpecies(species) ? list : null;
        }

        private void lstEntries_DragOver(object sender, DragEventArgs e)
        {
            Species species;
            e.Effect = DropTarget(e, out species) != null ? DragDropEffects.Copy : DragDropEffects.None;
        }

        private void lstEntries_DragDrop(object sender, DragEventArgs e)
        {
            Species species;
            // The target is worked out again at the drop, so a drop that DragOver would refuse
            // adds nothing.
            DropTarget(e, out species)?.AddSpecies(species);
        }

        #endregion

        private void lstLog_KeyDown(object sender, KeyEventArgs e)
        {
            // Ctrl+C copies from the log.
            if (e.Control && e.KeyCode == Keys.C)
                Program.Log.Copy();
        }
    }
}
