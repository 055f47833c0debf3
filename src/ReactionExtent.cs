/*
 * Abstract base for reaction extents. It holds the target value and species, raises Changed on
 * edits, links itself two-way to an owning reaction, and routes extent text to the parser of the
 * matching kind. Setting Owner makes this extent the reaction's ExtentInfo and subscribes to the
 * reaction's Changed event. That lets the extent pick a default species when the reaction's
 * available species change. Subclasses supply the available species, the kind, StartString, their
 * parsing and any extra validity rules.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using System.IO;

using Reaction_Editor.DataStructures;

namespace Reaction_Editor
{
    public abstract class ReactionExtent
    {
        /// <summary>
        /// FinalConc and FinalConcIPhase share one class.
        /// </summary>
        public static Dictionary<ExtentTypes, Type> ExtentTypeMap = new Dictionary<ExtentTypes, Type>()
        {
            {ExtentTypes.FractionReacted, typeof(FractionReactedExtent)},
            {ExtentTypes.Ratio, typeof(RatioExtent)},
            {ExtentTypes.DynamicFraction, typeof(DynamicFractionExtent)},
            {ExtentTypes.DynamicRate, typeof(DynamicRateExtent)},
            {ExtentTypes.Equilibrium, typeof(EquilibriumExtent)},
            {ExtentTypes.FinalConc, typeof(FinalConcExtent)},
            {ExtentTypes.FinalConcIPhase, typeof(FinalConcExtent)},
            {ExtentTypes.FinalFrac, typeof(FinalFracExtent)},
            {ExtentTypes.AmountReacted, typeof(System.Double)},
            {ExtentTypes.FinalFlow, typeof(System.Double)},
            {ExtentTypes.FinalElemConc, typeof(System.Double)},
            {ExtentTypes.FinalElemConcIPhase, typeof(System.Double)}
        };


        private SimpleReaction _owner;
        /// <summary>
        /// True while Owner is being reassigned. A nested assignment to Owner made during that
        /// time, such as one caused by setting ExtentInfo, returns at once instead of recursing.
        /// </summary>
        private bool _ownerMutex = false;
        
        internal SimpleReaction Owner
        {
            get { return _owner; }
            set
            {
                // The old reaction is unhooked and its ExtentInfo cleared before the new one is
                // linked. The finally block resets the guard even if an event handler throws.
                if (_ownerMutex || _owner == value) { return; }
                try
                {
                    _ownerMutex = true;
                    if (_owner != null)
                    {
                        _owner.Changed -= Owner_Changed;
                        _owner.ExtentInfo = null;
                    }
                    _owner = value;
                    if (_owner != null)
                    {
                        _owner.ExtentInfo = this;
                        _owner.Changed += Owner_Changed;
                    }
                }
                finally
                {
                    _ownerMutex = false;
                }
            }
        }

        /// <summary>
        /// Snapshot of the species offered at the last owner change. It starts empty, so kinds with
        /// no species always compare equal.
        /// </summary>
        private HashSet<Species> prevSpeciesAvailable = new HashSet<Species>();
        /// <summary>
        /// Acts only when the set of available species differs from the snapshot, compared as sets
        /// so order is ignored. If no species is chosen yet and the kind needs one, it defaults to
        /// the owner's first reactant. That write bypasses the Species setter, so exactly one
        /// Changed fires.
        /// </summary>
        private void Owner_Changed(object sender, EventArgs e)
        {
            if (prevSpeciesAvailable.SetEquals(SpeciesAvailable)) { return; }
            prevSpeciesAvailable = new HashSet<Species>(SpeciesAvailable);   //clone the set for future checks
            if (_specie == null && prevSpeciesAvailable.Any())
            {
                if (Owner?.FirstReactant != null && RequiresSpecies) { _specie = Owner.FirstReactant; }
            }
            FireChanged();
        }

        /// <summary>
        /// NaN marks a value that was never assigned. The setter below cannot store NaN, so
        /// IsValid's NaN test detects that case.
        /// </summary>
        private double _value = double.NaN;

        /// <summary>
        /// Owner is assigned through the property, so the copy becomes the reaction's ExtentInfo
        /// and listens to it. Value and species go to the fields directly, without clamping or
        /// Changed.
        /// </summary>
        protected ReactionExtent(ReactionExtent original)
        {
            if (original == null) return;
            this.Owner = original.Owner;
            this._value = original.Value;
            this._specie = original.Species;
        }

        public event EventHandler Changed;
        protected void FireChanged()
        {
            Changed?.Invoke(this, new System.EventArgs());
        }

        protected ReactionExtent() { }

        internal virtual double Value 
        { 
            get { return _value; }
            set 
            { 
                // Negative input and NaN both become 0, because NaN > 0 is false. Setting -3
                // stores 0, and setting NaN also stores 0.
                if (_value == value) { return; }
                _value = (value > 0) ? value : 0; 
                FireChanged();
            }
        }
        private Species _specie;
        internal Species Species
        {
            get {return _specie; }
            set
            {
                if (_specie == value) { return; }
                _specie = value;
                FireChanged();
            }
        }

        public abstract IEnumerable<Species> SpeciesAvailable { get; }
        public virtual bool RequiresSpecies => true;

        public abstract ExtentTypes Type { get; }

        /// <summary>
        /// Zero returns '0'. Values below 0.0001, which includes every negative, or above 1000 use
        /// exponent form, so 1234.5 gives '1.2345E+3' and 0.00005 gives '5E-5'. Other values such
        /// as 12.5 print plainly.
        /// </summary>
        protected internal static string DoubleToString(double d)
        {
            if (d == 0) return d.ToString();
            if (d < 0.0001 || d > 1000)
                return d.ToString("0.############E+0", CultureInfo.InvariantCulture);
            else
                return d.ToString(CultureInfo.InvariantCulture);
        }

        public override string ToString()
        {
            return "Undefined";
        }

        internal virtual bool IsValid()
        {
            // Base rule: a species must be chosen and a value set. Kinds without species override
            // this.
            return (this.GetType() != typeof(ReactionExtent)) && (this.Species != null) && (!Double.IsNaN(Value));
        }

        internal abstract string StartString { get; }

        /// <summary>
        /// The text must match ExtentRegex with an Extent group and contain an 'Extent:' label, or
        /// ReactionEditorException is thrown. The dynamic parsers receive only the Extent group
        /// text, while every other kind receives the text after the label. An unrecognised keyword
        /// throws InvalidDataException.
        /// </summary>
        internal static ReactionExtent GeneralParse(String s, out bool speciesError)
        {
            Match MatchExtent = Globals.ExtentRegex.Match(s);
            if (!MatchExtent.Success || !MatchExtent.Groups["Extent"].Success)
                throw new ReactionEditorException("Unsupported extent token");

            // Figure out what extent is based on type section of ExtentRegex
            Match MatchDRateExtent  = Globals.DynamicRateExtentRegex.Match(MatchExtent.Groups["Extent"].Value);
            Match MatchDFracExtent = Globals.DynamicFractionExtentRegex.Match(MatchExtent.Groups["Extent"].Value);

            Regex exRegex = new Regex("Extent\\s*:\\s*", RegexOptions.IgnoreCase);
            Match freeExMatch = exRegex.Match(s);

            if (!freeExMatch.Success)
            {
                throw new ReactionEditorException("Unsupported extent token");
            }

            // Removes everything up to and including the label and the spaces after it, so 'Extent
            // : Fraction X = 0.5' becomes 'Fraction X = 0.5'.
            String prunedReaction = s.Remove(0, (freeExMatch.Length + freeExMatch.Index));
            Regex reactionRegex          = new Regex(@"\w+");
            Match matchReaction          = reactionRegex.Match(prunedReaction);
            if (!matchReaction.Success)
                throw new ReactionEditorException("Unsupported extent token"); 
            // The first word after the label selects the parser, but only when neither dynamic
            // pattern matched. Dynamic rate is tried before dynamic fraction.
            String reactionType = matchReaction.Value;

            // Figure out based on type
            if (MatchDRateExtent.Success)
            {
                return DynamicRateExtent.Parse(MatchExtent.Groups["Extent"].Value, out speciesError);
            }
            else if (MatchDFracExtent.Success)
            {
                return DynamicFractionExtent.Parse(MatchExtent.Groups["Extent"].Value, out speciesError);
            }
            else if (reactionType.Equals("Fraction", StringComparison.OrdinalIgnoreCase))      
                return FractionReactedExtent.Parse(prunedReaction, out speciesError);
            else if (reactionType.Equals("Equilibrium", StringComparison.OrdinalIgnoreCase))
                return EquilibriumExtent.Parse(prunedReaction, out speciesError);
            else if (reactionType.Equals("msFinalFraction", StringComparison.OrdinalIgnoreCase) || reactionType.Equals("mlFinalFraction", StringComparison.OrdinalIgnoreCase))
                return FinalFracExtent.Parse(prunedReaction, out speciesError);
            else if (reactionType.Equals("FinalConc", StringComparison.OrdinalIgnoreCase)  || reactionType.Equals("msFinalConc", StringComparison.OrdinalIgnoreCase)  || reactionType.Equals("mlFinalConc", StringComparison.OrdinalIgnoreCase))
                return FinalConcExtent.Parse(prunedReaction, out speciesError);
            else if (reactionType.Equals("mlRatio", StringComparison.OrdinalIgnoreCase)   || reactionType.Equals("msRatio", StringComparison.OrdinalIgnoreCase))
                return RatioExtent.Parse(prunedReaction, out speciesError);
            else if (reactionType.Equals("msFinalElemConc", StringComparison.OrdinalIgnoreCase) || reactionType.Equals("mlFinalElemConc", StringComparison.OrdinalIgnoreCase))
                return FinalElemConcExtent.Parse(prunedReaction, out speciesError);
            else if (reactionType.Equals("msFinalFlow", StringComparison.OrdinalIgnoreCase) || reactionType.Equals("mlFinalFlow", StringComparison.OrdinalIgnoreCase) || reactionType.Equals("msFlow", StringComparison.OrdinalIgnoreCase) || reactionType.Equals("mlFlow", StringComparison.OrdinalIgnoreCase))
                return FlowExtent.Parse(prunedReaction, out speciesError);
            else if (reactionType.Equals("SpCalc", StringComparison.OrdinalIgnoreCase))
                return SpCalcExtent.Parse(prunedReaction, out speciesError);
            else if (reactionType.Equals("UserCalc", StringComparison.OrdinalIgnoreCase))
                return UserCalcExtent.Parse(prunedReaction, out speciesError);
            else if (reactionType.Equals("SpModelProp", StringComparison.OrdinalIgnoreCase))
                return SpModelPropExtent.Parse(prunedReaction, out speciesError);
            else
                throw new InvalidDataException("Extent identifier '" + reactionType + "' not recognised.");
        }

        /// <summary>
        /// Kinds that convert units override this. By default the display form is the saved form.
        /// </summary>
        public virtual string ToDisplayString()
        {
            return this.ToString();
        }
    }
}
