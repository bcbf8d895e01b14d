/*
 * Ice cream cone guarded by the kid: picking it up is refused with a protest until the save flag
 * BeatDeiter exists, after which the normal pickup runs.
 */
using AdventureLib;

namespace Vacation
{
    public class IceCreamCone : InventoryItem
    {
        public IceCreamCone()
            : base("IceCreamCone")
        {
            Name = "Ice Cream Cone";
        }

        public override bool Pickup(PixelEngine.PixEntity entity)
        {
            if (!PixelEngine.PixSaveState.HasKey("BeatDeiter"))
            {
                IceCreamKid.Instance.SayText("Hey! Leave that alone!");
                return false;
            }
            return base.Pickup(entity);
        }
    }
}
