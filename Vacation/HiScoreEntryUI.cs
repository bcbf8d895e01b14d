/*
 * Screen for entering three initials after a new hi score, built from arcade-font text blocks.
 * Start must be called to reset the slots before input is handled. MenuUp and MenuDown cycle the
 * current letter from A to Z, and ArcadeButton1 locks it in, calling FinishAction after the third.
 * Initials then reads the first character of each slot.
 */
using System;
using PixelEngine;
using Microsoft.Xna.Framework;

namespace Vacation
{
    public class HiScoreEntryUI : VerticalStack
    {
        ArcadeTextBlock[] initialBlocks;

        public Action FinishAction
        {
            get { return finishAction; }
            set { finishAction = value; }
        }
        Action finishAction;

        /// <summary>
        /// Blank slots contribute a space, so the result is complete only after all three letters
        /// are confirmed.
        /// </summary>
        public string Initials
        {
            get
            {
                string ret = "";

                for (int i = 0; i < 3; ++i)
                {
                    ret += initialBlocks[i].Text[0];
                }

                return ret;
            }
        }

        public HiScoreEntryUI()
        {
            Children.Add(new ArcadeTextBlock("\n\nNew Hi Score!") { HorizontalAlignment = EHorizontalAlignment.Center });
            Children.Add(new ArcadeTextBlock("\n\nPlease enter your initials") { HorizontalAlignment = EHorizontalAlignment.Center });

            var hStack = new HorizontalStack();
            hStack.HorizontalAlignment = EHorizontalAlignment.Center;
            hStack.VerticalPadding = ArcadeGameState.ArcadePixelScale * 10;

            Children.Add(hStack);

            initialBlocks = new ArcadeTextBlock[3];

            for (int i = 0; i < 3; ++i)
            {
                initialBlocks[i] = new ArcadeTextBlock(" ");
                initialBlocks[i].HorizontalPadding = ArcadeGameState.ArcadePixelScale * 3;

                hStack.Children.Add(initialBlocks[i]);
            }
        }

        /// <summary>
        /// The first slot shows A and the others are blank, ready for the first letter.
        /// </summary>
        public void Start()
        {
            for (int i = 0; i < 3; ++i)
            {
                initialBlocks[i].Text = i == 0 ? "A" : " ";
            }

            letterIndex = 0;
        }

        int letterIndex = 0;

        public override void HandleInput(PixInputManager inputManager)
        {
            base.HandleInput(inputManager);

            if (inputManager.WasClicked("ArcadeButton1"))
            {
                PixGame.Instance.PlaySound("DefaultItem");
                letterIndex++;

                // After the third confirmation FinishAction runs and the method returns, so
                // letterIndex never indexes past the array; otherwise the next slot starts at A.
                if (letterIndex == 3)
                {
                    FinishAction();
                    return;
                }
                else
                    initialBlocks[letterIndex].Text = "A";
            }
            else if (inputManager.WasClicked("MenuDown"))
            {
                // MenuDown steps forward in the alphabet, wrapping Z to A.
                char curr = initialBlocks[letterIndex].Text[0];
                curr++;
                if (curr > 'Z')
                    curr = 'A';
                initialBlocks[letterIndex].Text = ""+curr;

                PixGame.Instance.PlaySound("DefaultItem");
            }
            else if (inputManager.WasClicked("MenuUp"))
            {
                // MenuUp steps backward, wrapping A to Z.
                char curr = initialBlocks[letterIndex].Text[0];
                curr--;
                if (curr < 'A')
                    curr = 'Z';

                initialBlocks[letterIndex].Text = ""+curr;

                PixGame.Instance.PlaySound("DefaultItem");
            }
        }
    }



    /// <summary>
    /// Text block in the Bitfont font, scaled by the arcade pixel scale.
    /// </summary>
    public class ArcadeTextBlock : TextBlock
    {
        public ArcadeTextBlock() : base()
        {
            Font = PixGame.Instance.GetFont("Bitfont");
            FontScale = ArcadeGameState.ArcadePixelScale;
        }

        public ArcadeTextBlock(string text) : this()
        {
            Text = text;
        }
    }
}
