/*
 * Represents and reads a final-fraction extent: one species' fraction at the end, measured either
 * within its own phase or over the total, on a mass or molar basis. Parse matches a line with a
 * regular expression, sets each property through its setter, and reports a missing species through
 * an out flag. ToString writes the same layout back. Any value above 1 is capped by the Value
 * setter, so parsed percentages over 100 are capped as well. The copy constructor lets the editor
 * switch an extent to this kind and still keep what the base copies.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;

namespace Reaction_Editor
{
    /// <summary>
    /// The final fraction of a species, in its own phase or in the total:
    /// "msFinalFraction Phase A = 0.3" or "msFinalFraction Total A = 0.3".
    /// </summary>
    internal class FinalFracExtent : ReactionExtent
    {
        /// <summary>
        /// Defaults for a fresh extent: mass basis, and the fraction taken over the total rather
        /// than per phase.
        /// </summary>
        private Basis _basis = Basis.Mass;
        private bool _byPhase;

        public override ExtentTypes Type => ExtentTypes.FinalFrac;

        /// <summary>
        /// Basis and the phase flag are carried over only when the original is already a final
        /// fraction. From any other kind they stay Mass and Total. The fields are set directly, so
        /// the conversion raises no FireChanged.
        /// </summary>
        internal FinalFracExtent(ReactionExtent original) : base(original)
        {
            if (original is FinalFracExtent)
            {
                var o = original as FinalFracExtent;
                _basis = o.Basis;
                _byPhase = o.ByPhase;
            }
        }
        /// <summary>
        /// Used only by Parse, which fills in every property itself.
        /// </summary>
        private FinalFracExtent() { }

        [Browsable(false)]
        public override IEnumerable<Species> SpeciesAvailable => Owner?.ReactionSpecies ?? Enumerable.Empty<Species>();

        internal override double Value
        {
            get { return base.Value; }
            // A fraction above 1 is capped at 1.
            set { base.Value = value > 1 ? 1 : value; }
        }

        public Basis Basis
        {
            get { return _basis; }
            set
            {
                // Assigning the current value returns early, so FireChanged runs only on a real
                // change.
                if (_basis == value) return;
                _basis = value;
                FireChanged();
            }
        }

        /// <summary>
        /// True for the fraction within the species' own phase, false for the total.
        /// </summary>
        public bool ByPhase
        {
            get { return _byPhase; }
            set
            {
                // As with Basis, an unchanged value raises no FireChanged.
                if (_byPhase == value) return;
                _byPhase = value;
                FireChanged();
            }
        }

        /// <summary>
        /// The trailing space separates the prefix from the Phase or Total word that ToString
        /// appends.
        /// </summary>
        [Browsable(false)]
        internal override string StartString => Basis == Basis.Molar ? "mlFinalFraction " : "msFinalFraction ";

        public override string ToString()
        {
            // For example, mass basis, ByPhase true, species CuO(s) and value 0.3 give
            // "msFinalFraction Phase CuO(s) = 0.3", which is the form Parse reads.
            return StartString + (ByPhase ? "Phase " : "Total ") + Species + " = " + DoubleToString(Value);
        }

        /// <summary>
        /// The match is case-insensitive and is not anchored, so it can start anywhere in the line.
        /// The Phase/Total word is optional. The species runs up to whitespace or '='. The value
        /// may carry a sign, a decimal point and an exponent. With ExplicitCapture, only the named
        /// groups capture, so the exponent group is not kept.
        /// </summary>
        static readonly Regex FinalFracRegex = new Regex(@"(?<Basis>ms|ml)FinalFraction\s+((?<Phase>Phase|Total)\s+)?(?<Specie>[^\s=]+)\s*=\s*(?<Value>[-+]?\d*\.?\d+([eE][-+]?\d+)?)(?<Percent>%)?",
            RegexOptions.Compiled | RegexOptions.IgnoreCase | RegexOptions.ExplicitCapture);

        internal static FinalFracExtent Parse(string s, out bool speciesError)
        {
            var m = FinalFracRegex.Match(s);
            var extent = new FinalFracExtent();
            if (!m.Success)
            {
                // On a failed match, an extent with default values is still returned, and the flag
                // is set to true so the caller can treat the line as bad.
                Program.Log.Message(string.Format("Unable to parse Final Fraction Extent '{0}'", s), MessageType.Error);
                speciesError = true;
                return extent;
            }
            // Any basis text other than "ml" gives Mass. The regex allows only ms or ml in any
            // case.
            extent.Basis = m.Groups["Basis"].Value.Equals("ml", StringComparison.OrdinalIgnoreCase) ? Basis.Molar : Basis.Mass;
            // When the optional word is absent, the group's value is empty, so a line without
            // Phase or Total reads as Total.
            extent.ByPhase = m.Groups["Phase"].Value.Equals("Phase", StringComparison.OrdinalIgnoreCase);
            extent.Species = Species.FromString(m.Groups["Specie"].Value, false);
            // The flag reflects only the species lookup. The value is still parsed and set when
            // the species is unknown.
            speciesError = extent.Species == null;
            // The invariant culture keeps '.' as the decimal separator, so "0.3" reads the same
            // under a comma culture.
            var val = double.Parse(m.Groups["Value"].Value, CultureInfo.InvariantCulture);
            // A trailing percent sign scales the number, so "30%" becomes 0.3.
            if (m.Groups["Percent"].Success)
                val *= 0.01;
            // Assigning through the setter applies the cap, so "150%" gives 1.5 and is stored as
            // 1.
            extent.Value = val;
            return extent;
        }
    }
}
