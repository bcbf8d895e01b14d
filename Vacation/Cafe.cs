/*
 * Builds the cafe interior in its constructor. Each object is placed at a fixed horizontal offset
 * from StartX, measured in PixGame.PixelScale units, or is chained off an earlier object's X or
 * bounding box, and is then added on a floor line. Save-state keys decide which characters and
 * props are created, so the room's contents reflect progress at the moment it is constructed. The
 * cook is the one object handed to the scene directly rather than through AddObject, with its room
 * and wander limits set by hand.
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
    public class Cafe : IndoorRoom
    {
        public Cafe(string zone, int xOffset, int yOffset)
            : base(zone, xOffset, yOffset, "Cafe")
        {
            SimpleObject storage = new SimpleObject("CafeStorage");
            storage.X = StartX + PixGame.PixelScale * 17;
            storage.CollisionPriority = 0.1f;
            AddObject(storage, FloorBack);

            CleaningSolution cs = new CleaningSolution();
            // Placed one pixel-scale unit right of the storage's X and one unit below its Y, so it
            // moves with the storage if that offset changes.
            cs.X = storage.X + PixGame.PixelScale;
            AddObject(cs, storage.Y + PixGame.PixelScale);

            SimpleObject chair = new SimpleObject("ChairLeft");
            chair.X = StartX + PixGame.PixelScale * 29;
            AddObject(chair, FloorMid);

            SimpleObject table = new SimpleObject("CafeTable");
            // Starting one unit left of the chair's right edge makes the two sprites overlap by
            // one pixel-scale unit, so the table sits flush against the chair.
            table.X = chair.BoundingBox.Right - PixGame.PixelScale;
            AddObject(table, FloorMid);

            // The cafe lady and her bowl are created only until the ActOne key is saved.
            if (!PixSaveState.HasKey("ActOne"))
            {
                CafeLady cl = new CafeLady();
                cl.X = chair.X;
                AddObject(cl, FloorBack - 2 * PixGame.PixelScale);

                SimpleObject bowl = new SimpleObject("CafeBowl");
                bowl.Depth = 0.7f;
                bowl.X = table.X;
                AddObject(bowl, table.Y + PixGame.PixelScale);
            }

            // The clerk appears only after ActThree is saved and before BeatGame is.
            if (PixSaveState.HasKey("ActThree") && !PixSaveState.HasKey("BeatGame"))
            {
                HotelClerkInCafe cl = new HotelClerkInCafe();
                cl.X = chair.X + PixGame.PixelScale;
                AddObject(cl, FloorMid);
            }

            // Reuses the table and chair variables for the second table group; the first
            // objects are already added.
            table = new SimpleObject("CafeTable");
            table.X = StartX + PixGame.PixelScale * 54;
            AddObject(table, FloorMid);

            InteractableEntity flowers = new InteractableEntity("Flowers");
            flowers.Name = "Flowers";
            flowers.LookAtString = "Pretty.";
            flowers.X = table.X + PixGame.PixelScale * 2;
            AddObject(flowers, table.Y + PixGame.PixelScale);

            chair = new SimpleObject("ChairRight");
            chair.X = table.BoundingBox.Right - PixGame.PixelScale;
            AddObject(chair, FloorMid);

            SimpleObject painting = new SimpleObject("PaintingBeach");
            painting.X = StartX + (PixGame.PixelScale * 40);
            AddObject(painting, StartY + PixGame.PixelScale * 23);

            BoxFan fan = new BoxFan();
            fan.X = StartX + PixGame.PixelScale * 45;
            AddObject(fan, FloorBack);

            CafeCupboard cupboard = new CafeCupboard();
            cupboard.X = StartX + PixGame.PixelScale * 3;
            AddObject(cupboard, FloorBack);

            FanPowerOutlet outlet = new FanPowerOutlet();
            outlet.X = StartX + PixGame.PixelScale * 4;
            outlet.Depth = 0.7f;
            AddObject(outlet, FloorBack);

            CounterDoor door = new CounterDoor();
            door.X = StartX + 71 * PixGame.PixelScale;
            AddObject(door, FloorMid);

            SimpleObject counter = new SimpleObject("CafeCounter");
            counter.X = door.BoundingBox.Right - PixGame.PixelScale;
            counter.Depth = 0.7f;
            AddObject(counter, FloorMid);
            
            // Four stools start two units past the counter's X and step ten units each, landing at
            // counter.X plus 2, 12, 22 and 32 units.
            float stoolX = counter.X + PixGame.PixelScale * 2;
            float stoolSpacing = PixGame.PixelScale * 10;
            SimpleObject stool = new SimpleObject("CafeStool");
            stool.X = stoolX;
            AddObject(stool, FloorMid);
            stoolX += stoolSpacing;

            stool = new SimpleObject("CafeStool");
            stool.X = stoolX;
            AddObject(stool, FloorMid);
            stoolX += stoolSpacing;

            stool = new SimpleObject("CafeStool");
            stool.X = stoolX;
            AddObject(stool, FloorMid);
            stoolX += stoolSpacing;

            stool = new SimpleObject("CafeStool");
            stool.X = stoolX;
            AddObject(stool, FloorMid);

            SodaMachine sm = new SodaMachine();
            sm.X = door.X + PixGame.PixelScale * 35;
            AddObject(sm, counter.Y);

            if (!PixSaveState.HasKey("HaveTokens"))
            {
                SodaCup cup = new SodaCup();
                // Nine units left of the soda machine and one unit below counter.Y, and only while
                // HaveTokens is unsaved.
                cup.X = sm.X - PixGame.PixelScale * 9;
                cup.Gravity = 0.0f;
                AddObject(cup, counter.Y + PixGame.PixelScale);
            }


            Cook c = new Cook();
            c.X = counter.X + PixGame.PixelScale * 30;
            // The wander range is inset by one cook width at each end, from the door's X plus that
            // width to the counter's right edge minus it.
            c.WanderStartX = door.X + c.Width;
            c.WanderEndX = counter.BoundingBox.Right - c.Width;
            c.Y = FloorBack - c.Height;
            c.Room = this;
            // Added straight to the scene, so Room and Y are set above instead of by AddObject; Y
            // puts the cook's bottom on FloorBack.
            PixGame.Instance.Scene.AddObject(c);
        }
    }
}
