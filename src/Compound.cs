/*
 * Keeps a static registry of compounds keyed by symbol and turns symbol text, either one symbol or
 * a list split by commas and line breaks, back into registered instances. AddCompound inserts into
 * the registry and raises a flag when any symbol holds a '+'; ClearCompoundList empties the
 * registry and lowers that flag. FromCommaList splits text with CompoundSeperator and looks up
 * each trimmed piece. Each instance carries a symbol, name, weight, heat of formation, phase and
 * element counts.
 */
namespace Reaction_Editor
{
    using System;
    using System.Collections.Generic;
    using System.Text.RegularExpressions;

    public class Compound
    {
        public string Annotation;
        private Dictionary<Element, Number> _elements = new Dictionary<Element, Number>();
        private bool _heatOK = true;
        public static Dictionary<string, Compound> CompoundList = new Dictionary<string, Compound>();
        private static bool _plussesInCompounds = true;
        /// <summary>
        /// Each segment between commas or line breaks lands in the Comp group, and a comma may
        /// absorb one following line break so that "A,\r\nB" yields two pieces, not three. For
        /// example, "H2O, CO2\nN2" yields "H2O", " CO2" and "N2".
        /// </summary>
        public static Regex CompoundSeperator = new Regex(@"^((?<Comp>[^,\r\n]*)(?<Delim>,(\r*\n)?|\r*\n|$))*?$", RegexOptions.ExplicitCapture | RegexOptions.Compiled);
        /// <summary>
        /// When true, a failed add returns false; when false, the exception is rethrown.
        /// </summary>
        public static bool SilentAddFail = true;

        /// <summary>
        /// Dictionary.Add throws on a duplicate or null symbol, so a failed add leaves both the
        /// registry and the plus flag unchanged.
        /// </summary>
        public static bool AddCompound(Compound comp)
        {
            try
            {
                CompoundList.Add(comp.Symbol, comp);
                // Once set, the flag stays true until ClearCompoundList.
                PlussesInCombounds = PlussesInCombounds || comp.Symbol.Contains("+");
                return true;
            }
            catch (Exception)
            {
                if (SilentAddFail) return false;
                throw;
            }
        }

        internal static void ClearCompoundList()
        {
            CompoundList.Clear();
            _plussesInCompounds = false;
        }

        public static List<Compound> FromCommaList(string list)
        {
            bool ok;
            return FromCommaList(list, out ok);
        }

        /// <summary>
        /// Unknown non-blank pieces are dropped and clear ok, blank pieces are ignored, and repeats
        /// are kept. With only H2O registered, "H2O, Foo" returns [H2O] and sets ok to false.
        /// </summary>
        public static List<Compound> FromCommaList(string list, out bool ok)
        {
            ok = true;
            var m = CompoundSeperator.Match(list);
            var result = new List<Compound>();

            foreach (Capture compstring in m.Groups["Comp"].Captures)
                if (Contains(compstring.Value.Trim())) result.Add(FromString(compstring.Value.Trim()));
                else if (!string.IsNullOrEmpty(compstring.Value.Trim())) ok = false;
            return result;
        }

        /// <summary>
        /// The lookup is an exact, case-sensitive key match; an unknown symbol throws.
        /// </summary>
        public static Compound FromString(string compString)
        {
            if (CompoundList.ContainsKey(compString)) return CompoundList[compString];
            throw new ReactionEditorException("Compound " + compString + " not found in database");
        }

        public static bool Contains(string compString)
        {
            return CompoundList.ContainsKey(compString);
        }

        /// <summary>
        /// True if any compound database contains a '+' in its symbol
        /// </summary>
        public static bool PlussesInCombounds
        {
            get
            {
                return _plussesInCompounds;
            }

            private set
            {
                _plussesInCompounds = value;
            }
        }

        public override string ToString()
        {
            return Symbol;
        }

        public string Symbol { get; set; }
        public string Name { get; set; }
        public double MolWeight { get; set; }
        public double HeatOfFormation { get; set; }
        public Phases Phase { get; set; }
        public Dictionary<Element, Number> Elements
        {
            get { return _elements; }
            set { _elements = value; }
        }
        public int Index { get; set; }
        public bool HeatOK
        {
            get
            {
                return _heatOK;
            }
            set
            {
                _heatOK = value;
            }
        }
    }
}
