/*
 * Models a final-concentration reaction extent that is read from and written to a single line of
 * reaction text, with syntax that depends on the configured program version. Parse matches the
 * line against FinalConcRegex and fills basis, input phase, species, value and optional
 * temperature. It then sets the type to FinalConc for the liquid phase or FinalConcIPhase for any
 * other phase. ToString writes the extent back through StartString. Each setter calls FireChanged
 * only when the stored value really changes. Below version 9.3.137 the basis prefix and phase are
 * left out of the output, and Parse ignores any In clause.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;

namespace Reaction_Editor
{
    [ExtentHolder(ExtentTypes.FinalConc, ExtentTypes.FinalConcIPhase)]
    internal class FinalConcExtent : ReactionExtent
    {
		
        private ExtentTypes _type;
        [Browsable(false)]
        public override ExtentTypes Type { get { return _type; } }
        private double _temperature = double.NaN;
        private Basis _basis = Basis.Mass;
        private IPhase _inPhase = IPhase.Liquid;

        /// <summary>
        /// The caller chooses the type. From another FinalConcExtent this copies the input phase
        /// only for FinalConcIPhase, always copies the temperature, and copies the basis only from
        /// version 9.3.137 on. From any other extent kind the defaults stay: NaN temperature, Mass
        /// basis and Liquid phase.
        /// </summary>
        internal FinalConcExtent(ReactionExtent original, ExtentTypes type) : base(original)
        {
            _type = type;
            if (original is FinalConcExtent)
            {
                var o = original as FinalConcExtent;
                if (type == ExtentTypes.FinalConcIPhase) PhaseIn = o.PhaseIn;
                Temperature = o.Temperature;
                if (Program.SysCADVersion >= new Version("9.3.137")) Basis = o.Basis;
            }
        }
        /// <summary>
        /// Used only by Parse, so the result has no owner until it is attached elsewhere.
        /// </summary>
        FinalConcExtent() { }
        [DisplayName(@"Temperature"), Description(@"The Temperature to relize the Extent and reaction at.")]
        internal double Temperature
        {
            get { return _temperature; }
            set
            {
                // NaN never equals NaN, so without the second test, setting NaN over NaN would
                // fire a change event that changes nothing.
                if (_temperature == value || (double.IsNaN(_temperature) && double.IsNaN(value)))
                    return;
                _temperature = value;
                FireChanged();
            }
        }
        [Browsable(false)]
        public override IEnumerable<Species> SpeciesAvailable => Owner?.ReactionSpecies ?? Enumerable.Empty<Species>();

        [DisplayName(@"Basis"), Description(@"Specifies whether the value of the extent is to be converted to mass-basis or mole-basis")]
        public Basis Basis
        {
            get { return _basis; }
            set
            {
                if (_basis == value)
                    return;

                _basis = value;
                FireChanged();
            }
        }

        [Browsable(false)]
        internal override string StartString
        {
            get
            {
                // Older versions use a single keyword with no ms/ml basis prefix.
                if (Program.SysCADVersion < new Version("9.3.137"))
                    return "FinalConc ";
                switch (Basis)
                {
                case Basis.Molar: return "mlFinalConc ";
                case Basis.Mass: return "msFinalConc ";
                // Reached only if Basis holds a value other than Molar or Mass.
                default: throw new Exception("Unexpected Code Flow");
                }
            }
        }

        [DisplayName(@"Input Phase"), Description(@"The phases that the goal extent's species belongs to.")]
        public IPhase PhaseIn
        {
            get { return _inPhase; }
            set
            {
                if (_inPhase == value)
                    return;
                _inPhase = value;
                FireChanged();
            }
        }

        public override string ToString()
        {
            // A NaN temperature means "not specified", so no At clause is written.
            var temp = double.IsNaN(Temperature) ? "" : " At " + DoubleToString(Temperature);
            if (Program.SysCADVersion < new Version("9.3.137"))
                return string.Format("{0}{1} = {2}{3}", "FinalConc ", Species, DoubleToString(Value), temp);

            // FinalConc always writes "in Liq", whatever PhaseIn holds; only FinalConcIPhase
            // writes the phase symbol.
            var phaseStr = Type == ExtentTypes.FinalConc
                ? " in Liq "
                : " in " + PhaseIn.Symbol;

            return string.Format("{0}{1}{2} = {3}{4}", StartString, Species, phaseStr, DoubleToString(Value), temp);
        }
        /// <summary>
        /// The match is unanchored and case-insensitive. IgnorePatternWhitespace drops the line
        /// break inside the literal. Only the number after '=' or whitespace is required. The ms/ml
        /// prefix, the Target/Strict word, the species token, the In clause and the At temperature
        /// are all optional, and Parse never reads the Aim group.
        /// </summary>
        static readonly Regex FinalConcRegex =
            new Regex(@"(?<Basis>ms|ml)?FinalConc(\s+(?<Aim>Target|Strict))?(\s+(?<Specie>[^\s=]*))?
      (\s+In\s+(?<InPhase>\w+))?\s*(=|\s)\s*(?<Value>[-+]?\d*\.?\d+([eE][-+]?\d+)?)\s*(At\s*(?<T>[-+]?\d*\.?\d+([eE][-+]?\d+)?))?", RegexOptions.Compiled | RegexOptions.IgnoreCase | RegexOptions.ExplicitCapture | RegexOptions.IgnorePatternWhitespace);
        /// <summary>
        /// speciesError is true when the line does not match, or when a species token is present
        /// but Species.FromString returns null. It is false when no species token is given.
        /// </summary>
        internal static FinalConcExtent Parse(string s, out bool speciesError)
        {
            var m = FinalConcRegex.Match(s);
            if (!m.Success)
            {
                Program.Log.Message(string.Format("Unable to parse Final Conc Extent '{0}'", s), MessageType.Error);
                speciesError = true;
                // A non-matching line still yields an extent, with default fields and _type left
                // at its default, so the caller must check speciesError.
                return new FinalConcExtent();
            }
            var extent = new FinalConcExtent();
            var basisMl = m.Groups["Basis"];
            if (basisMl.Success)
                extent.Basis = basisMl.Value.Equals("ml", StringComparison.OrdinalIgnoreCase) ? Basis.Molar : Basis.Mass;

            var phaseIn = m.Groups["InPhase"];
            if (phaseIn.Success && Program.SysCADVersion >= new Version("9.3.137"))
            {
                IPhase phase;
                if (!IPhase.PhaseList.TryGetValue(phaseIn.Value, out phase))
                {
                    Program.Log.Message("IPhase not found during extent parsing '" + s + "'. Liquid phase substituted.", MessageType.Warning);
                    phase = IPhase.Liquid;
                }
                extent.PhaseIn = phase;
            }
            else extent.PhaseIn = IPhase.Liquid;

            // The type follows from the phase. Liquid, which is also the result of an unknown
            // phase name, gives FinalConc; any other found phase gives FinalConcIPhase.
            extent._type = extent.PhaseIn == IPhase.Liquid ? ExtentTypes.FinalConc : ExtentTypes.FinalConcIPhase;
            var specG = m.Groups["Specie"];
            if (specG.Success)
            {
                extent.Species = Species.FromString(specG.Value, false);
                speciesError = extent.Species == null;
            }
            else
                speciesError = false;

            // The regex guarantees a number here. The invariant culture makes '.' the decimal
            // separator whatever the user's locale.
            extent.Value = double.Parse(m.Groups["Value"].Value, CultureInfo.InvariantCulture);
            if (m.Groups["T"].Success)
                extent.Temperature = double.Parse(m.Groups["T"].Value, CultureInfo.InvariantCulture);

            return extent;
        }
    }
}
