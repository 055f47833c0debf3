/*
 * Models an extent that gives the fraction of a reactant that reacts. Its value is capped at 1,
 * and the reactants are the only species offered. Parse reads the fraction, scales a trailing '%'
 * by 0.01, and in dynamic mode may return a DynamicRateExtent or DynamicFractionExtent in place of
 * a plain instance.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;

namespace Reaction_Editor
{
    [ExtentHolder(ExtentTypes.FractionReacted)]
    internal class FractionReactedExtent : ReactionExtent
    {
        public override ExtentTypes Type => ExtentTypes.FractionReacted;

        internal FractionReactedExtent(ReactionExtent original) : base(original) { }
        private FractionReactedExtent() { }

        public override IEnumerable<Species> SpeciesAvailable
        {
            get
            {
                if (Owner == null)
                    return Enumerable.Empty<Species>();
                // Only reactants can be the fraction's species; with no owner the list is empty.
                return Owner.ReactantSpecies;
            }
        }

        [Browsable(false)]
        internal override string StartString => @"Fraction";

        [DisplayName(@"Value"), Description("The target value for the reaction on a per-Specie basis.")]
        internal override double Value
        {
            get { return base.Value; }
            // Values above 1 become 1, and values below 1, negatives included, pass through. For
            // example, "150%" parses to 1.5 and is stored as 1.
            set { base.Value = value > 1 ? 1 : value; }
        }

        public override string ToString()
        {
            return "Fraction " + Species + " = " + DoubleToString(Value);
        }

        /// <summary>
        /// An optional "Extent:" lead and the Target/Strict word may come first. The number after
        /// the last '=' is the one stored as Value, and Value2, a number before it, is matched but
        /// not read. An optional Rate or TimePeriod word, a '%' and a Stabilised word may follow.
        /// </summary>
        static readonly Regex FractionRegex = new Regex(@"(Extent\s*:\s*)?Fraction\s*(?<Aim>Target|Strict)?\s*(?<Specie>[^\s=]+)?\s*(=|\s)\s*(?<Value2>[-+]?\d*\.?\d+([eE][-+]?\d+)?)?\s*,?\s*(?<Rate>Rate|TimePeriod)?\s*=\s*(?<Value>[-+]?\d*\.?\d+([eE][-+]?\d+)?)(?<Percent>%)?\s*(?<Stabilised>Stabilised)?", RegexOptions.Compiled | RegexOptions.IgnoreCase | RegexOptions.ExplicitCapture);
        internal static ReactionExtent Parse(string s, out bool speciesError)
        {
            var m = FractionRegex.Match(s);

            if (!m.Success)
            {
                Program.Log.Message(string.Format("Unable to prase Fraction Reacted Extent '{0}'", s), MessageType.Error);
                speciesError = true;

                return new FractionReactedExtent();
            }

            FractionReactedExtent ext;
            // The regex is case-insensitive, but these comparisons are exact. Only "Rate" or
            // "TimePeriod" in that exact case, and only when Program.Dynamic is set, select the
            // dynamic kinds.
            if (m.Groups["Rate"].Success && m.Groups["Rate"].Value == "Rate" && Program.Dynamic)
                ext = new DynamicRateExtent(null);
            else if (m.Groups["Rate"].Success && m.Groups["Rate"].Value == "TimePeriod" && Program.Dynamic)
                ext = new DynamicFractionExtent(null);
            else ext = new FractionReactedExtent();
            var specG = m.Groups["Specie"];
            if (specG.Success)
            {
                ext.Species = Species.FromString(specG.Value, false);
                speciesError = ext.Species == null;
            }
            else
                speciesError = false;
            // For example, "Fraction A = 50%" gives 50 × 0.01 = 0.5.
            var val = double.Parse(m.Groups["Value"].Value, CultureInfo.InvariantCulture);
            if (m.Groups["Percent"].Success)
                val *= 0.01;
            ext.Value = val;

            // Only a DynamicRateExtent is stabilised; with TimePeriod or a lower-case rate the
            // Stabilised word is ignored.
            if (ext is DynamicRateExtent && m.Groups["Stabilised"].Success)
                ((DynamicRateExtent)ext).Stabilised = true;

            return ext;
        }
    }
}
