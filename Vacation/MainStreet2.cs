/*
 * Builds the hotel-front street from save keys: a hot dog stand between ActTwo and ActThree, ice
 * cream props in ActThree, and either the gum girl, loose gum or nothing on the bench once Intro
 * is saved. Before Intro is saved it stages the opening scene instead: family speakers, a perched
 * seagull, and a ScriptedSequence whose last step saves Intro and switches to the InGame state, so
 * the next construction takes the other branch. SwapGirlForGum uses the fields kept from
 * construction to remove the girl and bubble and leave gum.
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
    public class MainStreet2 : MainStreetRoom
    {
        /// <summary>
        /// Kept as fields so SwapGirlForGum can reach them after construction; gumGirl and bubble
        /// are assigned only in the branch where Intro is saved and TowelInPlace is not.
        /// </summary>
        InteractableEntity gumGirl = null;
        Bench bench = null;
        GumBubble bubble = null;

        public MainStreet2(string zone, int xOffset, int yOffset) : 
            base(zone, xOffset, yOffset, "MainStreet2")
        {
            AddLeftExit();

            if (PixSaveState.HasKey("ActTwo") && !PixSaveState.HasKey("ActThree"))
            {
                SimpleObject cart = new SimpleObject("HotDogCart");
                cart.X = StartX + (PixGame.PixelScale * 10);
                AddObject(cart, FloorMid);

                SimpleObject umbrella = new SimpleObject("HotDogUmbrella");
                umbrella.Depth = 0.6f;
                umbrella.X = cart.X + PixGame.PixelScale * 4;
                AddObject(umbrella, cart.Y + PixGame.PixelScale);

                HotDogCartOwner owner = new HotDogCartOwner();
                owner.X = cart.X + (PixGame.PixelScale * 3);
                owner.Depth = 0.7f;
                AddObject(owner, FloorBack);

                KetchupBox ketchupBox = new KetchupBox();
                ketchupBox.X = cart.X + PixGame.PixelScale * 12;
                AddObject(ketchupBox, cart.Y + PixGame.PixelScale);
                
                MustardBox mustardBox = new MustardBox();
                // Right-aligns the mustard box two units inside the cart's right edge.
                mustardBox.X = cart.BoundingBox.Right - mustardBox.Width - (PixGame.PixelScale * 2);
                AddObject(mustardBox, cart.Y + PixGame.PixelScale);
            }

            SimpleObject sign = new SimpleObject("HotelSign");
            sign.Depth = 0.8f;
            sign.X = StartX + (PixGame.PixelScale * 38);
            AddObject(sign, FloorBack - (PixGame.PixelScale * 22));

            // The returned perch index is what the intro branch uses to seat the seagull on this
            // sign.
            int perchIndex = Seagull.AddPerch(new Vector2(sign.MidX, sign.Y + PixGame.PixelScale));

            bench = new Bench();
            bench.Depth = 0.7f;
            bench.X = StartX + (PixGame.PixelScale * 74);
            AddObject(bench, FloorMid);

            Door d = new LockedDoor();
            d.X = StartX + (PixGame.PixelScale * 105);
            AddObject(d, FloorBack);

            // An invisible, collidable 5-by-10-unit entity flush with the room's right end, named
            // Gate so it can be looked at.
            InteractableEntity end = new InteractableEntity();
            end.CollisionEnabled = true;
            end.Visible = false;
            end.SrcRectangle = new Rectangle(0, 0, 5 * PixGame.PixelScale, 10 * PixGame.PixelScale);
            end.X = EndX - end.Width;
            end.Name = "Gate";
            end.LookAtString = "It is supposed to be decorative,\nbut it makes the beach look\nlike a prison...";
            AddObject(end, FloorMid);

            if (PixSaveState.HasKey("ActThree"))
            {
                // Kid and ice cream are checked separately, so either can remain after the other
                // is gone.
                if (!PixSaveState.HasKey("BeatDeiter"))
                {
                    IceCreamKid kid = new IceCreamKid();
                    kid.X = bench.X + PixGame.PixelScale;
                    AddObject(kid, bench.BoundingBox.Bottom);
                }

                if (!PixSaveState.HasKey("BrotherHasIceCream"))
                {
                    ItemContainer iceCreamHolder = new ItemContainer();
                    iceCreamHolder.Image = PixGame.Instance.GetImage("IceCreamHolder");
                    iceCreamHolder.Open = true;
                    iceCreamHolder.Depth = 0.65f;
                    iceCreamHolder.X = bench.X + PixGame.PixelScale * 7;
                    AddObject(iceCreamHolder, bench.BoundingBox.Bottom - PixGame.PixelScale * 3);
                    // The container is left open and given the cone once, at construction.
                    iceCreamHolder.AddItem(new IceCreamCone(), true);
                }
            }

            if (PixSaveState.HasKey("Intro"))
            {
                if (!PixSaveState.HasKey("TowelInPlace"))
                {
                    gumGirl = new InteractableEntity();
                    gumGirl.Animation = new PixAnimation(
                        PixGame.Instance.GetImage("GumGirl"),
                            7 * PixGame.PixelScale, 13 * PixGame.PixelScale);
                    // Ten frame entries drawn from frames 0 and 1 of the 7-by-13-unit cells.
                    gumGirl.Animation.AddSequence("Sit", new int[] { 0, 1, 0, 0, 0, 1, 0, 0, 1, 1 }, 1.0f, true);
                    gumGirl.Animation.PlaySequence("Sit");
                    gumGirl.Depth = 0.65f;
                    gumGirl.X = bench.X + (PixGame.PixelScale * 2);
                    gumGirl.Name = "Girl";
                    gumGirl.LookAtString = "She's really giving\nthat gum a workout.";
                    AddObject(gumGirl, bench.BoundingBox.Bottom);

                    bubble = new GumBubble();
                    bubble.X = gumGirl.X - PixGame.PixelScale;
                    // One unit left of the girl's X and one unit below her Y.
                    bubble.Y = gumGirl.Y + PixGame.PixelScale;
                    AddObject(bubble);
                }
                else
                {
                    if (!PixSaveState.HasKey("PatchedRaft"))
                    {
                        // With the towel in place the girl is gone, and the gum stays on the bench
                        // until PatchedRaft is saved.
                        bench.AddItem(new Gum(), true);
                    }
                }
            }
            else
            {
                Seagull seagull = Seagull.Instance;
                // The seagull is pinned to the hotel sign perch and grounded until the fourth
                // sequence step lets it fly.
                seagull.Perch(perchIndex);
                seagull.CanFly = false;
                seagull.SetShitSeconds(10.0f);

                Speaker dad = new Speaker();
                dad.Image = PixGame.Instance.GetImage("DadInFrontOfHotel");
                dad.X = StartX + (PixGame.PixelScale * 40);
                AddObject(dad, FloorMid);

                Speaker mom = new Speaker();
                mom.Image = PixGame.Instance.GetImage("MomInFrontOfHotel");
                mom.X = dad.X - (PixGame.PixelScale * 10);
                AddObject(mom, FloorMid);

                Speaker bro = new Speaker();
                bro.Image = PixGame.Instance.GetImage("BrotherInFrontOfHotel");
                bro.X = dad.X + (PixGame.PixelScale * 12);
                AddObject(bro, FloorMid);

                ScriptedSequence seq = new ScriptedSequence();
                // Step lengths are 2, 4, 6, 4 and 3 seconds before the final step, 19 seconds in
                // all; the 2-second fade fits inside its 3-second step.
                seq.Steps = new SequenceStep[]
                {
                    new SequenceStep() {
                        StepLengthSeconds = 2.0f,
                    },
                    new SequenceStep() {
                        StartAction = delegate() {
                            dad.SayText("Ok everyone, we're here!");
                        },
                        StepLengthSeconds = 4.0f
                    },
                    new SequenceStep() {
                        StartAction = delegate() {
                            dad.SayText("This is going to be\nour best vacation yet!");
                        },
                        StepLengthSeconds = 6.0f
                    },
                    new SequenceStep() {
                        StartAction = delegate() {
                            seagull.CanFly = true;
                            seagull.FlyToNewPerch();
                            AdventureGameState.Instance.Player.SayText("<giggle>");
                        },
                        StepLengthSeconds = 4.0f
                    },
                    new SequenceStep() {
                        StartAction = delegate() {
                            AdventureGameState.Instance.FadeOut(2.0f);
                        },
                        StepLengthSeconds = 3.0f
                    },
                    new SequenceStep() {
                        StartAction = delegate() {
                            // Saving Intro before the state change makes later builds of this room
                            // skip the intro and use the Intro-saved branch.
                            PixSaveState.SetBool("Intro", true);
                            PixGame.Instance.SetGameState("InGame");
                        }
                    }
                };

                // The sequence goes to the scene rather than through AddObject.
                PixGame.Instance.Scene.AddObject(seq);
            }

        }

        public void SwapGirlForGum()
        {
            // Removes the girl and bubble placed by the constructor and puts gum on the bench, the
            // same state a later build produces when TowelInPlace is saved and PatchedRaft is not.
            RemoveObject(gumGirl);
            RemoveObject(bubble);
            bench.AddItem(new Gum(), true);
        }
    }
}
