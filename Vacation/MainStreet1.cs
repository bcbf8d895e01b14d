/*
 * Street room with a gallery sign that doubles as a seagull perch, a lost-and-found sign shown
 * until ActTwo, and a one-time remark on entry after ActTwo.
 */
using AdventureLib;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using PixelEngine;

namespace Vacation
{
    public class MainStreet1 : MainStreetRoom
    {
        public MainStreet1(string zone, int xOffset, int yOffset)
            : base(zone, xOffset, yOffset, "MainStreet1")
        {
            AddLeftExit();
            AddRightExit();

            SimpleObject sign = new SimpleObject("GallerySign");
            sign.X = StartX + PixGame.PixelScale * 7;
            AddObject(sign, FloorBack - PixGame.PixelScale * 19);
            // The perch point is five units right of the sign's X and one unit below its Y, so it
            // follows the sign's placement.
            Seagull.AddPerch(new Vector2(sign.X + (PixGame.PixelScale * 5), sign.Y + PixGame.PixelScale));

            if (!PixSaveState.HasKey("ActTwo"))
            {
                SimpleObject lfSign = new SimpleObject("LostAndFoundSign");
                lfSign.X = StartX + PixGame.PixelScale * 18;
                AddObject(lfSign, FloorBack - PixGame.PixelScale * 4);
            }
        }

        public override void Start()
        {
            base.Start();

            if (PixSaveState.HasKey("ActTwo") && !PixSaveState.HasKey("MentionedGallery"))
            {
                AdventureGameState.Instance.Player.SayText("It looks like the gallery\nis open now.");
                // Saving MentionedGallery makes the remark play once; later Start calls skip it.
                PixSaveState.SetBool("MentionedGallery", true);
            }
        }
    }
}
