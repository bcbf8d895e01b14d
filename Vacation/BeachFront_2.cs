/*
 * Builds the far end of the beach front. It sets the room's end-move limit 58 scaled pixels in and
 * places a trash can just inside that limit. The can holds the raft item or, later, a pizza box.
 * Two window sills each register a seagull perch. While act one runs and the chess is not yet
 * fixed, the seagull is placed pecking on the first sill with a chess piece beside it.
 */
using AdventureLib;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using PixelEngine;

namespace Vacation {
   public class BeachFront_2 : PierRoom {

      public BeachFront_2(string zone, int xOffset, int yOffset)
         : base(zone, xOffset, yOffset, "BeachFront-2") {

         EndMoveX = StartX + PixGame.PixelScale * 58;
         BackgroundColor = new PixColor(41, 147, 200);

         AddLeftExit();

         Trashcan trash = new Trashcan();
         // The can's right edge sits two scaled pixels left of EndMoveX.
         trash.X = EndMoveX - trash.Width - PixGame.PixelScale * 2;
         AddObject(trash, FloorMid);

         // The raft item comes first. The pizza box appears only once the raft is patched, act two
         // has begun and no painting has been hung, so it is not offered again after it has been
         // used.
         if (!PixSaveState.HasKey("PatchedRaft")) {
            trash.AddItem(new RaftItem(), true);
         } else if (PixSaveState.HasKey("ActTwo") && !PixSaveState.HasKey("HungPainting")) {
            trash.AddItem(new PizzaBox(), true);
         }

         SimpleObject sill = new SimpleObject("WindowSill");
         sill.X = StartX + PixGame.PixelScale * 71;
         sill.Y = StartY + PixGame.PixelScale * 34;
         AddObject(sill);
         // The perch point is five scaled pixels right of the sill's left edge and one below its
         // top.
         Seagull.AddPerch(new Vector2(sill.X + PixGame.PixelScale * 5, sill.Y + PixGame.PixelScale));

         if (PixSaveState.HasKey("ActOne") && !PixSaveState.HasKey("FixedChess")) {
            Seagull seagull = Seagull.Instance;
            seagull.X = sill.X + PixGame.PixelScale * 2;
            // The gull's bottom edge is placed one scaled pixel below the sill's top, the same
            // height as the perch point.
            seagull.Y = sill.Y + PixGame.PixelScale - seagull.Height;
            seagull.Peck();

            ChessPiece chessPiece = new ChessPiece();
            chessPiece.Depth = seagull.Depth - 0.01f;
            chessPiece.X = seagull.X + PixGame.PixelScale * 6;
            // The piece shares that floor line and is drawn 0.01 below the gull's depth, six
            // scaled pixels to its right.
            chessPiece.FloorLevel = sill.Y + PixGame.PixelScale;
            AddObject(chessPiece, chessPiece.FloorLevel);
         }

         sill = new SimpleObject("WindowSill");
         sill.X = StartX + PixGame.PixelScale * 98;
         sill.Y = StartY + PixGame.PixelScale * 34;
         AddObject(sill);
         Seagull.AddPerch(new Vector2(sill.X + PixGame.PixelScale * 5, sill.Y + PixGame.PixelScale));
      }
   }
}
