using System.Collections.Generic;

namespace Reaction_Editor
{
    /// <summary>
    /// An individual phase of the species database, such as aqueous or organic liquid. Species
    /// carry its symbol in the last parentheses of their own symbol, e.g. "CuSO4(aq)".
    /// </summary>
    public class IPhase
    {
        /// <summary>
        /// The whole liquid phase, written "Liq". It is not read from the database, so the list
        /// holds it from the start and keeps it when cleared.
        /// </summary>
        public static readonly IPhase Liquid = new IPhase("Liquid", "Liq", Phases.Liquid);

        /// <summary>
        /// Keyed by symbol, case-sensitively.
        /// </summary>
        public static Dictionary<string, IPhase> PhaseList = new Dictionary<string, IPhase>() { { Liquid.Symbol, Liquid } };

        public IPhase(string name, string symbol, Phases phase)
        {
            Name = name;
            Symbol = symbol;
            Phase = phase;
        }

        public string Name { get; private set; }
        public string Symbol { get; private set; }
        public Phases Phase { get; private set; }

        /// <summary>
        /// A phase whose symbol is already listed is not added.
        /// </summary>
        public static bool AddIPhase(IPhase phase)
        {
            if (PhaseList.ContainsKey(phase.Symbol))
                return false;
            PhaseList.Add(phase.Symbol, phase);
            return true;
        }

        public static void ClearPhaseList()
        {
            PhaseList.Clear();
            PhaseList.Add(Liquid.Symbol, Liquid);
        }

        public override string ToString()
        {
            return Symbol;
        }
    }
}
