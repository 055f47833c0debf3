/*
 * The two bases for a ratio: molar or mass.
 */
namespace Reaction_Editor
{
    public enum RatioTypes
    {
        Molar,
        Mass
    }
}
