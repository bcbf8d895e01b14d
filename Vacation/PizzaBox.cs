/*
 * Pizza box that turns into a "painting" when condiment packets are used on it. Each packet fills
 * the first empty sauce layer by recording its image name and loading the image, and Draw paints
 * the layers with the box. Once layer one exists, the item's name changes.
 */
using PixelEngine;
using AdventureLib;

namespace Vacation
{
    public class PizzaBox : InventoryItem
    {
        PixImage layer1Image;
        public PixImage Layer1Image
        {
            get { return layer1Image; }
            private set { layer1Image = value; }
        }

        PixImage layer2Image;
        public PixImage Layer2Image
        {
            get { return layer2Image; }
            private set { layer2Image = value; }
        }

        string layer1;
        public string Layer1
        {
            get { return layer1; }
            private set { layer1 = value; }
        }

        string layer2;
        public string Layer2
        {
            get { return layer2; }
            private set { layer2 = value; }
        }

        public override string Name
        {
            get
            {
                if (Layer1Image != null)
                    return "\"Painting\"";
                else return "Pizza Box";
            }
        }

        public PizzaBox()
            : base("PizzaBoxAsItem")
        {
            IsItemInteractable = true;
            Depth = 0.35f;
        }

        public override string GetItemInteractText(InventoryItem item)
        {
            // Only ketchup and mustard get a prompt. Other condiment packets pass CanItemInteract
            // but get null text here.
            if (item is KetchupPacket)
                return "Spray Ketchup on Pizza Box";
            else if (item is MustardPacket)
                return "Spray Mustard on Pizza Box";
            else return null;
        }

        public override bool CanItemInteract(InventoryItem item)
        {
            return item is CondimentPacket;
        }

        public override void ItemInteract(InventoryItem item)
        {
            // When both layers are full, the box refuses and the player keeps the packet.
            if (Layer2 != null)
            {
                AdventureGameState.Instance.Player.SayText("I don't need\nany more.");
                return;
            }

            // The first sauce goes into layer 1, whatever its kind.
            if (Layer1 == null)
            {
                if (item is KetchupPacket)
                    Layer1 = "PizzaKetchup";
                if (item is MustardPacket)
                    Layer1 = "PizzaMustard";
                Layer1Image = PixGame.Instance.GetImage(Layer1);
            }
            else
            {
                // Layer 2 must differ from layer 1, so only ketchup then mustard, or mustard then
                // ketchup, can fill both. Repeating the first sauce is refused and the packet is
                // kept.
                if (item is KetchupPacket)
                {
                    if (Layer1 == "PizzaKetchup")
                    {
                        AdventureGameState.Instance.Player.SayText("I've already added\nsome ketchup.");
                        return;
                    }
                    Layer2 = "PizzaKetchup";
                }

                if (item is MustardPacket)
                {
                    if (Layer1 == "PizzaMustard")
                    {
                        AdventureGameState.Instance.Player.SayText("I've already added\nsome mustard.");
                        return;
                    }
                    Layer2 = "PizzaMustard";
                }
                Layer2Image = PixGame.Instance.GetImage(Layer2);
                
            }

            // Reached only after a layer was added: emits ten splash particles at the box centre,
            // tinted by the packet, at a depth below both layers, then uses up the packet.
            for (int i = 0; i < 10; i++)
                InGame.Instance.PixelParticleSystem.Emit("WaterSplash", MidX, MidY, 0, 0, Depth - 0.03f, (item as CondimentPacket).SplatColor);
            PixGame.Instance.PlaySound("Splat", Volume);
            AdventureGameState.Instance.Player.Item = null;
        }

        public override void Draw()
        {
            base.Draw();
            // Layers are drawn at depths 0.01 and 0.02 below the box's depth, so each has its own
            // fixed offset from the box.
            if (Layer1Image != null)
                Scene.DrawImage(Layer1Image, X, Y, Depth - 0.01f);
            if (Layer2Image != null)
                Scene.DrawImage(Layer2Image, X, Y, Depth - 0.02f);
        }
    }
}
