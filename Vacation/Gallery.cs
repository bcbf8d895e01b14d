using AdventureLib;
using PixelEngine;

namespace Vacation
{
    /// <summary>
    /// The abstract art gallery, open from act two. Its door is on the right. The empty spot takes
    /// the player's painting; the owner is placed by InGame and by the empty spot itself.
    /// </summary>
    public class Gallery : IndoorRoom
    {
        public Gallery(string zone, int xOffset, int yOffset)
            : base(zone, xOffset, yOffset, "Gallery")
        {
            ArtPainting painting = new ArtPainting("ArtPainting1");
            painting.X = StartX + PixGame.PixelScale * 12;
            AddObject(painting, StartY + PixGame.PixelScale * 22);

            painting = new ArtPainting("ArtPainting2");
            painting.X = StartX + PixGame.PixelScale * 36;
            AddObject(painting, StartY + PixGame.PixelScale * 22);

            // Hidden until the painting is hung, but it can still take the pizza box.
            EmptyPainting empty = new EmptyPainting();
            empty.X = StartX + PixGame.PixelScale * 60;
            AddObject(empty, StartY + PixGame.PixelScale * 22);

            ArtPodium podium = new ArtPodium();
            podium.X = StartX + PixGame.PixelScale * 88;
            AddObject(podium, FloorBack);
            // The podium must be in the room before anything is put on it.
            podium.AddItem(new Sculpture(), true);
        }
    }
}
