/*
 * Keeps static registries of unit conversion families, calculations, calculation views and
 * chemical species, which loaders add to and the rest of the editor looks things up in. A
 * ConversionFamily pairs SI storage units with display units and two converter functions, and
 * GetFamily returns a registered family or registers a new identity family. UserCalculation,
 * SpCalculation and CalcView share one add pattern: a duplicate key returns false, or throws once
 * SilentAddFail is cleared. Species resolves symbols and comma or newline separated lists against
 * SpeciesList and tracks whether any registered symbol contains a plus sign.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using Reaction_Editor.Properties;

namespace Reaction_Editor
{
    public class ConversionFamily
    {
        /// <summary>
        /// Built-in families whose display units differ from SI. For T, 300 K displays as 26.85 C
        /// and storing 26.85 gives back 300; for Qm, 0.5 kg/s displays as 1800 kg/h. ConcMl uses
        /// identity functions because kmol/m^3 and mol/l are the same quantity.
        /// </summary>
        private static List<ConversionFamily> CustomFamilies = new List<ConversionFamily>()
        {
            new ConversionFamily() 
            { 
                Symbol = "T", 
                SIUnits = "K", 
                DisplayUnits = "C", 
                GetValueForDisplay = delegate(double a) { return a - 273.15; }, 
                GetValueForStorage = delegate(double a) { return a + 273.15; } 
            },
            new ConversionFamily() 
            { 
                Symbol = "Qm", 
                SIUnits = "kg/s", 
                DisplayUnits = "kg/h", 
                GetValueForDisplay = delegate(double a) { return a * 3600.0; }, 
                GetValueForStorage = delegate(double a) { return a / 3600.0; } 
            },
            new ConversionFamily() 
            { 
                Symbol = "QKgMl", 
                SIUnits = "kmol/s", 
                DisplayUnits = "kmol/h", 
                GetValueForDisplay = delegate(double a) { return a * 3600.0; }, 
                GetValueForStorage = delegate(double a) { return a / 3600.0; } 
            },
            new ConversionFamily() 
            { 
                Symbol = "Qv", 
                SIUnits = "m^3/s", 
                DisplayUnits = "m^3/h", 
                GetValueForDisplay = delegate(double a) { return a * 3600.0; }, 
                GetValueForStorage = delegate(double a) { return a / 3600.0; } 
            },
            new ConversionFamily() 
            { 
                Symbol = "NQv", 
                SIUnits = "Nm^3/s", 
                DisplayUnits = "Nm^3/h", 
                GetValueForDisplay = delegate(double a) { return a * 3600.0; }, 
                GetValueForStorage = delegate(double a) { return a / 3600.0; } 
            },
            new ConversionFamily() 
            { 
                Symbol = "ConcMl", 
                SIUnits = "kmol/m^3", 
                DisplayUnits = "mol/l", 
                GetValueForDisplay = delegate(double a) { return a; }, 
                GetValueForStorage = delegate(double a) { return a; } 
            },
         };

        /// <summary>
        /// Keyed by Symbol with the default case-sensitive comparer, unlike the other registries
        /// here; GetFamily adds to it, so it grows as unknown symbols are requested.
        /// </summary>
        public static Dictionary<string, ConversionFamily> LoadedFamiles;

        /// <summary>
        /// Runs before the first static access, so LoadedFamiles is filled before GetFamily can
        /// read it.
        /// </summary>
        static ConversionFamily()
        {
            LoadCustomFamilies();
        }

        private static void LoadCustomFamilies()
        {
            // ToDictionary builds a fresh dictionary each time, so families registered through
            // GetFamily are dropped; it would throw if two built-ins shared a Symbol.
            LoadedFamiles = CustomFamilies.ToDictionary(cf => cf.Symbol);
        }

        /// <summary>
        /// Resets the registry to just the built-in families.
        /// </summary>
        public static void ClearCnvList()
        {
            LoadCustomFamilies();
        }

        public string Symbol { get; private set; }
        public string SIUnits { get; private set; }
        public string DisplayUnits { get; private set; }

        /// <summary>
        /// Converts a stored SI value to display units; GetValueForStorage must be its inverse so
        /// that values round-trip.
        /// </summary>
        public Func<double, double> GetValueForDisplay { get; private set; }
        public Func<double, double> GetValueForStorage { get; private set; }

        /// <summary>
        /// The symbol match is case-sensitive but the SI unit match ignores case. GetFamily("T",
        /// "k") returns the built-in temperature family, while GetFamily("T", "C") throws. An
        /// unknown symbol registers a family whose display units equal its SI units and whose
        /// conversions change nothing.
        /// </summary>
        internal static ConversionFamily GetFamily(string symbol, string siUnits)
        {
            ConversionFamily f;
            if (LoadedFamiles.TryGetValue(symbol, out f))
            {
                if (!f.SIUnits.Equals(siUnits, StringComparison.OrdinalIgnoreCase))
                {
                    throw new InvalidOperationException("Mistmatched SI Units '" + siUnits + "' specified for existing conversion family '" + f.Symbol + "' (current units: " + f.SIUnits + ").");
                }
                return f;
            }
            else
            {
                f = new ConversionFamily()
                {
                    SIUnits = siUnits,
                    DisplayUnits = siUnits,
                    Symbol = symbol,
                    GetValueForDisplay = delegate(double a) { return a; },
                    GetValueForStorage = delegate(double a) { return a; }
                };
                LoadedFamiles.Add(symbol, f);
                return f;
            }
        }

        public override string ToString()
        {
            return this.Symbol;
        }
    }
    
    public class UserCalculation
    {
        /// <summary>
        /// When true, Add reports a duplicate by returning false; when false it throws instead.
        /// </summary>
        public static bool SilentAddFail = true;
        /// <summary>
        /// Names compare case-insensitively, so "Mass" and "mass" count as the same calculation.
        /// </summary>
        public static Dictionary<string, UserCalculation> LoadedCalcs = new Dictionary<string, UserCalculation>(StringComparer.OrdinalIgnoreCase);

        public static bool Add(UserCalculation calc)
        {
            if (!LoadedCalcs.ContainsKey(calc.Name))
            {
                LoadedCalcs.Add(calc.Name, calc);
                return true;
            }
            else
            {
                if (SilentAddFail) { return false; }
                throw new InvalidOperationException("Calculation '"+calc.Name+"' cannot be added to calculation list because a calculation with the same name already exists in the list.");
            }
        }

        public string Name { get; set; }
        public ConversionFamily Cnv { get; set; }

        public override string ToString()
        {
            return this.Name;
        }
    }

    /// <summary>
    /// All combines Composition, PartMass and Heat but not PartQm, giving 0xB.
    /// </summary>
    [Flags]
    public enum CalcBasis { Composition = 0x1, PartMass = 0x2, PartQm = 0x4, Heat = 0x8, All = Composition | PartMass | Heat };
    
    public class SpCalculation
    {
        public static bool SilentAddFail = true;
        public static Dictionary<string, SpCalculation> LoadedCalcs = new Dictionary<string, SpCalculation>(StringComparer.OrdinalIgnoreCase);

        public static bool Add(SpCalculation calc)
        {
            if (!LoadedCalcs.ContainsKey(calc.Name))
            {
                LoadedCalcs.Add(calc.Name, calc);
                return true;
            }
            else
            {
                if (SilentAddFail) { return false; }
                throw new InvalidOperationException("Calculation '" + calc.Name + "' cannot be added to calculation list because a calculation with the same name already exists in the list.");
            }
        }

        public string Name { get; set; }
        public ViewType AllowedViewTypes { get; set; }
        public CalcBasis AllowedBases { get; set; }
        /// <summary>
        /// Enum.GetValues includes All, which HasFlag accepts only when all three of its bits are
        /// set. Composition|Heat yields Composition and Heat; AllowedBases = All yields
        /// Composition, PartMass, Heat and All.
        /// </summary>
        public IEnumerable<CalcBasis> AllowedBasesList { get { return Enum.GetValues(typeof(CalcBasis)).Cast<CalcBasis>().Where(b => AllowedBases.HasFlag(b)); } }
        /// <summary>
        /// Keeps views whose ViewBasis bits all lie within AllowedViewTypes. It is evaluated on
        /// each enumeration, so it reflects views added later.
        /// </summary>
        public IEnumerable<CalcView> AllowedViews { get { return CalcView.LoadedViews.Values.Where(v => AllowedViewTypes.HasFlag(v.ViewBasis)); } }

        public override string ToString()
        {
            return this.Name;
        }
    }

    public enum ViewType { Value = 0x1, Source = 0x2, Storage = 0x4, All = Storage | Value | Source };

    public class CalcView
    {
        public string Name { get; set; }
        public string Symbol { get; set; }
        /// <summary>
        /// Keyed by Symbol rather than Name, case-insensitively.
        /// </summary>
        public static Dictionary<string, CalcView> LoadedViews = new Dictionary<string, CalcView>(StringComparer.OrdinalIgnoreCase);
        public static bool SilentAddFail = true;

        /// <summary>
        /// Duplicates are detected by Symbol; the exception text shows the view's Name.
        /// </summary>
        public static bool Add(CalcView view)
        {
            if (!LoadedViews.ContainsKey(view.Symbol))
            {
                LoadedViews.Add(view.Symbol, view);
                return true;
            }
            else
            {
                if (SilentAddFail) { return false; }
                throw new InvalidOperationException("Calculation View '" + view.Name + "' cannot be added to view list because a view with the same name already exists in the list.");
            }
        }

        public ViewType ViewBasis { get; set; }
        public ConversionFamily Cnv { get; set; }

        public override string ToString()
        {
            return this.Name;
        }
    }

    public class Species
    {

        /// <summary>
        /// We reference species using a dictionary, so only one instance of each species exists at a time
        /// </summary>
        public static Dictionary<string, Species> SpeciesList = new Dictionary<string, Species>();
        public static List<string> SpeciesGroups = new List<string>();

        public static bool SilentAddFail = true;

        public string Annotation;

        /// <summary>
        /// SpeciesList uses the default comparer, so symbols are case-sensitive. Dictionary.Add
        /// throws on a duplicate or null symbol; any exception is caught and either turned into
        /// false or rethrown, depending on SilentAddFail.
        /// </summary>
        public static bool AddSpecies(Species comp)
        {
            try
            {
                SpeciesList.Add(comp.Symbol, comp);
                // Runs only after a successful add. Once set, the flag stays true until
                // ClearSpeciesList resets it.
                _plussesInSpecies = _plussesInSpecies || comp.Symbol.Contains("+");
                return true;
            }
            catch (Exception)
            {
                if (SilentAddFail) { return false; }
                else { throw; }
            }
        }
        /// <summary>
        /// Resets the plus flag together with the list so that it describes only species added
        /// afterwards.
        /// </summary>
        internal static void ClearSpeciesList()
        {
            SpeciesList.Clear();
            _plussesInSpecies = false;
        }

        public static List<Species> FromCommaList(string list)
        {
            bool ok;
            return FromCommaList(list, out ok);
        }
        /// <summary>
        /// Each captured item is trimmed. Known symbols are added in input order, duplicates
        /// included; blank items are skipped; an unknown non-blank item is left out and sets ok to
        /// false. With Foo unknown, "H2O(l), Foo,\r\n" gives [H2O(l)] and ok false. If the regex
        /// does not match, there are no captures, so the result is empty and ok stays true.
        /// </summary>
        public static List<Species> FromCommaList(string list, out bool ok)
        {
            ok = true;
            var m = Species.SpeciesSeperator.Match(list);
            var result = new List<Species>();
            foreach (Capture c in m.Groups["Comp"].Captures) 
            { 
                if (Contains(c.Value.Trim())) 
                { 
                    result.Add(Species.FromString(c.Value.Trim(), true));
                } 
                else if (!string.IsNullOrEmpty(c.Value.Trim()))
                {
                    ok = false;
                }
            }
            return result;
        }

        /// <summary>
        /// Needs an exact, case-sensitive symbol. On a miss it either throws
        /// ReactionEditorException or logs an error and returns null, so callers passing false must
        /// check for null.
        /// </summary>
        public static Species FromString(string speciesString, bool bThrow)
        {
            if (SpeciesList.ContainsKey(speciesString))
            {
                return SpeciesList[speciesString];
            }
            else
            {
                string message = string.Format("Species {0} not found in database.", speciesString);
                if (bThrow) { throw new ReactionEditorException(message); }
                else { Program.Log.Message(message, MessageType.Error); return null; }
            }
        }

        /// <summary>
        /// Each Comp is a run of characters other than comma or newline, ending in a comma
        /// (optionally followed by a newline), a newline, or the end of the input. The lazy
        /// repetition anchored at both ends captures every item of the whole string.
        /// </summary>
        public static Regex SpeciesSeperator = new Regex("^((?<Comp>[^,\\r\\n]*)(?<Delim>,(\\r*\\n)?|\\r*\\n|$))*?$", RegexOptions.ExplicitCapture | RegexOptions.Compiled);

        public static bool Contains(string compString)
        {
            return SpeciesList.ContainsKey(compString);
        }

        /// <summary>
        /// Starts true, so PlussesInSpecies reports true until ClearSpeciesList has run once.
        /// </summary>
        private static bool _plussesInSpecies = true;
        public static bool PlussesInSpecies
        {
            get { return _plussesInSpecies; }
            private set { _plussesInSpecies = value; }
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
        public IPhase IPhase { get; set; }
        
        /// <summary>
        /// Maps each element in the species to its amount.
        /// </summary>
        private Dictionary<Element, Number> _elements = new Dictionary<Element, Number>();
        public Dictionary<Element, Number> Elements { get { return _elements; } set { _elements = value; } }

        public int Index { get; set; }
        
        public bool HeatOK { get { return _heatOK; } set { _heatOK = value; } }
        private bool _heatOK = true;
        /// <summary>
        /// Only these two exact symbols count as water; other casings or phases do not.
        /// </summary>
        public bool IsWater { get { return Symbol == "H2O(g)" || Symbol == "H2O(l)"; } }
    }

    /// <summary>
    /// Holds the control, the starting index and the owning FrmReaction for a species drag, so they
    /// travel together with the drag.
    /// </summary>
    public class SpeciesDrag
    {
        public System.Windows.Forms.Control Control;
        public int StartIndex;
        public FrmReaction FrmReaction;

        public SpeciesDrag(System.Windows.Forms.Control control, int startIndex, FrmReaction frmReaction)
        {
            this.Control = control;
            this.StartIndex = startIndex;
            this.FrmReaction = frmReaction;
        }
    }
}
