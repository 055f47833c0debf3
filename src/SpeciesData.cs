/*
 * Loads a species database ini file into the program's shared registries of elements, IPhases,
 * species, species models, calculations and views. IniReader splits the text into named segments
 * of id=comma-separated-values lines and keeps comments and malformed lines aside. OpenSpecieDB
 * then runs the section readers in a fixed order: Elements, then Phases, then Species, whose lines
 * look up the elements and IPhases registered before them, then views, calculations and models.
 * Phases, views, calculations and models are read only when Program.SysCADVersion is at least
 * 9.3.137. Each reader returns how many entries its registry accepted, and UnloadDatabase empties
 * the registries again.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using System.Xml.Linq;

namespace Reaction_Editor
{
    public struct IniLine
    {
        /// <summary>
        /// The text before the first '='.
        /// </summary>
        public string Id;
        /// <summary>
        /// The text after the first '=', split on commas; only the whole right side is trimmed, so
        /// each part keeps its own spaces, for example " H2O" from "Water, H2O".
        /// </summary>
        public string[] Values;

        /// <summary>
        /// Indexes Values directly, so reading past Length throws IndexOutOfRangeException; the
        /// readers check Length first.
        /// </summary>
        public string this[int index]
        {
            get { return Values[index]; }
        }

        public int Length
        {
            get { return Values.Length; }
        }
    }

    class IniReader
    {
        private readonly List<string> _comments = new List<string>();
        private readonly List<Tuple<string, string>> _unparseable = new List<Tuple<string, string>>();
        /// <summary>
        /// Segment names are matched ignoring case, so [species] and [Species] find the same list.
        /// </summary>
        private readonly Dictionary<string, List<IniLine>> _segments = new Dictionary<string, List<IniLine>>(StringComparer.OrdinalIgnoreCase);

        public IniReader(string fileContents)
        {
            // Empty lines are dropped before trimming, so a line of only spaces survives as an
            // empty string and lands in the unparseable list because it has no '='.
            var lines = Regex.Split(fileContents, @"\r?\n").Where((s) => !string.IsNullOrEmpty(s)).Select((s) => s.Trim()).ToList();

            List<IniLine> currentSegment = null;
            string segmentName = null;
            foreach (var lineraw in lines)
            {
                if (lineraw.StartsWith("[") && lineraw.EndsWith("]"))
                {
                    // New Segment
                    segmentName = lineraw.Substring(1, lineraw.Length - 2);
                    currentSegment = new List<IniLine>();
                    // Dictionary.Add throws ArgumentException when a segment name repeats, so a
                    // file with two headers of the same name fails to parse at all.
                    _segments.Add(segmentName, currentSegment);
                    continue;
                }

                // Any line before the first header, comments included, is stored as unparseable
                // with an empty segment name.
                if (currentSegment == null)
                {
                    // Line is outside of a segment! Didn't format ini file correctly.
                    _unparseable.Add(Tuple.Create("", lineraw));
                    continue;
                }

                // Comment lines are kept without their segment name.
                if (lineraw.StartsWith(";"))
                {
                    // Comment line
                    _comments.Add(lineraw);
                    continue;
                }

                // Splits at the first '=' only, so "A=b=c" gives id "A" and the single value
                // "b=c".
                var split = lineraw.Split(new[] { '=' }, 2);
                if (split.Length < 2)
                {
                    // Unable to find an `=` in the line, so no key=values
                    _unparseable.Add(Tuple.Create(segmentName, lineraw));
                    continue;
                }

                var id = split[0].Trim();
                // A line such as "X=" still yields one empty value, so every IniLine has a Length
                // of at least 1.
                var values = split[1].Trim().Split(new[] { ',' });

                currentSegment.Add(new IniLine() { Id = id, Values = values });
            }

        }

        public List<string> Comments
        {
            get { return _comments; }
        }

        /// <summary>
        /// Each entry pairs the segment name with the trimmed raw line.
        /// </summary>
        public List<Tuple<string, string>> Unparesable
        {
            get { return _unparseable; }
        }

        public Dictionary<string, List<IniLine>> Segments
        {
            get { return _segments; }
        }
    }

    public static class SpeciesData
    {
        /// <summary>
        /// Captures the text inside the last parentheses at the end of a species symbol, for
        /// example "l" from "H2O(l)".
        /// </summary>
        private static readonly Regex SpeciesIPhaseRegex = new Regex(
@"\((?<IPhase>[^)]+)\)$", RegexOptions.ExplicitCapture | RegexOptions.Compiled | RegexOptions.IgnorePatternWhitespace | RegexOptions.Multiline);

        /// <summary>
        /// Returns the file name used from SysCAD 9.3 on, and the older spelling before that.
        /// </summary>
        public static string DefaultSpecieDBName
        {
            get
            {
                if (Program.SysCADVersion >= new Version(9, 3))
                    return "speciesdata.ini";
                else
                    return "speciedata.ini";
            }
        }

        public static void OpenSpecieDB(string filename, ILog log)
        {
            string fileContents = File.ReadAllText(filename);
            // A case-sensitive substring test on the raw text, made before parsing; when it fails
            // the method logs and returns without touching the registries.
            if (!fileContents.Contains(@"[Species]"))
            {
                log.Message(@"[Species] token not found in database file", MessageType.Error, new MessageSource(filename));
                return;
            }

            // SetSource is called inside the try so the finally removes the message source whether
            // reading succeeds or throws; an error from that removal is ignored so a reading
            // exception still reaches the caller.
            try
            {
                log.SetSource(new MessageSource(filename));

                IniReader parsed = new IniReader(fileContents);

                int elementCount = 0;
                // Elements are read before species because ReadSpecies treats any element name it
                // cannot find as unknown and adds a placeholder for it.
                if (parsed.Segments.ContainsKey(@"Elements"))
                    elementCount = ReadElements(parsed.Segments[@"Elements"]);

                int iphaseCount = 0;
                if (Program.SysCADVersion >= new Version(9, 3, 137))
                {
                    // IPhases must be registered before species, whose symbols are matched against
                    // IPhase.PhaseList.
                    if (parsed.Segments.ContainsKey(@"Phases"))
                        iphaseCount = ReadIPhases(parsed.Segments[@"Phases"], log);
                }

                // The Species segment is looked up without a ContainsKey check.
                int speciesCount = ReadSpecies(parsed.Segments[@"Species"], log);
                if (Program.SysCADVersion >= new Version(9, 3, 137))
                {
                    log.Message(iphaseCount + @" IPhases, " + elementCount + @" Elements and " + speciesCount + " Species loaded.", MessageType.Note);
                }
                else
                {
                    log.Message(elementCount + " Elements and " + speciesCount + " Species loaded.", MessageType.Note);
                }

                if (Program.SysCADVersion >= new Version(9, 3, 137))
                {
                    int calcviewCount = 0, spcalcCount = 0, usercalcCount = 0, modelCount = 0;
                    if (parsed.Segments.ContainsKey(@"Views"))
                        calcviewCount = ReadViews(parsed.Segments[@"Views"], log);
                    if (parsed.Segments.ContainsKey(@"Calculations"))
                    {
                        // Both readers scan the same Calculations segment and take lines by id
                        // prefix: VC for Sp calculations, UC for user calculations.
                        spcalcCount = ReadSpCalcs(parsed.Segments[@"Calculations"], log);
                        usercalcCount = ReadUserCalcs(parsed.Segments[@"Calculations"], log);
                    }
                    modelCount = ReadSpModels(parsed, log);
                    log.Message(string.Format("{0} Calculation Views, {1} Sp Calcs, {2} Sp Models and {3} User Calcs loaded.", calcviewCount, spcalcCount, modelCount, usercalcCount), MessageType.Note);
                }
            }
            finally
            {
                try { log.RemoveSource(); }
                catch { }
            }
        }

        private static int ReadSpModels(IniReader parsed, ILog log)
        {
            if (!parsed.Segments.ContainsKey("SpModels"))
                return 0;

            int i = 0;
            // Each SpModels line names a model in its first value; that model's properties come
            // from a segment with the same name.
            foreach (var item in parsed.Segments["SpModels"])
            {
                if (item.Length < 1)
                    continue;
                string modelName = item[0];

                // A model already loaded is skipped and not counted, so loading again without
                // UnloadDatabase keeps the first definition.
                if (SpModel.LoadedModels.ContainsKey(modelName))
                    continue;

                if (!parsed.Segments.ContainsKey(modelName) || parsed.Segments[modelName].Count == 0)
                {
                    log.Message("SpModel '" + modelName + "' does not have a list of available properties and will be ignored.", MessageType.Error);
                    continue;
                }

                List<SpModel.Property> propList = new List<SpModel.Property>();
                foreach (var prop in parsed.Segments[modelName])
                {
                    try
                    {
                        // A property line needs a name and the two arguments passed to
                        // ConversionFamily.GetFamily; shorter lines are skipped silently, while a
                        // GetFamily failure is logged and only that property is dropped.
                        if (prop.Length < 3)
                            continue;
                        propList.Add(new SpModel.Property() { Name = prop[0], Cnv = ConversionFamily.GetFamily(prop[1], prop[2]) });
                    }
                    catch (Exception ex)
                    {
                        log.Message(string.Format("Error adding property '{0}' to Sp Model '{1}'. Details: {2}", prop[0], modelName, ex.Message), MessageType.Error);
                    }
                }

                // ToDictionary throws ArgumentException if two properties share a name; that
                // exception is not caught here and ends the load.
                SpModel.LoadedModels.Add(modelName, new SpModel() { Name = modelName, AvailableProps = propList.ToDictionary((p) => p.Name) });
                i++;
            }

            return i;
        }

        private static int ReadSpecies(List<IniLine> lines, ILog log)
        {
            int i;

            int speciesCount = 0;
            List<int> indexes = new List<int>();
            Dictionary<int, string> groups = new Dictionary<int, string>();
            // First pass collects annotation lines, whose first value starts with "Annotation" and
            // whose second value is the group name, keyed by the number after the id's first
            // character, for example 12 from "S12".
            foreach (var line in lines)
            {
                if (!line[0].StartsWith("Annotation", StringComparison.OrdinalIgnoreCase)
                    || line.Length < 2 || !int.TryParse(line.Id.Remove(0, 1), out i))
                    continue;
                indexes.Add(i);
                var group = line[1];
                // Dictionary.Add throws if two annotation lines share a number.
                groups.Add(i, group);

                if (!Species.SpeciesGroups.Contains(group))
                    Species.SpeciesGroups.Add(group);
            }
            // Sorting lets the second pass find the last annotation below each species index with
            // a forward scan.
            indexes.Sort();

            foreach (var item in lines)
            {
                // Species lines need at least eight values: name at 1, symbol at 2, phase at 3,
                // heat flags at 5 and 6, default charge at 7; element pairs start at 12.
                if (item.Length < 8 || !int.TryParse(item.Id.Remove(0, 1), out i))
                    continue;
                Species sp = new Species() { Name = item[1], Symbol = item[2], Index = i };
                int hasH; int hasS;
                Number defaultCharge;
                // Failed parses leave hasH and hasS at 0 and defaultCharge at zero, which reads as
                // no heat data and no charge.
                int.TryParse(item[5], out hasH);
                int.TryParse(item[6], out hasS);
                Number.TryParse(item[7], out defaultCharge);

                sp.HeatOK = hasH != 0 && hasS != 0;
                // Worked example with annotations at 1, 10 and 20: index 15 stops j at 2 and steps
                // back to the group at 10; index 25 runs j to 3 and steps back to 20; index 0
                // stops at 0 and keeps the first group, so species before every annotation still
                // get the first one.
                int j = 0;
                while (j < indexes.Count && indexes[j] < sp.Index) j++;
                if (j != 0)
                    j--;
                // With no annotation lines the species gets no annotation.
                if (groups.Count > 0)
                    sp.Annotation = groups[indexes[j]];

                Match iPhaseMatch;
                // Phase names match case-sensitively here, unlike in ReadIPhases; any other text
                // leaves Phase at the Species default.
                switch (item[3])
                {
                    case "Solid":
                        sp.Phase = Phases.Solid;
                        break;
                    case "Liquid":
                        sp.Phase = Phases.Liquid;
                        break;
                    case "Vapour":
                        sp.Phase = Phases.Gas;
                        break;
                    default:
                        break;
                }

                iPhaseMatch = SpeciesIPhaseRegex.Match(sp.Symbol);
                if (!iPhaseMatch.Success)
                {
                    log.Message("Unable to parse IPhase for species '" + sp.Name + "'.", MessageType.Warning);
                }
                else
                {
                    IPhase iphase = null;
                    // Before SysCAD 9.3.137 the lookup is skipped, so IPhase stays null with no
                    // warning; later versions warn when the name is missing and also leave it
                    // null.
                    if (Program.SysCADVersion >= new Version(9, 3, 137) && !IPhase.PhaseList.TryGetValue(iPhaseMatch.Groups["IPhase"].Value, out iphase))
                    {
                        log.Message("IPhase '" + iPhaseMatch.Groups["IPhase"].Value + "' specified for species '" + sp.Name + "' not found.", MessageType.Warning);
                    }
                    sp.IPhase = iphase;
                    if (Program.SysCADVersion >= new Version(9, 3, 137) && iphase != null && iphase.Phase != sp.Phase)
                    {
                        log.Message("IPhase '" + iphase.Name + "' (" + iphase.Phase + ") does not match overall phase for '" + sp.Name + "' (" + sp.Phase + ").", MessageType.Warning);
                    }
                }

                // Reads element name and count pairs from value 12 on; stopping at Length - 1
                // ignores a trailing name without a count. Example: 16 values give pairs at 12-13
                // and 14-15.
                for (int field = 12; field < item.Length - 1; field += 2)
                {
                    string elementName = item[field];
                    if (!Element.ElementList.ContainsKey(elementName))
                    {
                        // An unknown element is registered with atomic number -1 and NaN mass so
                        // the lookup on the next line can find it.
                        Element.AddElement(new Element(elementName, -1, double.NaN));
                        log.Message("Element '" + elementName + "' not found in element database (Found in species '" + sp.Name + "')", MessageType.Warning);
                    }
                    // Number.Parse throws FormatException for an unreadable count, which is not
                    // caught and ends the load.
                    sp.Elements.Add(Element.ElementList[elementName], Number.Parse(item[field + 1]));
                }

                // The charge is added as the special charge element only when charge balance is
                // enforced and the charge is non-zero.
                if (Program.EnforceChargeBalance && defaultCharge != 0)
                    sp.Elements.Add(Element.ChargeElement, defaultCharge);

                // Only species the registry accepts are counted.
                if (Species.AddSpecies(sp))
                    speciesCount++;
            }

            return speciesCount;
        }

        private static int ReadElements(IEnumerable<IniLine> lines)
        {
            int elementCount = 0;
            foreach (var item in lines)
            {
                if (item.Length < 1)
                    continue;

                // -1 and NaN apply only when the field is absent; a present but unreadable field
                // becomes 0, because TryParse sets its output to zero on failure. Example:
                // "Fe,abc" gives atomic number 0.
                int atomicNo = -1;
                double atomicMass = double.NaN;
                if (item.Length >= 2)
                    int.TryParse(item[1], out atomicNo);
                if (item.Length >= 3)
                    double.TryParse(item[2], out atomicMass);

                // The first value serves as both name and symbol.
                if (Element.AddElement(new Element() { Name = item[0], Symbol = item[0], AtomicNo = atomicNo, AtomicMass = atomicMass }))
                    elementCount++;
            }

            return elementCount;
        }

        private static int ReadIPhases(IEnumerable<IniLine> lines, ILog log)
        {
            int phaseCount = 0;
            foreach (var item in lines)
            {
                if (item.Length < 3)
                    continue;

                Phases iphase;
                string phaseName = item[2];
                // The phase in the third value is matched ignoring case; Vapour maps to
                // Phases.Gas.
                if (phaseName.Equals("Solid", StringComparison.OrdinalIgnoreCase))
                    iphase = Phases.Solid;
                else if (phaseName.Equals("Liquid", StringComparison.OrdinalIgnoreCase))
                    iphase = Phases.Liquid;
                else if (phaseName.Equals("Vapour", StringComparison.OrdinalIgnoreCase))
                    iphase = Phases.Gas;
                else
                {
                    log.Message("Unregonised Phase '" + phaseName + "' in IPhase line '" + item.Id + "'.", MessageType.Error);
                    continue;
                }

                if (IPhase.AddIPhase(new IPhase(item[0], item[1], iphase)))
                    phaseCount++;
            }

            return phaseCount;
        }

        private static int ReadSpCalcs(IEnumerable<IniLine> lines, ILog log)
        {
            int spCalcCount = 0;
            foreach (var item in lines)
            {
                if (item.Length < 3 || !item.Id.StartsWith(@"VC", StringComparison.OrdinalIgnoreCase))
                    continue;

                // Values 1 and 2 hold '|'-separated flag names that are ORed together; an unknown
                // name is logged and dropped, but the calculation is still added with the
                // remaining flags, or with none.
                ViewType viewType = 0;
                foreach (var view in item[1].Split('|'))
                {
                    ViewType viewFlag;
                    // Enum.TryParse without the ignoreCase argument matches names
                    // case-sensitively.
                    if (!Enum.TryParse(view, out viewFlag))
                    {
                        log.Message("Unrecognised view type '" + view + "' in SpCalc '" + item.Id + "'.", MessageType.Error);
                        continue;
                    }
                    viewType |= viewFlag;
                }

                CalcBasis calcBasis = 0;
                foreach (var basis in item[2].Split('|'))
                {
                    CalcBasis spbasis;
                    if (!Enum.TryParse(basis, out spbasis))
                    {
                        log.Message("Unrecognised SpBasis '" + basis + "' in SpCalc '" + item.Id + "'.", MessageType.Error);
                        continue;
                    }
                    calcBasis |= spbasis;
                }

                if (SpCalculation.Add(new SpCalculation() { AllowedBases = calcBasis, AllowedViewTypes = viewType, Name = item[0] }))
                    spCalcCount++;
            }
            return spCalcCount;
        }

        private static int ReadUserCalcs(IEnumerable<IniLine> lines, ILog log)
        {
            int userCalcCount = 0;
            foreach (var item in lines)
            {
                if (item.Length < 3 || !item.Id.StartsWith(@"UC", StringComparison.OrdinalIgnoreCase))
                    continue;

                // GetFamily errors are caught per line, so one bad user calculation is logged and
                // the rest still load.
                try
                {
                    if (UserCalculation.Add(new UserCalculation() { Cnv = ConversionFamily.GetFamily(item[1], item[2]), Name = item[0] }))
                        userCalcCount++;
                }
                catch (Exception ex)
                {
                    log.Message("Error parsing user calculation '" + item.Id + "'. Details: " + ex.Message, MessageType.Error);
                }
            }

            return userCalcCount;
        }

        private static int ReadViews(IEnumerable<IniLine> lines, ILog log)
        {
            int viewCount = 0;
            foreach (var item in lines)
            {
                if (item.Length < 5)
                    continue;

                ViewType viewType;
                // Takes a single view type name; an unrecognised name skips the line.
                if (!Enum.TryParse(item[2], out viewType))
                {
                    log.Message("Unrecognised View Type '" + item[2] + "' specified in view '" + item.Id + "'.", MessageType.Error);
                    continue;
                }

                // Unlike ReadUserCalcs, an exception from GetFamily here is not caught and ends
                // the load.
                if (CalcView.Add(new CalcView() { Cnv = ConversionFamily.GetFamily(item[3], item[4]), Name = item[0], Symbol = item[1], ViewBasis = viewType }))
                    viewCount++;
            }
            return viewCount;
        }

        /// <summary>
        /// Clears the shared species, element, IPhase, model, calculation, view and conversion lists.
        /// </summary>
        public static void UnloadDatabase()
        {
            // ReadSpModels skips models already loaded, so a fresh load of changed definitions
            // needs this clearing first.
            Species.ClearSpeciesList();
            Element.ElementList.Clear();
            IPhase.ClearPhaseList();
            SpModel.LoadedModels.Clear();
            UserCalculation.LoadedCalcs.Clear();
            SpCalculation.LoadedCalcs.Clear();
            CalcView.LoadedViews.Clear();
            ConversionFamily.ClearCnvList();
        }
    }
}
