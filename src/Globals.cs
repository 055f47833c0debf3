using System.Globalization;
using System.Text.RegularExpressions;

namespace Reaction_Editor
{
    /// <summary>
    /// Patterns and helpers shared by the extent parsers.
    /// </summary>
    public static class Globals
    {
        const string NumberPattern = @"[-+]?\d*\.?\d+([eE][-+]?\d+)?";

        /// <summary>
        /// An "Extent : ..." line; the Extent group is the text after the colon, e.g.
        /// "Fraction CuO(s) = 0.5".
        /// </summary>
        public static readonly Regex ExtentRegex = new Regex(@"^\s*Extent\s*:\s*(?<Extent>[^\r\n]*?)\s*$",
            RegexOptions.IgnoreCase | RegexOptions.ExplicitCapture | RegexOptions.Compiled | RegexOptions.Multiline);

        /// <summary>
        /// A fraction with a rate, as DynamicRateExtent writes it: "Fraction A Rate = 0.5",
        /// optionally followed by "Stabilised".
        /// </summary>
        public static readonly Regex DynamicRateExtentRegex = new Regex(@"^\s*Fraction\b[^\r\n]*\bRate\s*=",
            RegexOptions.IgnoreCase | RegexOptions.ExplicitCapture | RegexOptions.Compiled);

        /// <summary>
        /// A fraction with a time period, as DynamicFractionExtent writes it:
        /// "Fraction A = 0.5 TimePeriod = 2". The fraction itself may be left out.
        /// </summary>
        public static readonly Regex DynamicFractionExtentRegex = new Regex(@"^\s*Fraction\s+(?<Specie>[^\s=,]+)\s*(=\s*(?<Fraction>" + NumberPattern + @"%?))?\s*,?\s*TimePeriod\s*=\s*(?<TimePeriod>" + NumberPattern + @"%?)",
            RegexOptions.IgnoreCase | RegexOptions.ExplicitCapture | RegexOptions.Compiled);

        /// <summary>
        /// "0.5" and "50%" both give 0.5.
        /// </summary>
        public static double ParseFloatOrPercent(string s)
        {
            s = s.Trim();
            if (s.EndsWith("%"))
                return double.Parse(s.TrimEnd('%'), CultureInfo.InvariantCulture) / 100;
            return double.Parse(s, CultureInfo.InvariantCulture);
        }
    }
}
