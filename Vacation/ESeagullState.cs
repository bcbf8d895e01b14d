/*
 * Names the three states a seagull can be in.
 */
namespace Vacation
{
    public enum ESeagullState
    {
        Perched,
        Flying,
        Pecking,
    }
}
