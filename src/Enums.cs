/*
 * Shared enumerations used across the editor, plus one delegate type.
 */
using System;

namespace Reaction_Editor
{
    /// <summary>
    /// Extent controls put these values into their basis combos and cast the selection back to
    /// Basis.
    /// </summary>
    public enum Basis
    {
        Molar,
        Mass
    }

    public enum ExtentTypes
    {
        FractionReacted,
        AmountReacted,
        Ratio,
        Equilibrium,
        FinalConc,
        FinalConcIPhase,
        FinalFrac,
        FinalFlow,
        FinalElemConc,
        FinalElemConcIPhase,
        UserCalc,
        SpCalc,
        DynamicRate,
        DynamicFraction,
        SpModelProp
    }

    public enum MessageType
    {
        Error,
        Warning,
        Note
    }

    public enum OtherReactionType
    {
        Source,
        Sink,
        HeatExchange
    }

    public enum Phases
    {
        Solid,
        Liquid,
        Gas
    }

    /// <summary>
    /// RxnDirections and TPConditions have no access modifier, so they are internal, unlike the
    /// public enums here.
    /// </summary>
    enum RxnDirections
    {
        Forward,
        Equilibrium
    }

    public enum RxnStatuses
    {
        OK,
        Imbalanced,
        Invalid
    }

    enum TPConditions
    {
        Feed,
        Product,
        Standard,
        Custom
    }

    public delegate void StringHandler(string dir, string[] args);
}
