/*
 * Defines extent kinds that target a named species-model property, a user calculation or a species
 * calculation, plus time-based fraction and equilibrium extents. Each kind has a static Parse that
 * matches the text, looks names up in the static loaded-model, calculation and view tables, and
 * parses the number with invariant culture. A name that is not found is logged, its reference is
 * left null, and parsing carries on, so the result is never null. Setters fire Changed only on a
 * real change. IsValid reports whether the references a kind needs were resolved and a value was
 * set, and ToDisplayString converts the stored value into display units.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using Reaction_Editor.DataStructures;

namespace Reaction_Editor
    {
    /// <summary>
    /// Needs no species, so SpeciesAvailable is empty. The base class's owner handler therefore
    /// always finds the species set unchanged and returns early.
    /// </summary>
    [ExtentHolder(ExtentTypes.SpModelProp)]
    internal class SpModelPropExtent : ReactionExtent
        {
        internal override string StartString { get { return "SpModelProp"; } }
        public override bool RequiresSpecies => false;
        private SpModel _spModel;
        private SpModel.Property _property;

        public override ExtentTypes Type => ExtentTypes.SpModelProp;

        public override IEnumerable<Species> SpeciesAvailable => Enumerable.Empty<Species>();

        internal override bool IsValid()
            {
            // Species is not checked because RequiresSpecies is false. A parse that failed to
            // resolve the model or the property leaves the extent invalid here.
            return !double.IsNaN(Value) && SpModel != null && Property != null;
            }

        public override string ToString()
            {
            return StartString + " " + SpModel?.Name + " " + Property?.Name + " = " + ReactionExtent.DoubleToString(this.Value);
            }

        public override string ToDisplayString()
            {
            if (Property != null)
                {
                // The stored value is passed through the property's converter and suffixed with
                // its display units. Without a property, the saved form is shown instead.
                return StartString + " " + SpModel?.Name + " " + Property.Name + " = "
                    + ReactionExtent.DoubleToString(Property.Cnv.GetValueForDisplay(this.Value))
                    + " " + Property.Cnv.DisplayUnits;
                }
            return ToString();
            }

        /// <summary>
        /// The base copies owner, value and species. The model and property are carried over only
        /// from the same kind, and they are written to the fields, so no Changed fires. With a null
        /// source both stay null.
        /// </summary>
        public SpModelPropExtent(ReactionExtent other) : base(other)
            {
            if(other is SpModelPropExtent)
                {
                SpModelPropExtent casted = other as SpModelPropExtent;
                _spModel = casted._spModel;
                _property = casted._property;
                }
            }

        public SpModel SpModel
            {
            get { return _spModel; }
            // Switching models keeps the selected property only if the new model lists one of the
            // same name. The lookup by name means the new model's own Property instance is used,
            // so a property named X moves to model B's X. Otherwise, or when the model is cleared,
            // the property becomes null. Only one Changed fires.
            set
                {
                if (object.ReferenceEquals(value, _spModel)) return;
                _spModel = value;
                SpModel.Property newProp = null;
                if (_property != null && _spModel != null)
                    _spModel.AvailableProps.TryGetValue(_property.Name, out newProp);
                _property = newProp;
                FireChanged();
                }
            }
        public SpModel.Property Property
            {
            get { return _property; }
            set
                {
                if (object.ReferenceEquals(_property, value)) return;
                _property = value;
                FireChanged();
                }
            }

        /// <summary>
        /// For example, 'SpModelProp M P = 2.5e3' captures Model 'M', Property 'P' and Value 2500.
        /// The number may start with a sign or a decimal point, as in '-.5'.
        /// </summary>
        static Regex SpModelPropRegex = new Regex(@"SpModelProp\s+(?<Model>\S+)\s+(?<Property>\S+)\s*=\s*(?<Value>[-+]?\d*\.?\d+([eE][-+]?\d+)?)",
            RegexOptions.IgnoreCase | RegexOptions.ExplicitCapture | RegexOptions.Compiled);

        /// <summary>
        /// Returns an instance even on failure. A non-matching string is logged and gives an extent
        /// whose value is still NaN. speciesError is always false because this kind has no species.
        /// </summary>
        public static SpModelPropExtent Parse(string data, out bool speciesError)
            {
            speciesError = false;
            SpModelPropExtent result = new SpModelPropExtent(null);
            Match m = SpModelPropRegex.Match(data);
            if (!m.Success)
                {
                Program.Log.Message("Unable to parse Sp Model Prop Extent '" + data + "'.", MessageType.Error);
                return result;
                }
            SpModel model = null;
            string modelName = m.Groups["Model"].Value;
            if (!SpModel.LoadedModels.TryGetValue(modelName, out model))
                Program.Log.Message("SpModel '" + modelName + "' not found in SpeciesDatabase.", MessageType.Error);
            result.SpModel = model;
            if (model != null)
                {
                string propName = m.Groups["Property"].Value;
                SpModel.Property p = null;
                if (!model.AvailableProps.TryGetValue(propName, out p))
                    Program.Log.Message("Property '" + propName + "' not found available in for SpModel '" + model.Name + "'.", MessageType.Error);
                result.Property = p;
                }

            // Goes through the base Value setter, so '-2' is stored as 0.
            result.Value = double.Parse(m.Groups["Value"].Value, CultureInfo.InvariantCulture);

            return result;
            }

        }

    /// <summary>
    /// Extent that targets the result of a user calculation, found by name in
    /// UserCalculation.LoadedCalcs.
    /// </summary>
    [ExtentHolder(ExtentTypes.UserCalc)]
    internal class UserCalcExtent : ReactionExtent
        {
        public override ExtentTypes Type => ExtentTypes.UserCalc;
        public override bool RequiresSpecies => false;
        internal override string StartString { get { return "UserCalc "; } }

        public UserCalcExtent(ReactionExtent original) : base(original)
            {
            }

        public override string ToString()
            {
            // StartString already ends in a space. The value is written with invariant ToString
            // rather than DoubleToString, so 0.00005 comes out as '5E-05'.
            return StartString + Calculation + " = " + this.Value.ToString(CultureInfo.InvariantCulture);
            }

        public override string ToDisplayString()
            {
            // If Calculation or its converter is null, the value and unit parts come out empty,
            // because concatenating null yields an empty string.
            return StartString + Calculation + " = "
                + Calculation?.Cnv?.GetValueForDisplay(this.Value)
                + " " + Calculation?.Cnv?.DisplayUnits;
            }

        private UserCalculation _calculation;

        public UserCalculation Calculation
            {
            get { return _calculation; }
            set
                {
                if (object.ReferenceEquals(_calculation, value)) return;
                _calculation = value;
                FireChanged();
                }
            }

        public override IEnumerable<Species> SpeciesAvailable => Enumerable.Empty<Species>();

        static Regex UserCalcRegex = new Regex(@"UserCalc\s+(?<Name>\S+)\s*=\s*(?<Value>[-+]?\d*\.?\d+([eE][-+]?\d+)?)",
            RegexOptions.IgnoreCase | RegexOptions.ExplicitCapture | RegexOptions.Compiled);

        /// <summary>
        /// Used only by Parse. The base default constructor leaves the value NaN and sets no owner.
        /// </summary>
        private UserCalcExtent()
            {
            }

        /// <summary>
        /// A failed match is logged and returns an empty extent. An unknown calculation name is
        /// logged and left unset, but the value is still parsed, so IsValid fails only on the
        /// missing calculation.
        /// </summary>
        public static UserCalcExtent Parse(string s, out bool speciesError)
            {
            speciesError = false;
            UserCalcExtent result = new UserCalcExtent();
            Match m = UserCalcRegex.Match(s);
            if (!m.Success)
                {
                Program.Log.Message($"Unable to parse UserCalc extent '{s}'", MessageType.Error);
                return result;
                }

            string calcName = m.Groups["Name"].Value;
            UserCalculation calc = null;
            if (UserCalculation.LoadedCalcs.TryGetValue(calcName, out calc))
                {
                result.Calculation = calc;
                }
            else
                Program.Log.Message("User Calculation '" + calcName + "' not found in specie database.", MessageType.Error);

            result.Value = double.Parse(m.Groups["Value"].Value, CultureInfo.InvariantCulture);

            return result;
            }

        internal override bool IsValid()
            {
            return Calculation != null && !double.IsNaN(Value);
            }
        }

    /// <summary>
    /// Extent on a species calculation read through a view and a basis. The chosen calculation
    /// limits which view types and which bases are allowed.
    /// </summary>
    [ExtentHolder(ExtentTypes.SpCalc)]
    internal class SpCalcExtent : ReactionExtent
        {
        public override ExtentTypes Type => ExtentTypes.SpCalc;
        public override bool RequiresSpecies => false;
        internal override string StartString { get { return "SpCalc "; } }

        public SpCalcExtent(ReactionExtent original) : base(original)
            {
            }

        public override string ToString()
            {
            return StartString + Calculation?.Name + " as " + View?.Symbol + " in " + SpBasis + " = " + this.Value.ToString(CultureInfo.InvariantCulture);
            }

        public override string ToDisplayString()
            {
            return StartString + Calculation?.Name + " as " + View?.Symbol + " in " + SpBasis + " = "
                + View?.Cnv?.GetValueForDisplay(this.Value)
                + " " + View?.Cnv?.DisplayUnits;
            }

        private SpCalculation _calculation;
        private CalcBasis _spBasis;
        private CalcView _view;

        public SpCalculation Calculation
            {
            get { return _calculation; }
            // A new calculation drops the current view if its ViewBasis is not among the
            // AllowedViewTypes flags. It replaces a disallowed basis with the first entry of
            // AllowedBasesList, or the enum default if that list is empty. Clearing the
            // calculation clears the view and resets the basis to CalcBasis.All. These adjustments
            // write fields directly, so a single Changed fires.
            set
                {
                if (object.ReferenceEquals(_calculation, value))
                    return;
                _calculation = value;
                if (_calculation != null)
                    {
                    if (View != null && !_calculation.AllowedViewTypes.HasFlag(View.ViewBasis))
                        _view = null;
                    if (!_calculation.AllowedBases.HasFlag(SpBasis))
                        _spBasis = _calculation.AllowedBasesList.FirstOrDefault();
                    }
                else
                    {
                    _view = null;
                    _spBasis = CalcBasis.All;
                    }
                FireChanged();
                }
            }

        public CalcBasis SpBasis
            {
            get { return _spBasis; }
            // Unlike Calculation, this setter accepts any basis. IsValid only checks that the
            // basis is a defined CalcBasis member.
            set
                {
                if (_spBasis == value) return;
                _spBasis = value;
                FireChanged();
                }
            }

        public CalcView View
            {
            get { return _view; }
            set
                {
                if (object.ReferenceEquals(_view, value))
                    return;
                _view = value;
                FireChanged();
                }
            }

        public override IEnumerable<Species> SpeciesAvailable => Enumerable.Empty<Species>();

        /// <summary>
        /// Expects 'SpCalc &lt;name&gt; as &lt;view&gt; in &lt;basis&gt; = &lt;number&gt;'. The
        /// basis is limited to word characters so it can be parsed as an enum name.
        /// </summary>
        static Regex SpCalcRegex = new Regex(@"SpCalc\s+(?<Name>\S+)\s+as\s+(?<View>\S+)\s+in\s+(?<Basis>\w+)\s*=\s*(?<Value>[-+]?\d*\.?\d+([eE][-+]?\d+)?)",
            RegexOptions.IgnoreCase | RegexOptions.ExplicitCapture | RegexOptions.Compiled);

        private SpCalcExtent()
            {
            }

        /// <summary>
        /// Unlike the other parsers here, a non-matching string sets speciesError to true. Each
        /// lookup failure is logged on its own and parsing continues, so one line can log several
        /// errors.
        /// </summary>
        public static SpCalcExtent Parse(string s, out bool speciesError)
            {
            SpCalcExtent result = new SpCalcExtent();
            Match m = SpCalcRegex.Match(s);
            if (!m.Success)
                {
                Program.Log.Message($"Unable to parse SpCalc Extent '{s}'", MessageType.Error);
                speciesError = true;
                return result;
                }

            string calcName = m.Groups["Name"].Value;
            SpCalculation calc;
            if (SpCalculation.LoadedCalcs.TryGetValue(calcName, out calc))
                result.Calculation = calc;
            else
                Program.Log.Message("SpCalculation '" + calcName + "' not found in specie database.", MessageType.Error);

            string viewName = m.Groups["View"].Value;
            CalcView view;
            if (CalcView.LoadedViews.TryGetValue(viewName, out view))
                {
                // When no calculation was resolved, calc is null and the view is accepted, since
                // there is nothing to check it against. An incompatible view is logged and left
                // null.
                if (calc == null || calc.AllowedViewTypes.HasFlag(view.ViewBasis))
                    result.View = view;
                else
                    {
                    Program.Log.Message($"SpView '{view}' specified for SpCalc '{calc.Name}' has incompatible type '{view.ViewBasis.ToString()}'. Allowed types for this calculation: {calc.AllowedViewTypes.ToString()}", MessageType.Error);
                    }
                }
            else
                Program.Log.Message("View '" + viewName + "' not found in specie database.", MessageType.Error);


            string basisName = m.Groups["Basis"].Value;
            CalcBasis basis;
            // Matching ignores case. Enum.TryParse also accepts digits such as '7', which can give
            // a value that is not a defined member; IsValid's membership test rejects such a
            // value.
            if (Enum.TryParse<CalcBasis>(basisName, true, out basis))
                {
                // A basis the calculation disallows is replaced by its first allowed basis, and
                // the substitution is logged.
                if (calc != null && !calc.AllowedBases.HasFlag(basis))
                    {
                    CalcBasis newBasis = calc.AllowedBasesList.FirstOrDefault();
                    string msg = $"SpCalc Basis '{basis}' specified for SpCalc '{calc.Name}' is incompatible. {newBasis} substituted.";
                    Program.Log.Message(msg, MessageType.Error);
                    basis = newBasis;
                    }
                result.SpBasis = basis;
                }
            else
                Program.Log.Message($"SpCalc Basis '{basisName}' unrecognised. Allowed values: ({Enum.GetNames(typeof(CalcBasis)).Aggregate("", (running, current) => running + "," + current)})", MessageType.Error);

            result.Value = double.Parse(m.Groups["Value"].Value, CultureInfo.InvariantCulture);

            speciesError = false;
            return result;
            }

        internal override bool IsValid()
            {
            // The basis check enumerates the defined CalcBasis values, so a numeric or combined
            // value that is not a single member fails.
            return Calculation != null && View != null 
                && Enum.GetValues(typeof(CalcBasis)).Cast<CalcBasis>().Contains(this.SpBasis)
                && !double.IsNaN(Value);
            }
        }

    /// <summary>
    /// Extends the fraction extent with a time period over which the fraction applies. GeneralParse
    /// reaches it when the extent text matches DynamicFractionExtentRegex.
    /// </summary>
    internal class DynamicFractionExtent : FractionReactedExtent
        {
        private double _timePeriod;

        public override ExtentTypes Type => ExtentTypes.DynamicFraction;

        /// <summary>
        /// The fraction itself is the base Value.
        /// </summary>
        protected internal double TimePeriod
            {
            get { return _timePeriod; }
            // Fires Changed on every assignment, even when the value is the same.
            set
                {
                _timePeriod = value;
                FireChanged();
                }
            }

        /// <summary>
        /// Starts with a time period of 1. The base copies owner, value and species when original
        /// is given.
        /// </summary>
        internal DynamicFractionExtent(ReactionExtent original) : base(original)
            {
            TimePeriod = 1;
            }

        /// <summary>
        /// Before formatting, the fraction is clamped into 0..1 and a negative time period to 0.
        /// The clamped values are written back through the setters, so formatting can fire Changed;
        /// a Value of 1.2 is stored and written as 1.
        /// </summary>
        public override string ToString()
            {
            if (Value < 0)
                Value = 0;
            if (Value > 1)
                Value = 1;
            if (TimePeriod < 0)
                TimePeriod = 0;
            return "Fraction " + this.Species + " = " + this.Value.ToString(CultureInfo.InvariantCulture) + " TimePeriod = " + DoubleToString(TimePeriod);
            }

        /// <summary>
        /// Both the species and the time period must be present. Otherwise the failure is logged,
        /// speciesError is set and the extent keeps its defaults. After a match, speciesError
        /// reflects only whether the species name resolved. A missing fraction means 1.
        /// </summary>
        public static ReactionExtent Parse(string s, out bool speciesError)
            {
            var result = new DynamicFractionExtent(null);
            var m = Globals.DynamicFractionExtentRegex.Match(s);
            if (!m.Success || !m.Groups["Specie"].Success || !m.Groups["TimePeriod"].Success)
                {
                Program.Log.Message(string.Format("Unable to parse Dynamic Fraction Extent '{0}'",
                    s), MessageType.Error);
                speciesError = true;
                return result;
                }
            result.Species = Species.FromString(m.Groups["Specie"].Value, false);
            speciesError = result.Species == null;
            if (m.Groups["TimePeriod"].Success)
                result.TimePeriod = Globals.ParseFloatOrPercent(m.Groups["TimePeriod"].Value);
            result.Value = m.Groups["Fraction"].Success ? Globals.ParseFloatOrPercent(m.Groups["Fraction"].Value) : 1;
            return result;
            }
        }

    /// <summary>
    /// Extent that holds a single equilibrium value and needs no species.
    /// </summary>
    internal class EquilibriumExtent : ReactionExtent
        {
        public override ExtentTypes Type => ExtentTypes.Equilibrium;

        public override bool RequiresSpecies => false;

        internal EquilibriumExtent(ReactionExtent original) : base(original)
            {
            }

        private EquilibriumExtent()
            {
            }

        public override IEnumerable<Species> SpeciesAvailable => Enumerable.Empty<Species>();


        internal override string StartString
            {
            get { return "Equilibrium"; }
            }

        public override string ToString()
            {
            return "Equilibrium " + DoubleToString(Value);
            }

        /// <summary>
        /// Checks the prefix case-insensitively, removes it, then trims '=' and spaces from both
        /// ends before parsing. 'Equilibrium = 0.25' leaves '0.25' and stores 0.25. Any failure,
        /// such as a wrong prefix or a non-numeric remainder, is logged and gives a blank extent
        /// whose NaN value makes IsValid false. speciesError stays false.
        /// </summary>
        public static EquilibriumExtent Parse(string s, out bool speciesError)
            {
            speciesError = false;
            try
                {
                if (!s.ToLowerInvariant().StartsWith("equilibrium"))
                    throw new ReactionEditorException("EquilibriumExtent.Parse called with invalid string");
                EquilibriumExtent result = new EquilibriumExtent();
                s = s.Remove(0, "equilibrium".Length).Trim('=', ' ').Trim();
                result.Value = double.Parse(s, CultureInfo.InvariantCulture);
                return result;
                }
            catch (Exception ex)
                {

                Program.Log.Message(string.Format("Unable to parse Equilibrium Extent '{0}'. Error: {1}", s, ex.Message), MessageType.Error);
                return new EquilibriumExtent();
                }
            }

        internal override bool IsValid()
            {
            return !double.IsNaN(Value);
            }
        }
    }
