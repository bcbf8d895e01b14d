using System;

namespace Vacation
{
    public class IncreasingDifficultySpawnCollection : RandomSpawnCollection
    {
        float percent;
        
        /// <summary>
        /// Reads the stored base through the scale set in Update, so the setter still stores the
        /// unscaled value.
        /// </summary>
        public override int SpawnDeltaBase { get { return (int)(base.SpawnDeltaBase * percent); } }
        public override int SpawnDeltaVariance { get { return (int)(base.SpawnDeltaVariance * percent); } }
        
        public override PixelEngine.PixCollidableObject Update()
        {
            // Scales spawn spacing by distance: 1.0 at 0 m, 0.7 at 1000 m, and 0.4 from 2000 m on.
            percent = 0.4f + (1 - Math.Min(KarateGame.Instance.Meters / 2000f, 1)) * 0.6f;
            return base.Update();
        }
    }
}
