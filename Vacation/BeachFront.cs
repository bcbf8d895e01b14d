/*
 * Builds the beach-front room: a beach ball, a locked door, and a café table between two chairs
 * laid out left to right, each placed from the previous one's right edge. The two chess players
 * and their game are added unless act three has begun without the game being beaten. While act one
 * runs and the chess is not yet fixed, the first seated player is hidden and a standing version is
 * added in that player's place.
 */
using AdventureLib;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using PixelEngine;

namespace Vacation {
   public class BeachFront : MainStreetRoom {

      public BeachFront(string zone, int xOffset, int yOffset)
         : base(zone, xOffset, yOffset, "BeachFront") {

         AddLeftExit();
         AddRightExit();

         BeachBall ball = new BeachBall();
         ball.X = StartX + PixGame.PixelScale * 20;
         ball.FloorLevel = FloorMid;
         AddObject(ball, FloorMid);

         Door door = new LockedDoor();
         door.X = StartX + PixGame.PixelScale * 108;
         AddObject(door, FloorBack - PixGame.PixelScale * 2);

         // One floor line shared by both chairs, the table and, with small offsets, the seated
         // players.
         float chairFloor = FloorBack;

         SimpleObject chair = new SimpleObject("ChairLeft");
         chair.X = StartX + PixGame.PixelScale * 76;
         AddObject(chair, chairFloor);

         ChessPlayer player1 = null;

         // player2 and the ChessGame below use the same condition, so player1 is never null when
         // it is handed to the game.
         if (!PixSaveState.HasKey("ActThree") || PixSaveState.HasKey("BeatGame")) {
            player1 = new ChessPlayer("ChessPlayer1");
            player1.X = chair.X;
            AddObject(player1, chairFloor - PixGame.PixelScale);

            // The standing player is added one scaled pixel further left and three higher than the
            // seated one, at depth 0.7.
            if (PixSaveState.HasKey("ActOne") && !PixSaveState.HasKey("FixedChess")) {
               player1.Visible = false;

               ChessPlayerStanding player1Standing = new ChessPlayerStanding();
               player1Standing.Depth = 0.7f;
               player1Standing.X = chair.X - PixGame.PixelScale;
               AddObject(player1Standing, chairFloor - PixGame.PixelScale * 4);
            }
         }

         SimpleObject table = new SimpleObject("CafeTable");
         // Overlaps the left chair by one scaled pixel, and the right chair overlaps the table the
         // same way.
         table.X = chair.BoundingBox.Right - PixGame.PixelScale;
         AddObject(table, chairFloor);

         // The chair variable now holds the right chair, and player2 is positioned from it.
         chair = new SimpleObject("ChairRight");
         chair.X = table.BoundingBox.Right - PixGame.PixelScale;
         AddObject(chair, chairFloor);

         ChessPlayer player2;
         ChessGame chessGame;

         if (!PixSaveState.HasKey("ActThree") || PixSaveState.HasKey("BeatGame")) {
            player2 = new ChessPlayer("ChessPlayer2");
            player2.X = chair.X - PixGame.PixelScale * 3;
            AddObject(player2, chairFloor - PixGame.PixelScale);

            chessGame = new ChessGame();
            chessGame.Depth = 0.6f;
            chessGame.Player1 = player1;
            chessGame.Player2 = player2;
            chessGame.X = table.X + PixGame.PixelScale;
            // The board goes one scaled pixel right of and below the table's top-left, with both
            // players attached.
            AddObject(chessGame, table.Y + PixGame.PixelScale);
         }
      }
   }
}
