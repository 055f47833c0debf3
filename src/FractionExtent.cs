/*
 * Parses and writes the "Fraction" extent of a reaction, a fraction of one species, with values
 * capped at 1. Parse uses FractionRegex to choose the plain class or, when Program.Dynamic is set
 * and a Rate or TimePeriod keyword is present, one of two dynamic subclasses. It then fills in the
 * species and value, and Stabilised for the rate case. ToString writes the species and value back
 * after "Fraction".
 */
namespace Reaction_Editor
{
    using System;
    using System.Globalization;
    using System.Text;
    using System.Text.RegularExpressions;

    internal class FractionExtent : ReactionExtent
    {
        /// <summary>
        /// Accepts an optional "Extent:" prefix, an optional Target or Strict aim, the species, an
        /// optional second number and an optional Rate or TimePeriod keyword, then a required "=
        /// number" with an optional '%' and "Stabilised". Only Specie, Value, Percent, Rate and
        /// Stabilised are read here.
        /// </summary>
        private static readonly Regex FractionRegex = new Regex(@"(Extent\s*:\s*)?Fraction\s*(?<Aim>Target|Strict)?\s*(?<Specie>[^\s=]+)?\s*=?\s*(?<Value2>[-+]?\d*\.?\d+([eE][-+]?\d+)?)?\s*,?\s*(?<Rate>Rate|TimePeriod)?\s*=\s*(?<Value>[-+]?\d*\.?\d+([eE][-+]?\d+)?)(?<Percent>%)?\s*(?<Stabilised>Stabilised)?", RegexOptions.IgnoreCase | RegexOptions.ExplicitCapture | RegexOptions.Compiled);

        internal FractionExtent(ReactionExtent original)
            : base(original)
        {
        }

        private FractionExtent()
        {
        }

        internal override string StartString
        {
            get
            {
                return "Fraction";
            }
        }

        internal override double Value
        {
            get
            {
                return base.Value;
            }

            set
            {
                // Values above 1 are clamped, while negatives pass through; 1.5 becomes 1.
                base.Value = value > 1 ? 1 : value;
            }
        }

        public override string ToString()
        {
            var retString = new StringBuilder("Fraction ");
            retString.AppendFormat("{0} = {1}", Specie, DoubleToString(Value));
            return retString.ToString();
        }

        internal static ReactionExtent Parse(string s)
        {
            var m = FractionRegex.Match(s);
            if (!m.Success)
                throw new Exception("Unable to Parse Fraction Extent");
            FractionExtent re;
            // The keyword comparisons are case-sensitive, so a lower-case "rate" yields a plain
            // FractionExtent.
            if (m.Groups["Rate"].Success && m.Groups["Rate"].Value == "Rate" && Program.Dynamic)
                re = new DynamicRateExtent(null);
            else if (m.Groups["Rate"].Success && m.Groups["Rate"].Value == "TimePeriod" && Program.Dynamic) //Other aims would theoretically make sense with Rate, much like in a ChangeOfState equation
                re = new DynamicFractionExtent(null);
            else
                re = new FractionExtent();

            if (m.Groups["Specie"].Success)
                re.Specie = Compound.FromString(m.Groups["Specie"].Value);

            var value = double.Parse(m.Groups["Value"].Value, CultureInfo.InvariantCulture);

            // "Fraction H2O = 50%" gives 0.5, whereas "= 50" without '%' is clamped to 1 by the
            // setter.
            if (m.Groups["Percent"].Success)
                value *= 0.01;
            re.Value = value;

            // Stabilised is applied only to rate extents.
            if (re is DynamicRateExtent && m.Groups["Stabilised"].Success)
                ((DynamicRateExtent)re).Stabilised = true;
            return re;
        }
    }
}
