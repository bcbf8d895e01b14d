/*
 * Exposes a read-only Vector2 offset that each fishing line endpoint supplies.
 */
using Microsoft.Xna.Framework;

namespace Vacation
{
    public interface IFishingLineEndpoint
    {
        Vector2 Offset
        {
            get;
        }
    }
}
