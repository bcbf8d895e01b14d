/*
 * Starts the game: sizes the screen through the host, builds the game at that size, hands it to
 * the host, then pumps system events and host updates forever.
 */
using PixelEngine;
using Sce.PlayStation.Core;
using Sce.PlayStation.Core.Audio;
using Sce.PlayStation.Core.Graphics;
using System;

namespace Vacation {
	public class AppMain {
		private static void Main(string[] args) {
			int gameWidth = 0;
			int gameHeight = 0;

			PSMHost hostInstance = new PSMHost();
	
			// The sizes are passed by ref so this call can set them before the game is built from
			// them.
			hostInstance.SetScreenScale(960, ref gameWidth, ref gameHeight);

			VacationGame gameInstance = new VacationGame (gameWidth, gameHeight, true, false);
			
			hostInstance.StartGame(gameInstance);

			// The loop has no exit; each pass checks system events before updating the host.
			while (true) {
				//EVENTS ---------
				Sce.PlayStation.Core.Environment.SystemEvents.CheckEvents();
				//UPDATE -----
				hostInstance.Update();
			}
		}
	}
}
