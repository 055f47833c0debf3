/*
 * Models a final element-concentration extent, which targets an element in given "As" and "In"
 * phases instead of a species. For that reason it requires no species and offers none. Parse
 * matches a line that must carry an ms/ml prefix, an element token, and As and In clauses. It
 * looks up both phases, falling back to Liquid with a logged warning, and sets the type to
 * FinalElemConcIPhase unless the In phase is Liquid. ToString writes the same layout back, which
 * the case-insensitive regex reads again. IsValid reports whether the value, element and both
 * phases are all set.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;

namespace Reaction_Editor
{
    [ExtentHolder(ExtentTypes.FinalElemConc, ExtentTypes.FinalElemConcIPhase)]
    public class FinalElemConcExtent : ReactionExtent
    {
        private ExtentTypes _type;
        private Basis _basis = Basis.Mass;
        private Element _element;
        private IPhase _phaseAs = IPhase.Liquid;
        private IPhase _phaseIn = IPhase.Liquid;
        private double _temperature = double.NaN;

        [Browsable(false)]
        public override ExtentTypes Type { get { return _type; } }

        [Browsable(false)]
        public override bool RequiresSpecies => false;

        private FinalElemConcExtent() { }

        /// <summary>
        /// From another FinalElemConcExtent this copies PhaseAs and Temperature, and copies PhaseIn
        /// only for the IPhase type. Basis and Element keep their defaults, Mass and null.
        /// </summary>
        public FinalElemConcExtent(ReactionExtent original, ExtentTypes type) : base(original)
        {
            _type = type;
            if (original is FinalElemConcExtent)
            {
                var o = original as FinalElemConcExtent;
                if (type == ExtentTypes.FinalElemConcIPhase) PhaseIn = o.PhaseIn;
                PhaseAs = o.PhaseAs;
                Temperature = o.Temperature;
            }
        }

        public override string ToString()
        {
            // Value and temperature use the invariant culture's default formatting here, not
            // DoubleToString, and a null element or phase writes an empty symbol.
            var s = StartString + Element?.Symbol + " As " + PhaseAs?.Symbol + " In " + PhaseIn?.Symbol + " = " + Value.ToString(CultureInfo.InvariantCulture);
            if (!double.IsNaN(Temperature)) s += " at " + Temperature.ToString(CultureInfo.InvariantCulture);
            return s;
        }

        /// <summary>
        /// Always empty, in line with RequiresSpecies being false.
        /// </summary>
        [Browsable(false)]
        public override IEnumerable<Species> SpeciesAvailable => Enumerable.Empty<Species>();

        [DisplayName(@"Element"), Description(@"Specifies the element to which the target value holds.")]
        public Element Element
        {
            get { return _element; }
            set
            {
                if (_element == value)
                    return;
                _element = value;
                FireChanged();
            }
        }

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
                switch (Basis)
                {
                case Basis.Molar: return "mlFinalElemConc ";
                case Basis.Mass: return "msFinalElemConc ";
                default: throw new Exception("Unexpected Code Flow");
                }
            }
        }

        [DisplayName(@"Phase As"), Description(@"The Form the Species or Element are to take within the defined Phase.")]
        public IPhase PhaseAs
        {
            get { return _phaseAs; }
            set
            {
                if (_phaseAs == value)
                    return;
                _phaseAs = value;
                FireChanged();
            }
        }

        [DisplayName(@"Phase In"), Description(@"The phase that the Extent is to be realise in.")]
        public IPhase PhaseIn
        {
            get { return _phaseIn; }
            set
            {
                if (_phaseIn == value)
                    return;
                _phaseIn = value;
                FireChanged();
            }
        }

        [DisplayName(@"Temperature"), Description(@"The Temperature to relize the Extent and reaction at.")]
        public double Temperature
        {
            get { return _temperature; }
            set
            {
                // Unlike FinalConcExtent there is no NaN test, so assigning NaN while the
                // temperature is already NaN still calls FireChanged.
                if (_temperature == value)
                    return;
                _temperature = value;
                FireChanged();
            }
        }

        /// <summary>
        /// An element that failed lookup in Parse stays null, so such an extent is reported invalid
        /// here even though Parse sets speciesError to false.
        /// </summary>
        internal override bool IsValid()
        {
            return !double.IsNaN(Value) && Element != null && PhaseAs != null && PhaseIn != null;
        }

        /// <summary>
        /// The basis prefix, the element token and both phase clauses are mandatory, and the
        /// element token may be empty. The value is required and the At temperature is optional.
        /// The match is case-insensitive and unanchored, and line breaks inside the literal are
        /// ignored.
        /// </summary>
        static readonly Regex FinalElemConcRegex =
            new Regex(@"(?<Basis>ms|ml)FinalElemConc(\s+(?<Aim>Target|Strict))?(\s+(?<Element>[^\s=]*))
      (\s+As\s+(?<AsPhase>\w+))
      (\s+In\s+(?<InPhase>\w+))\s*(=|\s)\s*(?<Value>[-+]?\d*\.?\d+([eE][-+]?\d+)?)\s*(At\s*(?<T>[-+]?\d*\.?\d+([eE][-+]?\d+)?))?", RegexOptions.Compiled | RegexOptions.IgnoreCase | RegexOptions.ExplicitCapture | RegexOptions.IgnorePatternWhitespace);
        public static FinalElemConcExtent Parse(string s, out bool speciesError)
        {
            var m = FinalElemConcRegex.Match(s);
            if (!m.Success)
            {
                Program.Log.Message(string.Format("Unable to parse Final Elem Conc Extent '{0}'", s), MessageType.Error);
                speciesError = true;
                return new FinalElemConcExtent();
            }

            var extent = new FinalElemConcExtent();
            var basisMl = m.Groups["Basis"];
            if (basisMl.Success)
                extent.Basis = basisMl.Value.Equals("ms", StringComparison.OrdinalIgnoreCase) ? Basis.Mass : Basis.Molar;

            var phaseIn = m.Groups["InPhase"];
            // Liquid is the fallback for a missing In phase, and TryGetValue's failure is reset to
            // it explicitly below.
            IPhase tmp = IPhase.Liquid;
            if (!phaseIn.Success)
                Program.Log.Message("IPhase In not found during extent parsing '" + s + "'. Liquid phase substituted.", MessageType.Warning);
            else if (!IPhase.PhaseList.TryGetValue(phaseIn.Value, out tmp))
            {
                Program.Log.Message("IPhase '" + phaseIn.Value + "' not found during extent parsing '" + s + "'. Liquid phase substituted.", MessageType.Warning);
                tmp = IPhase.Liquid;
            }
            extent.PhaseIn = tmp;
            // Only the In phase decides the type; the As phase has no effect on it.
            extent._type = tmp == IPhase.Liquid ? ExtentTypes.FinalElemConc : ExtentTypes.FinalElemConcIPhase;

            var phaseAs = m.Groups["AsPhase"];
            tmp = IPhase.Liquid;
            if (!phaseAs.Success)
                Program.Log.Message("IPhase As not found during extent parsing '" + s + "'. Liquid phase substituted.", MessageType.Warning);
            else if (!IPhase.PhaseList.TryGetValue(phaseAs.Value, out tmp))
            {
                Program.Log.Message("IPhase '" + phaseAs.Value + "' not found during extent parsing '" + s + "'. Liquid phase substituted.", MessageType.Warning);
                tmp = IPhase.Liquid;
            }
            extent.PhaseAs = tmp;

            // An unknown or empty element name is only logged; Element stays null and parsing goes
            // on.
            if (m.Groups["Element"].Success)
            {
                Element e;
                var elemName = m.Groups["Element"].Value;
                if (Element.ElementList.TryGetValue(elemName, out e))
                    extent.Element = e;
                else if (!string.IsNullOrEmpty(elemName))
                    Program.Log.Message(string.Format("Specified Element '{0}' not found in specie database."
                        , elemName), MessageType.Error);
                else
                    Program.Log.Message(string.Format("No Element Specified for Final Elem Conc extent."
                        , elemName), MessageType.Error);
            }

            extent.Value = double.Parse(m.Groups["Value"].Value, CultureInfo.InvariantCulture);
            if (m.Groups["T"].Success) extent.Temperature = double.Parse(m.Groups["T"].Value, CultureInfo.InvariantCulture);

            // Element lookup failures do not set this flag; the caller learns of them only through
            // the log or IsValid.
            speciesError = false;
            return extent;
        }
    }
}
