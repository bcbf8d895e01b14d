/*
 * Each update sets a particle's horizontal speed to a quarter of the water force at its X, then
 * moves it.
 */
using Microsoft.Xna.Framework;
using PixelEngine;

namespace Vacation
{
    public class WaterParticle : PixParticleType
    {
        public override bool UpdateParticle(PixParticle particle, float secondsElapsed)
        {
            particle.DX = InGame.Instance.GetWaterForce(particle.X) * 0.25f;
            particle.X += particle.DX * secondsElapsed;
            return true;
        }
    }
}
