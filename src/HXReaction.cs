/*
 * Models a heat-exchange line with one of four kinds (FinalT, Target, Power, Electrolysis), a main
 * value, an approach value Value2 and a Feed/Product basis. Revert loads the fields from
 * OriginalMatch, and SetRegex applies any match through the change-raising setters. ToString and
 * ToSaveString produce the text that HXRegex reads back, so Clone and Backup both work by
 * round-tripping through the saved text. Electrolysis is held as a percent but written as a
 * fraction, and a NaN value stands for the FeedT or EnvironmentT keyword. Each status update
 * writes ToString into the list item's second column.
 */
using System;
using System.Globalization;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows.Forms;

namespace Reaction_Editor
{
    internal sealed class HXReaction : Reaction
    {
        private HXTypes _type;
        private double _value;
        private double _value2;

        /// <summary>
        /// Type is set before the value block so that the Electrolysis percent scaling below sees
        /// the newly parsed kind. The switch is case-sensitive, so a kind name in a different
        /// letter case throws even though HXRegex ignores case.
        /// </summary>
        internal void SetRegex(Match rxnMatch)
        {
            var cmnt = rxnMatch.Groups["Comment"];
            if (cmnt.Success)
                Comment = cmnt.Captures[0].Value.Trim();
            var typeTag = rxnMatch.Groups["Type"];
            if (typeTag.Success)
            {
                switch (typeTag.Value)
                {
                    case "Ambient": Type = HXTypes.Target; break;
                    case "Target": Type = HXTypes.Target; break;
                    case "TargetT": Type = HXTypes.Target; break;
                    case "Approach": Type = HXTypes.Target; break;
                    case "Electrolysis": Type = HXTypes.Electrolysis; break;
                    case "FinalT": Type = HXTypes.FinalT; break;
                    case "Power": Type = HXTypes.Power; break;
                    default: throw new ReactionEditorException("Unsupported Sequence: " + typeTag.Value);
                }
                Enabled = !rxnMatch.Groups["Disabled"].Success;
            }
            // An empty Value group leaves Value as it is, and unlike Revert, no 0–1 clamp is
            // applied before the Electrolysis scaling.
            var val = rxnMatch.Groups["Value"];
            if (val.Success)
            {
                double a;
                // Electrolysis is kept as a percent and FeedT or EnvironmentT as NaN, as in Revert.
                if (double.TryParse(val.Value, NumberStyles.Float, CultureInfo.InvariantCulture, out a)) Value = Type == HXTypes.Electrolysis ? a * 100 : a;
                else if (val.Value.Trim() != "") Value = double.NaN;
            }
            BasisTypes basis;
            // Enum.TryParse here is case-sensitive; an absent, empty or differently cased basis
            // leaves Basis as it is.
            if (Enum.TryParse(rxnMatch.Groups["BasisValue"].Value, out basis)) Basis = basis;
            var val2 = rxnMatch.Groups["Value2"];
            if (val2.Success)
            {
                double a;
                if (double.TryParse(val2.Value, NumberStyles.Float, CultureInfo.InvariantCulture, out a)) Value2 = a;
            }

            Enabled = !rxnMatch.Groups["Disabled"].Success;
        }

        /// <summary>
        /// Copies by writing this reaction's save text and parsing it back into a new reaction
        /// bound to the given list item.
        /// </summary>
        internal HXReaction Clone(ListViewItem newLVI)
        {
            var clone = new HXReaction(newLVI);
            clone.SetRegex(HXRegex.Match(ToSaveString()));
            return clone;
        }

        internal HXTypes Type
        {
            get { return _type; }
            set
            {
                if (_type == value) return;
                _type = value;
                FireChanged();
            }
        }

        /// <summary>
        /// NaN is checked separately because NaN never equals NaN, and NaN carries meaning here
        /// (FeedT or EnvironmentT).
        /// </summary>
        internal double Value
        {
            get { return _value; }
            set
            {
                if (double.IsNaN(_value) && double.IsNaN(value))
                    return;

                if (_value == value) return;
                _value = value;
                FireChanged();
            }
        }

        internal double Value2
        {
            get { return _value2; }
            set
            {
                if (_value2 == value) return;
                _value2 = value;
                FireChanged();
            }
        }

        /// <summary>
        /// Builds a fresh reaction from OriginalMatch, which holds the state captured at load or by
        /// the last Backup.
        /// </summary>
        public override Reaction RevertReaction
        {
            get { return new HXReaction(OriginalMatch); }
        }

        /// <summary>
        /// An auto-property, so changing Basis raises no change event.
        /// </summary>
        internal BasisTypes Basis { get; set; }
        #region Events

        public event EventHandler Changed;

        #endregion Events

        /// <summary>
        /// A clipboard data format registered under the class's full type name.
        /// </summary>
        internal static readonly DataFormats.Format Format = DataFormats.GetFormat(typeof(HXReaction).FullName);

        internal enum BasisTypes
        {
            Product,
            Feed,
        }

        internal enum HXTypes
        {
            FinalT,
            Target,
            Power,
            Electrolysis,
        }

        /// <summary>
        /// Revert fills every field from the match and clears HasChanged.
        /// </summary>
        internal HXReaction(Match m) : base(new [] { "", "" })
        {
            OriginalReactionNumber = -3;
            OriginalMatch = m;
            Revert();
        }

        /// <summary>
        /// Used by Clone. All fields start at their zero defaults until SetRegex fills them, and
        /// later changes refresh the list item through NowChanged.
        /// </summary>
        private HXReaction(ListViewItem lvi) : base(new [] { "", "" })
        {
            LVI = lvi;
            NowChanged += UpdateStatus;
            UpdateStatus(this, new EventArgs());
        }

        /// <summary>
        /// A new reaction is FinalT, the enum's zero value, with 25 as the main value and 100 as
        /// Value2.
        /// </summary>
        internal HXReaction() : base(new [] { "", "" })
        {
            _value = 25;
            _value2 = 100;
            UpdateStatus(this, new EventArgs());
        }

        /// <summary>
        /// Fields are written directly instead of through the setters, so no change events fire
        /// while restoring; HasChanged is cleared at the end.
        /// </summary>
        public override void Revert()
        {
            Enabled = !OriginalMatch.Groups["Disabled"].Success;
            if (OriginalMatch.Groups["Comment"].Success)
                Comment = OriginalMatch.Groups["Comment"].Value;
            var typeValue = OriginalMatch.Groups["Type"].Value;
            // Ambient becomes Target; each other kind HXRegex accepts parses by name, ignoring
            // case.
            _type = typeValue.Equals("Ambient", StringComparison.OrdinalIgnoreCase)
                ? HXTypes.Target
                : (HXTypes)Enum.Parse(typeof(HXTypes), typeValue, true);
            // Default values for an empty value: Power 0, Electrolysis 100, and all others 25.
            if (OriginalMatch.Groups["Value"].Value.Trim() == "")
            {
                switch (_type)
                {
                case HXTypes.Power: _value = 0; break;
                case HXTypes.Electrolysis: _value = 100; break;
                case HXTypes.Target: _value = 25; break;
                default: _value = 25; break;
                }
            }
            else
            if (OriginalMatch.Groups["Value"].Value.Trim().ToLowerInvariant() == "FeedT".Trim().ToLowerInvariant())
            {
                _value = double.NaN;
            }
            else
            if (OriginalMatch.Groups["Value"].Value.Trim().ToLowerInvariant() == "EnvironmentT".Trim().ToLowerInvariant())
            {
                _value = double.NaN;
            }
            else
            {
                // If parsing fails, TryParse writes 0 into _value.
                double.TryParse(OriginalMatch.Groups["Value"].Value, NumberStyles.Float, CultureInfo.InvariantCulture, out _value);
            }
            if (OriginalMatch.Groups["BasisValue"].Success)
            {
                switch (OriginalMatch.Groups["BasisValue"].Value)
                {
                    case "Feed": Basis = BasisTypes.Feed; break;
                    case "Product": Basis = BasisTypes.Product; break;
                }
            }

            // Stored as a fraction from 0 to 1 and converted to a percent. For example, "0.6"
            // becomes 60, and an empty value becomes 100, is clamped to 1, and ends up as 100
            // again.
            if (_type == HXTypes.Electrolysis)
            {
                if (_value < 0) _value = 0;
                if (_value > 1) _value = 1;
                _value *= 100;
            }
            // Target's ToString clamps Value2 to the range 0–1, so this default of 100 is written
            // out as 1.
            if (OriginalMatch.Groups["Value2"].Value.Trim() == "")
                _value2 = 100;
            else
                double.TryParse(OriginalMatch.Groups["Value2"].Value, NumberStyles.Float, CultureInfo.InvariantCulture, out _value2);

            HasChanged = false;
            UpdateStatus(this, new EventArgs());
        }

        /// <summary>
        /// Makes the current state the point that Revert and RevertReaction return to.
        /// </summary>
        public override void Backup()
        {
            OriginalMatch = HXRegex.Match(ToSaveString());
        }

        /// <summary>
        /// Requires LVI to be set, since the second column of the list item is overwritten with the
        /// reaction text.
        /// </summary>
        public override void UpdateStatus(object sender, EventArgs e)
        {
            base.UpdateStatus(sender, e);
            LVI.SubItems[1].Text = ToString();
        }

        /// <summary>
        /// The clamps below go through the setters, so formatting can change the stored values and
        /// raise change events.
        /// </summary>
        public override string ToString()
        {
            
            if (_type == HXTypes.Electrolysis)
            {
                if (Value < 0) Value = 0;
                if (Value > 100) Value = 100;
                // The percent is written back as a fraction, for example 60 as 0.6.
                return "HeatExchange: " + _type + " = " + DoubleToString(Value / 100);
            }
            if (_type == HXTypes.Electrolysis || _type == HXTypes.Power)
            {
                return "HeatExchange: " + _type + " = " + DoubleToString(Value);
            }
            if (_type == HXTypes.FinalT)
            {
                // A NaN value passes this check, since comparisons with NaN are false, and is
                // written as FeedT.
                if (Value < -273.15) Value = -273.15;
                string value = double.IsNaN(Value) ? "FeedT" : DoubleToString(Value);
                return "HeatExchange: " + _type + " = " + value;
            }
            if (_type == HXTypes.Target)
            {
                // Value2 is clamped to 0–1, and a NaN target is written as EnvironmentT.
                if (Value2 < 0) Value2 = 0;
                if (Value2 > 1) Value2 = 1;
                if (double.IsNaN(Value))
                    return "HeatExchange: Target = EnvironmentT, Approach = " + DoubleToString(Value2) +
                       ", Basis = " + (Basis == BasisTypes.Feed ? "Feed" : "Product");
                if (Value < -273.15) Value = -273.15;
                return "HeatExchange: Target = " + DoubleToString(Value) + ", Approach = " + DoubleToString(Value2) +
                       ", Basis = " + (Basis == BasisTypes.Feed ? "Feed" : "Product");
            }

            return "";
        }

        /// <summary>
        /// Writes a ";HX:" comment line, then the reaction line with a leading ';' when disabled,
        /// then ";Enabled=False" when disabled; HXRegex requires that last line whenever the ';' is
        /// present.
        /// </summary>
        internal string ToSaveString()
        {
            var s = new StringBuilder();
            s.AppendLine(";HX: " + Comment);
            s.AppendLine((Enabled ? "" : ";") + ToString());
            if (!Enabled)
                s.AppendLine(";Enabled=False");
            return s.ToString();
        }

        /// <summary>
        /// The optional first line is a comment with an optional "RC&lt;number&gt;:", "RC-:" or
        /// "HX:" tag. FinalT, Power and Electrolysis take a number, FeedT or nothing. Target and
        /// Ambient take a number, EnvironmentT or nothing, then a required Approach value and an
        /// optional Basis. The final conditional applies only when the Disabled ';' matched.
        /// </summary>
        internal static readonly Regex HXRegex = new Regex(@"^\s*(;((RC(\d+|-)|HX): ?)?(?<Comment>[^\r\n]*)\r*\n)?\s*(?<Disabled>;)?HeatExchange:\s*(
                        (?<Type>FinalT|Power|Electrolysis)\s*(=|\s)\s*(?<Value>[-+]?\d*\.?\d+([eE][-+]?\d+)?|FeedT|) |
                        (?<Type>Target|Ambient)\s*(=|\s)\s*(?<Value>[-+]?\d*\.?\d+([eE][-+]?\d+)?|EnvironmentT|)\s*,?\s*(Approach|ApproachAmbient)\s*(=|\s)\s*(?<Value2>[-+]?\d*\.?\d+([eE][-+]?\d+)?|)
                        ((\s*,?\s*(?<Basis>Basis)\s*(=|\s)\s*(?<BasisValue>Feed|Product|))?)
                        )(?(Disabled)\s*;Enabled=false)",
                                                            RegexOptions.Compiled | RegexOptions.ExplicitCapture | RegexOptions.Multiline | RegexOptions.IgnoreCase | RegexOptions.IgnorePatternWhitespace); //NOTE: matches the inverse of ToSaveString()
    }
}
