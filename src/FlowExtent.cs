/*
 * Models a flow extent in one of two forms: a flow amount reacted (AmountReacted, keyword "Flow")
 * or a final flow (FinalFlow). StartString builds the ms/ml basis prefix plus the keyword and is
 * shared by ToString, which writes the save form, and ToDisplayString, which shows an hourly rate.
 * Parse derives the basis and type from the prefix and keyword. The species offered depend on the
 * owning reaction's extent type.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;

namespace Reaction_Editor
{
    [ExtentHolder(ExtentTypes.AmountReacted, ExtentTypes.FinalFlow)]
    public class FlowExtent : ReactionExtent
    {
        /// <summary>
        /// Set by the constructor or Parse; StartString throws for any value other than
        /// AmountReacted or FinalFlow.
        /// </summary>
        private ExtentTypes _type;

        [Browsable(false)]
        internal override string StartString
        {
            get
            {
                string type;
                switch (_type)
                {
                case ExtentTypes.AmountReacted: type = "Flow "; break;
                case ExtentTypes.FinalFlow: type = "FinalFlow "; break;
                default: throw new InvalidOperationException("Flow extent must be assigned to a reaction with extent type AmountReacted or FinalFlow.");
                }
                switch (Basis)
                {
                case Basis.Molar: return "ml" + type;
                case Basis.Mass: return "ms" + type;
                default: throw new Exception("Unexpected Control Flow");
                }
            }
        }

        /// <summary>
        /// The value is written with the invariant culture, and a null species writes an empty
        /// symbol.
        /// </summary>
        public override string ToString() => StartString + Species?.Symbol + " = " + Value.ToString(CultureInfo.InvariantCulture);

        /// <summary>
        /// Multiplies by 3600 to show the value per hour. For example, a Mass extent with Value
        /// 0.01 displays "36 kg / h".
        /// </summary>
        public override string ToDisplayString() => StartString + Species?.Symbol + " = " + Value * 3600 + (Basis == Basis.Mass ? " kg / h" : " kmol / h");

        [Browsable(false)]
        public override ExtentTypes Type { get { return _type; } }
        protected Basis _basis = Basis.Mass;

        private FlowExtent() { }

        public FlowExtent(ReactionExtent original, ExtentTypes type) : base(original)
        {
            _type = type;
            // Whatever the original held, the copied extent starts at zero.
            Value = 0;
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
        public override IEnumerable<Species> SpeciesAvailable
        {
            get
            {
                if (Owner == null)
                    return Enumerable.Empty<Species>();
                // AmountReacted offers only reactants, and any other owner type offers reactants
                // and products. Union already drops duplicates before Distinct runs.
                if (Owner.ExtentType == ExtentTypes.AmountReacted)
                    return Owner.ReactantSpecies;
                else
                    return Owner.ReactantSpecies.Union(Owner.ProductSpecies).Distinct();
            }
        }
        /// <summary>
        /// The ms/ml prefix is required, while the species and the value are optional. A line that
        /// matches with no number leaves Value as it is.
        /// </summary>
        static readonly Regex FlowRegex = new Regex(@"(?<Basis>ms|ml)(?<Identifier>(Final)?Flow)\s*(?<Aim>Target|Strict)?\s*(?<Specie>[^\s=]+)?\s*(=|\s)\s*(?<Value>[-+]?\d*\.?\d+([eE][-+]?\d+)?)?", RegexOptions.Compiled | RegexOptions.IgnoreCase | RegexOptions.ExplicitCapture);
        public static FlowExtent Parse(string s, out bool speciesError)
        {
            var m = FlowRegex.Match(s);
            if (!m.Success)
            {
                Program.Log.Message(string.Format("Unable to parse Flow Extent '{0}'", s), MessageType.Error);
                speciesError = true;
                return new FlowExtent();
            }
            var extent = new FlowExtent();
            var basisMs = m.Groups["Basis"];
            if (basisMs.Success)
                extent.Basis = basisMs.Value.Equals("ms", StringComparison.OrdinalIgnoreCase) ? Basis.Mass : Basis.Molar;
            // Any keyword other than FinalFlow, that is "Flow", gives AmountReacted.
            extent._type = m.Groups["Identifier"].Value.Equals("FinalFlow", StringComparison.OrdinalIgnoreCase) ? ExtentTypes.FinalFlow : ExtentTypes.AmountReacted;
            var specG = m.Groups["Specie"];
            if (specG.Success)
            {
                extent.Species = Species.FromString(specG.Value, false);
                speciesError = extent.Species == null;
            }
            else
                speciesError = false;
            if (m.Groups["Value"].Success)
                extent.Value = double.Parse(m.Groups["Value"].Value, CultureInfo.InvariantCulture);

            return extent;
        }
    }
}
