/*
 * Plays the opening cutscene. A car with the family drives past scrolling hills while a scripted
 * list of steps makes them talk. It then shows fading title credits, may wait for a controller
 * button, fades to black and switches to the "InGame" state. Start builds the scene and the
 * sequence, Update advances the sequence each frame and skips to "InGame" on any initial input,
 * and Stop silences the engine and pops the scene that Start pushed. Each passenger is added both
 * to the scene and to the car's Contents, so they bob with it.
 */
using Microsoft.Xna.Framework;
using PixelEngine;

namespace Vacation
{
    public class IntroScene : UIGameState
    {
        /// <summary>
        /// Created and pushed in Start, then popped and cleared in Stop.
        /// </summary>
        PixScene scene = null;
        IntroSpeaker brother;
        IntroSpeaker dad;
        /// <summary>
        /// Update calls this without a null check, so Start must run before the first Update.
        /// </summary>
        ScriptedSequence sequence = null;
        /// <summary>
        /// A looping engine sound whose volume follows the screen fade value in Update, so the
        /// sound rises and falls with the picture.
        /// </summary>
        PixSoundInstance carDrive;
        ScreenFade screenFade;
        FadeCredits introText;
        /// <summary>
        /// Created only when a controller is the primary input. The step that adds it and
        /// CheckPressStart test the same condition before using it.
        /// </summary>
        PixText pressStartText;

        public IntroScene()
            : base()
        {
            UpdateWhenPaused = false;
            DrawScene = true;

            Element = mainDock = new Dock();
            mainDock.Children.Add(new TouchButton("Interrupt") { HorizontalAlignment = EHorizontalAlignment.Right, VerticalAlignment = EVerticalAlignment.Bottom });
        }

        Dock mainDock;

        public override void Start()
        {
            base.Start();
            PixGame.Instance.BackgroundColor = new PixColor(41, 147, 200);

            scene = new PixPixelScene();
            PixGame.Instance.PushScene(scene);

            introText = new FadeCredits();
            // Credits sit at 10% of the screen width and 30% of its height. The press-start prompt
            // reuses this spot, and only appears after the credits are removed.
            introText.X = PixGame.Instance.ScreenWidth * 0.1f;
            introText.Y = PixGame.Instance.ScreenHeight * 0.3f;
            introText.ShowSeconds = 2;
            introText.Credits = new string[] { "Vacation Vexation", "A \"Quiet, Please!\" Game", "From Brarafen Software" };

            if (InputManager.UseControllerAsPrimaryInput())
            {
                // The prompt wording depends on the store. Any other controller platform gets a
                // generic "Press Start".
                if (AppStore.StoreType == EAppStore.PS3)
                    pressStartText = new PixText("Press 'O' Button to Start");
                else if (AppStore.StoreType == EAppStore.X360)
                    pressStartText = new PixText("Press 'A' Button to Start");
                else
                    pressStartText = new PixText("Press Start");

                pressStartText.DrawAbsolute = true;
                pressStartText.X = introText.X;
                pressStartText.Y = introText.Y;
            }

            ScrollingBackdrop back = new ScrollingBackdrop();
            back.Depth = 0.9f;
            back.Scale = PixGame.PixelScale;
            back.Image = PixGame.Instance.GetImage("Hills");
            // The hill strip spans the full screen width along the bottom edge. Its height is the
            // image height times PixelScale.
            back.ScreenRectangle = new Rectangle(0, PixGame.Instance.ScreenHeight - back.Image.Height * PixGame.PixelScale, PixGame.Instance.ScreenWidth, back.Image.Height * PixGame.PixelScale);
            back.DX = 50 * PixGame.PixelScale;
            scene.AddObject(back);

            // Only the wheel animation uses this speed. The car stays at X 0, and the sense of
            // driving comes from the backdrop scroll and the camera drift.
            const float CarSpeed = 50;

            Car car = new Car();
            car.X = 0;
            car.Y = PixGame.Instance.ScreenHeight - car.Height - PixGame.PixelScale * 16;
            scene.AddObject(car);

            CarWheel wheel = new CarWheel();
            wheel.X = car.X + PixGame.PixelScale * 8;
            // Both wheels sit 11 scaled pixels above the car's bottom edge, at 8 and 50 scaled
            // pixels from its left edge.
            wheel.Y = car.BoundingBox.Bottom - PixGame.PixelScale * 11;
            wheel.Depth = 0.3f;
            wheel.Animation.CurrentSequence.AnimationSpeed = CarSpeed;
            scene.AddObject(wheel);

            wheel = new CarWheel();
            wheel.X = car.X + PixGame.PixelScale * (8+42);
            wheel.Y = car.BoundingBox.Bottom - PixGame.PixelScale * 11;
            wheel.Depth = 0.3f;
            wheel.Animation.CurrentSequence.AnimationSpeed = CarSpeed;
            scene.AddObject(wheel);

            // The seat line is 14 scaled pixels below the car's top. Each passenger's Y subtracts
            // its own height from it, so every figure's bottom rests on that line.
            float carPointY = car.Y + PixGame.PixelScale * (3+11);

            PixDrawable layer = new PixDrawable("CarBackground");
            layer.Depth = 0.7f;
            layer.X = car.X + PixGame.PixelScale * (0+17);
            layer.Y = carPointY - layer.Height;
            scene.AddObject(layer);
            car.Contents.Add(layer);

            var girl = new IntroSpeaker();
            girl.Animation = new PixAnimation(PixGame.Instance.GetImage("GirlInCar"), PixGame.PixelScale * 7, PixGame.PixelScale * 8);
            girl.Animation.AddSequence("Sit", new[] { 0 }, 0, false);
            girl.Animation.AddSequence("Slouch", new[] { 1 }, 0, false);
            girl.Animation.PlaySequence("Sit");
            // Lifts the girl's speech bubble by 4 scaled pixels; her text is drawn yellow.
            girl.SpeechYOffset = PixGame.PixelScale * 4;
            girl.TextBubble.Text.Color = PixColor.Yellow;
            girl.X = car.X + PixGame.PixelScale * (0+19);
            girl.Y = carPointY - girl.Height;
            scene.AddObject(girl);
            car.Contents.Add(girl);

            brother = new IntroSpeaker();
            brother.Animation = new PixAnimation(PixGame.Instance.GetImage("BrotherInCar"), PixGame.PixelScale * 6, PixGame.PixelScale * 7);
            brother.Animation.AddSequence("Sit", new[] { 0 }, 0, false);
            brother.Animation.AddSequence("Talk", new[] { 1, 0, 1 }, 5, false);
            brother.Animation.PlaySequence("Sit");
            brother.SpeechXOffset = PixGame.PixelScale * 10;
            brother.Depth = 0.6f;
            // The brother is placed 6 scaled pixels right of the girl, and the dad 7 scaled pixels
            // right of the mom.
            brother.X = girl.X + PixGame.PixelScale * 6;
            brother.Y = carPointY - brother.Height;
            scene.AddObject(brother);
            car.Contents.Add(brother);

            PixDrawable mom = new PixDrawable("MomInCar");
            mom.X = car.X + PixGame.PixelScale * (3+28);
            mom.Y = carPointY - mom.Height;
            scene.AddObject(mom);
            car.Contents.Add(mom);

            dad = new IntroSpeaker();
            dad.Animation = new PixAnimation(PixGame.Instance.GetImage("DadInCar"), PixGame.PixelScale * 10, PixGame.PixelScale * 10);
            // A looping drive cycle in which frame 1 shows on two of its nine entries.
            dad.Animation.AddSequence("Drive", new[] { 0, 0, 0, 0, 1, 0, 0, 0, 1 }, 1, true);
            dad.Animation.PlaySequence("Drive");
            dad.SpeechXOffset = PixGame.PixelScale * 5;
            dad.Depth = 0.6f;
            dad.X = mom.X + PixGame.PixelScale * 7;
            dad.Y = carPointY - dad.Height;
            scene.AddObject(dad);
            car.Contents.Add(dad);

            screenFade = new ScreenFade(PixColor.Black, 0.01f);
            scene.AddObject(screenFade);

            carDrive = PixGame.Instance.StartSound("CarDrive", true);
            // The engine starts silent; Update then sets its volume from the fade value every
            // frame.
            carDrive.SetVolume(0);

            screenFade.FadeIn(1);

            PixGame.Instance.CameraY = 0;
            // The camera starts 20 scaled pixels to the right and drifts left at 2 scaled pixels
            // per CameraDX unit, until the press-start step stops it.
            PixGame.Instance.CameraX = PixGame.PixelScale * 20;
            PixGame.Instance.CameraDX = PixGame.PixelScale * -2;

            // Steps run in order. A step with StepLengthSeconds ends after that time, and a step
            // with FinishCheck ends when the check returns true. The opening pause plus the
            // dialogue steps add up to 3+4+4+4+7+4+1+5 = 32 seconds before the credits appear.
            sequence = new ScriptedSequence();
            sequence.Steps = new SequenceStep[] 
            {
                new SequenceStep() { StepLengthSeconds = 3 },
                new SequenceStep() 
                {
                    StartAction = () =>
                    {
                        brother.SayText("Are we there yet?");
                        brother.Animation.PlaySequence("Talk", 0, true);
                    },
                    StepLengthSeconds = 4
                },
                new SequenceStep() 
                {
                    StartAction = () =>
                    {
                        dad.SayText("No, not yet.");
                    },
                    StepLengthSeconds = 4
                },
                new SequenceStep() 
                {
                    StartAction = () =>
                    {
                        brother.SayText("How about now?");
                        brother.Animation.PlaySequence("Talk", 0, true);
                    },
                    StepLengthSeconds = 4
                },
                new SequenceStep() 
                {
                    StartAction = () =>
                    {
                        dad.SayText("No, not yet.");
                    },
                    StepLengthSeconds = 7
                },
                new SequenceStep() 
                {
                    StartAction = () =>
                    {
                        brother.SayText("Are we there yet?");
                        brother.Animation.PlaySequence("Talk", 0, true);
                    },
                    StepLengthSeconds = 4
                },
                new SequenceStep()
                {
                    StartAction = () =>
                    {
                        girl.Animation.PlaySequence("Slouch");
                    },
                    StepLengthSeconds = 1
                },
                new SequenceStep()
                {
                    StartAction = () =>
                    {
                        girl.SayText("<sigh>");
                    },
                    StepLengthSeconds = 5
                },
                new SequenceStep()
                {
                    StartAction = () =>
                    {
                        // This step has no time limit and ends only once the credits report
                        // Finished.
                        scene.AddObject(introText);
                    },
                    FinishCheck = (seq) => {return introText.Finished;}
                },
                new SequenceStep()
                {
                    StartAction = () =>
                    {
                        // Removes the credits, then gives one second of empty scene.
                        scene.RemoveObject(introText);
                    },
                    StepLengthSeconds = 1
                },
                new SequenceStep()
                {
                    StartAction = () =>
                    {
                        // With controller input, the camera halts and the prompt appears.
                        // Otherwise CheckPressStart returns true right away, so this step ends at
                        // once.
                        if (InputManager.UseControllerAsPrimaryInput())
                        {
                            PixGame.Instance.CameraDX = 0;
                            scene.AddObject(pressStartText);
                        }
                    },
                    FinishCheck = CheckPressStart
                },
                new SequenceStep()
                {
                    StartAction = () =>
                    {
                        // The fade lasts 2 seconds inside a 3-second step, so the screen is fully
                        // black before the state switch.
                        screenFade.FadeOut(2);
                    },
                    StepLengthSeconds = 3
                },
                new SequenceStep()
                {
                    StartAction = () =>
                    {
                        // The last step switches straight to the game state and has no length or
                        // check.
                        PixGame.Instance.SetGameState("InGame");
                    }
                }
            };

            sequence.Start();
        }

        /// <summary>
        /// Ends the press-start step. It returns true at once without controller input; with it, it
        /// returns true only on an initial press.
        /// </summary>
        bool CheckPressStart(ScriptedSequence sequence)
        {
            if (InputManager.UseControllerAsPrimaryInput())
            {
                if (InputManager.GetInitialInput())
                {
                    scene.RemoveObject(pressStartText);
                    // Clears the press after removing the prompt, so the same press is not read
                    // again as input.
                    InputManager.ClearPressed();
                    return true;
                }
                else
                    return false;
            }
            else
                return true;
        }

        public override void Stop()
        {
            base.Stop();

            if (carDrive != null)
                carDrive.Stop();

            // Clears pending input so a skipping press does not carry into the next state. It then
            // pops the scene pushed in Start.
            InputManager.ClearPressed();
            PixGame.Instance.PopScene();
            scene = null;
        }

        public override void Update(float secondsElapsed)
        {
            base.Update(secondsElapsed);
            // The sequence advances before the input test. Any initial input at any point skips
            // the rest of the intro.
            sequence.Update(secondsElapsed);

            if (InputManager.GetInitialInput())
                PixGame.Instance.SetGameState("InGame");
            else
                carDrive.SetVolume(screenFade.CurrentValue);
        }
    }

    public class IntroSpeaker : AdventureLib.Speaker
    {
        /// <summary>
        /// Always allows speech, so the scripted lines play regardless of other conditions.
        /// </summary>
        public override bool CanSpeak()
        {
            return true;
        }
    }
}
