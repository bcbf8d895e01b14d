/*
 * Slides a cupboard four pixel units right and back each time the player uses it. Each move
 * toggles its collision priority between 0.6 and 0.4 and re-registers it with its scene.
 */
using AdventureLib;
using PixelEngine;
using Microsoft.Xna.Framework;

namespace Vacation
{
	public class CafeCupboard : InteractableEntity
	{
		private bool moved = false;

    public CafeCupboard ()
    {
			Image = PixGame.Instance.GetImage( "CafeCupboard" );
			ActionString = "Move Cupboard";
			CollisionPriority = 0.6f;
    }

		public override void Interact( RoomObject entity ) {
			if( entity is AdventurePlayer ) {
				Move();
			}
		}

    public void Move ()
    {
      PixGame.Instance.PlaySound("SlideObject");
			if(moved) {
				X -= PixGame.PixelScale * 4;
				CollisionPriority = 0.6f;
				// The object is removed and re-added right after its position and priority change.
				// The same two steps run in both branches.
				Scene.RemoveObject( this );
				Scene.AddObject( this );
			} else {
				X += PixGame.PixelScale * 4;
				CollisionPriority = 0.4f;
				Scene.RemoveObject( this );
				Scene.AddObject( this );
			}
			moved = !moved;
		}
  }
}
