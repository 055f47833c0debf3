using System.ComponentModel;

namespace Reaction_Editor
{
    /// <summary>
    /// A fraction reacted at a rate, for dynamic mode: "Fraction A Rate = 0.5", with
    /// "Stabilised" after it when set. FractionReactedExtent.Parse reads it.
    /// </summary>
    internal class DynamicRateExtent : FractionReactedExtent
    {
        private bool _stabilised;

        public override ExtentTypes Type => ExtentTypes.DynamicRate;

        internal DynamicRateExtent(ReactionExtent original) : base(original)
        {
            if (original is DynamicRateExtent)
                _stabilised = ((DynamicRateExtent)original).Stabilised;
        }

        [DisplayName(@"Stabilised")]
        internal bool Stabilised
        {
            get { return _stabilised; }
            set
            {
                if (_stabilised == value) return;
                _stabilised = value;
                FireChanged();
            }
        }

        public override string ToString()
        {
            return "Fraction " + Species + " Rate = " + DoubleToString(Value) + (Stabilised ? " Stabilised" : "");
        }
    }
}
