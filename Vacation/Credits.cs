/*
 * Runs the end credits as a seagull flight. When added, it places one TextCloud per credit line in
 * a rising-right trail beyond the seagull. It then chains FlyTo calls through ArriveAction so the
 * bird visits each cloud in order. After the last cloud, the bird flies far off and the game fades
 * out. Update squawks at random intervals and pushes the InGame state whenever FadeLevel reads 0.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PixelEngine;
using Microsoft.Xna.Framework;
using AdventureLib;

namespace Vacation
{
	public class Credits:PixObject
	{
		string[] credits = new string[]
		{
			"Vacation Vexation",
			"By Brarafen Software",
			"",
			"Programming/Art/Sound:",
			"Alex Carter",
			"",
			"Game Design:",
			"Alex Carter",
			"Dana Brooks",
			"",
			"Playtesting:",
			"Dana Brooks",
			"AmberFox",
			"Torvane",
			"Quiet Meadow",
			"Orbit42",
			"Lantern Drift",
			"Cobbleworks",
			"Mossfern",
			"Chris Walton",
			"Gearnest",
			"Sam Porter",
			"",
			"Font:",
			"Kenji Arai",
			"",
			"Thanks to the following\nFreesound users:",
			 "audiofan01",
			 "audiofan02",
			 "audiofan03",
			 "audiofan04",
			 "audiofan05",
			 "audiofan06",
			 "audiofan07",
			 "audiofan08",
			 "audiofan09",
			 "audiofan10",
			 "audiofan11",
			 "audiofan12",
			 "audiofan13",
			 "audiofan14",
			 "audiofan15",
			 "audiofan16",
			 "audiofan17",
			 "audiofan18",
			 "audiofan19",
			 "audiofan20",
			 "audiofan21",
		};

		List<TextCloud> clouds = new List<TextCloud>();
		PixSoundInstance music;

		int cloudPosition;

		public Credits()
		{}

		public override void AddedToGame()
		{
			base.AddedToGame();

			AddClouds();
			cloudPosition = 0;
			FlyToCloud();
		}

		public override void RemovedFromGame()
		{
			base.RemovedFromGame();

			if (music!=null)
			{
				music.Stop();
				music = null;
			}
		}

		void FlyToCloud()
		{
			// The target is 5 scaled pixels below the cloud's bounding box. Each arrival calls
			// SeagullArrived, which moves on to the next cloud.
			Seagull.Instance.FlyTo(new Vector2(clouds[cloudPosition].MidX,clouds[cloudPosition].BoundingBox.Bottom + PixGame.PixelScale * 5));
			Seagull.Instance.ArriveAction = SeagullArrived;
		}

		void SeagullArrived()
		{
			cloudPosition++;

			// cloudPosition equals the count only after the last cloud, so the bird leaves and the
			// fade starts exactly once.
			if (cloudPosition == clouds.Count)
			{
				Seagull.Instance.FlyTo(new Vector2(Seagull.Instance.X + 1000000,Seagull.Instance.Y));
				AdventureGameState.Instance.FadeOut(5);
			}
			else
			{
				FlyToCloud();
			}
		}

		public void AddClouds()
		{
			float x = Seagull.Instance.X;
			float y = Seagull.Instance.Y - PixGame.PixelScale * 200;

			foreach(string s in credits)
			{
				// Each cloud sits 75 scaled pixels plus a random extra further right than the one
				// before. A blank line gets an invisible cloud that still takes a slot, so the
				// bird still visits the gap.
				x += PixGame.PixelScale * 75 + PixGame.Random.Next(PixGame.PixelScale * 25);

				TextCloud cloud = new TextCloud(s);
				if (String.IsNullOrEmpty(s)) cloud.Visible = false;
				cloud.X = x;
				cloud.Y = y + PixGame.Random.Next(PixGame.PixelScale * 50);

				PixGame.Instance.Scene.AddObject(cloud);
				clouds.Add(cloud);
			}
		}

		float squawkSeconds;

		public override void Update(float secondsElapsed)
		{
			base.Update(secondsElapsed);

			squawkSeconds -= secondsElapsed;
			// squawkSeconds starts at 0, so the first update squawks. After that, the wait is 5
			// plus Random.Next(5) seconds.
			if (squawkSeconds < 0)
			{
				Seagull.Instance.Squack(true);
				squawkSeconds = 5 + PixGame.Random.Next(5);
			}

			if (AdventureGameState.Instance.FadeLevel == 0)
			{
				PixGame.Instance.PushGameState("InGame");
            }
		}
	}
}
