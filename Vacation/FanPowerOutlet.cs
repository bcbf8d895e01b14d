/*
 * A wall outlet tied to the box fan: plugging it in or unplugging it also turns the BoxFan
 * instance on or off.
 */
using AdventureLib;

namespace Vacation {
	public class FanPowerOutlet : WallOutlet {

		public static FanPowerOutlet Instance { get; private set; }

		public FanPowerOutlet() {
			Instance = this;
		}

		/// <summary>
		/// BoxFan.Instance must already be set, so a BoxFan has to have been constructed first.
		/// </summary>
		public override void PlugIn() {
			base.PlugIn();
			BoxFan.Instance.TurnOn();
		}

		public override void Unplug() {
			base.Unplug();
			BoxFan.Instance.TurnOff();
		}

	}
}
