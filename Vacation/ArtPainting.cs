/*
 * Paintings on the gallery wall draw a placard image centred under the picture, and their bounding
 * box reaches five scaled pixels further down so the placard strip counts as part of the painting.
 * EmptyPainting builds on that for the gap in the gallery. It starts hidden unless the save
 * records a hung painting, and it accepts only a PizzaBox. When the box holds both layer images,
 * it saves both layer names, shows itself and draws the two layers over its base image. After the
 * player's remark it brings the gallery owner into this room.
 */
using System.Text;
using AdventureLib;
using Microsoft.Xna.Framework;
using PixelEngine;

namespace Vacation {
   public class ArtPainting : InteractableEntity {

      /// <summary>
      /// Shared by every painting and loaded when the class is first used, so PixGame.Instance must
      /// exist by then.
      /// </summary>
      static PixImage placardImage = PixGame.Instance.GetImage("ArtPlacard");

      public override Rectangle BoundingBox {
         // Height grows by five scaled pixels to cover the placard that Draw puts directly below
         // the picture.
         get { return new Rectangle((int)X, (int)Y, (int)Width, (int)(Height + PixGame.PixelScale * 5)); }
      }

      public ArtPainting(string imageName)
         : base(imageName) {
         this.Name = "Painting";
      }

      public override void Draw() {
         base.Draw();
         // Centred by halving the width difference: a 40-wide painting with a 20-wide placard puts
         // it 10 in from X, at the painting's bottom edge and a depth 0.01 higher.
         Scene.DrawImage(placardImage, X + (Width - placardImage.Width) / 2, Y + Height, Depth + 0.01f);
      }

   }

   public class EmptyPainting : ArtPainting {

      bool havePainting;
      PixImage layer1Image, layer2Image;

      public override string Name {
         get { return havePainting ? "Painting" : "Empty spot"; }
      }

      public override string LookAtString {
         get { return havePainting ? "My Masterpiece!" : "This painting seems\nto be missing..."; }
      }

      public EmptyPainting()
         : base("PizzaBox") {
      }

      public override void AddedToGame() {
         base.AddedToGame();

         // State is rebuilt from the save on each add to the game, and the layer names stored by
         // ItemInteract are looked up here as image names.
         havePainting = PixSaveState.HasKey("HungPainting");
         Visible = havePainting;

         if (havePainting) {
            layer1Image = PixGame.Instance.GetImage(PixSaveState.GetString("PaintingLayer1"));
            layer2Image = PixGame.Instance.GetImage(PixSaveState.GetString("PaintingLayer2"));
         }
      }

      public override bool CanItemInteract(InventoryItem item) {
         return item is PizzaBox;
      }

      public override string GetItemInteractText(InventoryItem item) {
         return "Hang " + item.Name + " in empty spot.";
      }

      public override void ItemInteract(InventoryItem item) {
         PizzaBox box = item as PizzaBox;

         // Both layers must be filled. An empty box and a half-finished box each get their own
         // remark and change nothing.
         if (box.Layer1Image == null) {
            AdventureGameState.Instance.Player.SayText("Maybe a bit\n*too* minimalist...");
         } else if (box.Layer2Image == null) {
            AdventureGameState.Instance.Player.SayText("I don't think my\nMasterpiece is complete...");
         } else {
            AdventureGameState.Instance.Player.Freeze();
            // MoveOwner is passed as the callback of this line, so the owner is moved only through
            // the speech, not straight away.
            AdventureGameState.Instance.Player.SayText("Very nice!", 2f, MoveOwner);

            // Clearing the held item uses up the box.
            AdventureGameState.Instance.Player.Item = null;

            PixSaveState.SetBool("HungPainting", true);
            PixSaveState.SetString("PaintingLayer1", box.Layer1);
            PixSaveState.SetString("PaintingLayer2", box.Layer2);
            // Saved at once so AddedToGame can restore the hung painting and its layers on a later
            // visit.
            PixSaveState.Save();

            havePainting = true;
            Visible = true;
            layer1Image = box.Layer1Image;
            layer2Image = box.Layer2Image;
         }
      }

      /// <summary>
      /// Takes the owner out of whatever scene holds it, places the owner at this room's right
      /// edge, plays the door sound and starts the sequence before adding the owner on the middle
      /// floor line.
      /// </summary>
      void MoveOwner() {
         Scene.RemoveObject(ArtGalleryOwner.Instance);
         ArtGalleryOwner.Instance.Room = Room;
         ArtGalleryOwner.Instance.X = Room.EndX - ArtGalleryOwner.Instance.Width;
         PixGame.Instance.PlaySound("OpenDoor", Volume);
         ArtGalleryOwner.Instance.StartPaintingSequence();
         Room.AddObject(ArtGalleryOwner.Instance, Room.FloorMid);
      }

      public override void Draw() {
         base.Draw();

         // Layer 1 sits 0.01 and layer 2 sits 0.02 below the painting's depth, so the three images
         // keep a fixed order. A null layer is skipped.
         if (layer1Image != null) {
            Scene.DrawImage(layer1Image, X, Y, Depth - 0.01f);
         }

         if (layer2Image != null) {
            Scene.DrawImage(layer2Image, X, Y, Depth - 0.02f);
         }
      }

   }
}
