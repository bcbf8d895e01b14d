using AdventureLib;
using PixelEngine;

namespace Vacation
{
    /// <summary>
    /// Bookshop interior. Its only door is the shop door at the left edge. The cat sleeps on the
    /// cushion until it has been let out; the salesperson reads behind the counter, except while
    /// she is out after the cat and the Sci-Fi book still waits on the counter.
    /// </summary>
    public class Bookshop : IndoorRoom
    {
        /// <summary>
        /// The cat's bed. Set before the cat is added, since the cat goes to sleep on it as soon as
        /// it enters the game.
        /// </summary>
        public SimpleObject Cushion { get; private set; }

        /// <summary>
        /// Where the Sci-Fi book is put when the salesperson runs after the cat.
        /// </summary>
        public ItemContainer Counter { get; private set; }

        public Bookshop(string zone, int xOffset, int yOffset)
            : base(zone, xOffset, yOffset, "Bookshop")
        {
            string[] sections = { "Mystery", "Romance", "Science Fiction", "History" };
            for (int i = 0; i < sections.Length; i++)
            {
                Bookshelf shelf = new Bookshelf(sections[i]);
                shelf.X = StartX + PixGame.PixelScale * 16 * (i + 1);
                AddObject(shelf, FloorBack);
            }

            Cushion = new SimpleObject("CatCushion");
            Cushion.X = StartX + PixGame.PixelScale * 80;
            Cushion.Depth = 0.5f;
            AddObject(Cushion, FloorMid);

            Counter = new ItemContainer();
            Counter.Image = PixGame.Instance.GetImage("BookshopCounter");
            Counter.Name = "Counter";
            Counter.Open = true;
            Counter.Depth = 0.7f;
            Counter.X = StartX + PixGame.PixelScale * 96;
            AddObject(Counter, FloorMid);

            if (!PixSaveState.HasKey("ReleasedCat"))
            {
                // Added without a floor: the cat places itself on the cushion when it enters the
                // game.
                Cat cat = new Cat();
                AddObject(cat);
            }

            // The clerk is out chasing the cat from its release until the book has been put on
            // the beach; she must stand right of StartMoveX or she leaves at once.
            if (!PixSaveState.HasKey("ReleasedCat") || PixSaveState.HasKey("BookInPlace"))
            {
                BookstoreClerk clerk = new BookstoreClerk();
                clerk.X = StartX + PixGame.PixelScale * 102;
                AddObject(clerk, FloorBack);
            }
            else
            {
                // The book is put back on the counter until it is at the beach spot, so it is not
                // lost if the game is left after the cat scene.
                Counter.AddItem(new SciFiBook(), true);
            }
        }
    }
}
