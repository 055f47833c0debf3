/*
 * Binds a ReactionExtent to child controls that subclasses create, found by name anywhere in the
 * control tree: "_comboExtentSpecie" for the species and "_numExtentValue" for the value. Setting
 * CurrentExtent moves the Changed subscription to the new extent, fills the value text through
 * FormattedValue and reloads the species list. Once OnLoad has bound the handlers, edits flow
 * back: value text goes through ParsedValue into Value, and a species choice goes into Species
 * unless LoadSpecies is refilling the list. Subclasses override FormattedValue and ParsedValue to
 * convert units, and they override CurrentExtent_Changed to refresh their own controls.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;

namespace Reaction_Editor.Controls
{
    public class CtrlExtentBase : UserControl
    {
        /// <summary>
        /// This is true only inside LoadSpecies. It lets the selection handler ignore the selection
        /// changes that clearing and refilling the list cause.
        /// </summary>
        protected bool _comboSpecieLoading;

        bool _specieBoxSearched = false;
        ComboBox _specieBox = null;
        bool _valueBoxSearched = false;
        NumericTextbox _valueBox = null;
        /// <summary>
        /// The extent on display. Its Changed event stays subscribed only while it is held here.
        /// </summary>
        ReactionExtent _currentExtent = null;

        /// <summary>
        /// Searches depth first. It checks the direct children by name through the
        /// ControlCollection string indexer, then recurses into each child, and returns null if no
        /// control has that name. The subclasses put their boxes inside flowLayoutPanel1, so the
        /// boxes are found one level down.
        /// </summary>
        Control FindControl(Control parent, string name)
        {
            var ret = parent.Controls[name];
            if (ret != null) return ret;
            foreach (Control cont in parent.Controls)
            {
                ret = FindControl(cont, name);
                if (ret != null) return ret;
            }
            return null;
        }

        private ComboBox SpecieBox
        {
            get
            {
                // The result is null when no control has this name or the control is not a
                // ComboBox. Subclasses without a species combo rely on this.
                if (!_specieBoxSearched)
                    _specieBox = FindControl(this, "_comboExtentSpecie") as ComboBox;
                return _specieBox;
            }
        }

        private NumericTextbox ValueBox
        {
            get
            {
                if (!_valueBoxSearched)
                    _valueBox = FindControl(this, "_numExtentValue") as NumericTextbox;
                return _valueBox;
            }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public virtual ReactionExtent CurrentExtent
        {
            get { return _currentExtent; }
            set
            {
                // Assigning the same reference returns early, so the handler is not subscribed
                // twice and the list is not reloaded.
                if (_currentExtent == value)
                    return;
                // The old extent is unsubscribed first, so its later changes no longer refresh
                // this control.
                if (_currentExtent != null)
                    _currentExtent.Changed -= CurrentExtent_Changed;
                _currentExtent = value;
                if (_currentExtent != null)
                    _currentExtent.Changed += CurrentExtent_Changed;

                // Setting Text raises TextChanged. Once the handlers are bound, the text is parsed
                // back into Value, a round trip through FormattedValue and ParsedValue.
                if (ValueBox != null)
                    ValueBox.Text = (FormattedValue ?? "");

                if (SpecieBox != null)
                {
                    // A null extent leaves the species list empty.
                    if (value != null)
                        LoadSpecies(SpecieBox, value.SpeciesAvailable, SelectionType.FromExtent);
                    else
                        SpecieBox.Items.Clear();
                }
            }
        }

        /// <summary>
        /// The available species may have changed, so the list is rebuilt with the extent's species
        /// selected, then the value text is refreshed.
        /// </summary>
        virtual protected void CurrentExtent_Changed(object sender, EventArgs e)
        {
            if (SpecieBox != null)
            {
                if (_currentExtent != null)
                    LoadSpecies(SpecieBox, CurrentExtent.SpeciesAvailable, SelectionType.FromExtent);
            }

            if (ValueBox != null)
                ValueBox.Text = (FormattedValue ?? "");
        }

        public bool AllowSpecieSelection
        {
            get
            {
                // This is false when the control has no species combo.
                return SpecieBox?.Enabled ?? false;
            }
            set
            {
                if (SpecieBox != null)
                {
                    SpecieBox.Enabled = value;
                    // This setter is not guarded by _comboSpecieLoading, so the selection handler
                    // stores the same species back on the extent.
                    if (CurrentExtent != null)
                        SpecieBox.SelectedItem = CurrentExtent.Species;
                }
            }
        }

        protected virtual string FormattedValue
        {
            // Null when there is no extent. Callers substitute "".
            get { return CurrentExtent?.Value.ToString(); }
        }

        protected virtual double? ParsedValue
        {
            get
            {
                // The base version reads the box found by name. The shown subclasses read their
                // own field instead.
                if (ValueBox == null)
                    return null;
                if (double.TryParse(ValueBox.Text, out double val))
                    return val;
                return null;
            }
        }

        protected enum SelectionType
        {
            None,
            FirstReactant,
            Current,
            FromExtent
        }

        protected void LoadSpecies(ComboBox specieBox,
            IEnumerable<Species> speciesToLoad, SelectionType select)
        {
            // The current selection is captured before Clear, because clearing drops it.
            var curSp = (specieBox.SelectedItem as Species);
            specieBox.BeginUpdate();
            _comboSpecieLoading = true;
            try
            {
                specieBox.Items.Clear();
                specieBox.Items.AddRange(speciesToLoad.ToArray());

                // Only Current and FromExtent choose an item. None, FirstReactant and any other
                // value leave the refilled list with no selection.
                switch (select)
                {
                    case SelectionType.Current:
                        // The old species is selected again only if the new list contains it, so a
                        // species that is no longer available ends up unselected.
                        if (specieBox.Items.Contains(curSp))
                            specieBox.SelectedItem = curSp;
                        break;
                    case SelectionType.FromExtent:
                        if (CurrentExtent?.Species != null && specieBox.Items.Contains(CurrentExtent.Species))
                            specieBox.SelectedItem = CurrentExtent.Species;
                        break;
                    case SelectionType.None:
                        break;
                    default:
                        break;
                }
            }
            finally
            {
                // The finally block ends the update and resets the flag even if enumerating
                // speciesToLoad throws.
                specieBox.EndUpdate();
                _comboSpecieLoading = false;
            }
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            // The handlers are attached only here, so text and selection set before load are not
            // written back to the extent.
            BindEvents();
        }

        void BindEvents()
        {
            if (SpecieBox != null)
                SpecieBox.SelectedIndexChanged += SpecieBox_SelectedIndexChanged;
            if (ValueBox != null)
                ValueBox.TextChanged += ValueBox_TextChanged;
        }

        virtual protected void ValueBox_TextChanged(object sender, EventArgs e)
        {
            // Partial input such as "-" does not parse, so Value keeps its last good number while
            // the user types.
            var val = ParsedValue;
            if (val.HasValue && CurrentExtent != null)
                CurrentExtent.Value = val.Value;
        }

        virtual protected void SpecieBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            // An item that is not a Species is stored as null.
            if (!_comboSpecieLoading && CurrentExtent != null)
                CurrentExtent.Species = (SpecieBox.SelectedItem as Species);
        }

    }
}
