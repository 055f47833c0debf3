/*
 * Represents and reads a ratio extent between two species of the reaction, on a mass or molar
 * basis. Parse matches "msRatio A : B = 2"-style lines, looks up both species and sets the
 * properties through their setters. ToString writes the same layout back. The second species is
 * offered from the reaction's species minus the first one. IsValid also requires the second
 * species, so a ratio converted from another kind stays invalid until one is picked.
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
    /// The ratio of two species of the reaction, on a mass or molar basis:
    /// "msRatio A : B = 2".
    /// </summary>
    internal class RatioExtent : ReactionExtent
    {
        private Species _species2;
        /// <summary>
        /// A new ratio starts on the mass basis, and Species2 starts unset.
        /// </summary>
        private Basis _basis = Basis.Mass;

        public override ExtentTypes Type => ExtentTypes.Ratio;

        /// <summary>
        /// Species2 and Basis are copied only from another ratio. Converting from any other kind
        /// leaves Species2 null, which makes IsValid false until it is chosen. Fields are assigned
        /// directly, so no FireChanged fires.
        /// </summary>
        internal RatioExtent(ReactionExtent original) : base(original)
        {
            if (original is RatioExtent)
            {
                var o = original as RatioExtent;
                _species2 = o.Species2;
                _basis = o.Basis;
            }
        }
        /// <summary>
        /// Used only by Parse, which fills every property itself.
        /// </summary>
        private RatioExtent() { }

        [Browsable(false)]
        public override IEnumerable<Species> SpeciesAvailable => Owner?.ReactionSpecies ?? Enumerable.Empty<Species>();

        /// <summary>
        /// Every species of the reaction but the first one of the ratio.
        /// </summary>
        [Browsable(false)]
        public IEnumerable<Species> SecondSpeciesAvailable => SpeciesAvailable.Where(s => s != Species);

        public Species Species2
        {
            get { return _species2; }
            set
            {
                // An unchanged species returns early, so FireChanged only runs on a real change.
                if (_species2 == value) return;
                _species2 = value;
                FireChanged();
            }
        }

        public Basis Basis
        {
            get { return _basis; }
            set
            {
                // As with Species2, an unchanged basis raises no FireChanged.
                if (_basis == value) return;
                _basis = value;
                FireChanged();
            }
        }

        [Browsable(false)]
        internal override string StartString => Basis == Basis.Molar ? "mlRatio " : "msRatio ";

        public override string ToString()
        {
            // A null Species2 prints as nothing, giving "msRatio CuO(s) :  = 0.25" with two
            // spaces, as the extent tests expect after a conversion.
            return StartString + Species + " : " + Species2 + " = " + DoubleToString(Value);
        }

        internal override bool IsValid()
        {
            // A ratio needs both sides, on top of whatever the base requires.
            return base.IsValid() && Species2 != null;
        }

        /// <summary>
        /// Case-insensitive and unanchored. Each species name stops at whitespace, ':' or '='. The
        /// value allows a sign, a decimal point and an exponent, but unlike the final-fraction form
        /// it has no percent sign.
        /// </summary>
        static readonly Regex RatioRegex = new Regex(@"(?<Basis>ms|ml)Ratio\s+(?<Specie>[^\s:=]+)\s*:\s*(?<Specie2>[^\s:=]+)\s*=\s*(?<Value>[-+]?\d*\.?\d+([eE][-+]?\d+)?)",
            RegexOptions.Compiled | RegexOptions.IgnoreCase | RegexOptions.ExplicitCapture);

        /// <summary>
        /// An unknown species of either side is logged and flagged as a species error.
        /// </summary>
        internal static RatioExtent Parse(string s, out bool speciesError)
        {
            var m = RatioRegex.Match(s);
            var extent = new RatioExtent();
            if (!m.Success)
            {
                Program.Log.Message(string.Format("Unable to parse Ratio Extent '{0}'", s), MessageType.Error);
                // A failed match returns a default ratio, and the flag is set to true.
                speciesError = true;
                return extent;
            }
            // Only "ml" in any case gives Molar. Anything else matched is "ms", which gives Mass.
            extent.Basis = m.Groups["Basis"].Value.Equals("ml", StringComparison.OrdinalIgnoreCase) ? Basis.Molar : Basis.Mass;
            extent.Species = Species.FromString(m.Groups["Specie"].Value, false);
            extent.Species2 = Species.FromString(m.Groups["Specie2"].Value, false);
            // The flag is raised when either lookup returned null. The value is still read, so the
            // caller gets a full extent either way.
            speciesError = extent.Species == null || extent.Species2 == null;
            // Parsed with the invariant culture, so '.' stays the decimal separator under any
            // thread culture.
            extent.Value = double.Parse(m.Groups["Value"].Value, CultureInfo.InvariantCulture);
            return extent;
        }
    }
}
