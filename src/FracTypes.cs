/*
 * The two bases for a fraction: by mass or by mole.
 */
namespace Reaction_Editor
{
    internal enum FracTypes
    {
        ByMass,
        ByMole
    }
}
