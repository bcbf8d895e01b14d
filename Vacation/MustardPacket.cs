/*
 * Condiment packet with the MustardPacket image that splats yellow.
 */
using PixelEngine;

namespace Vacation
{
    public class MustardPacket : CondimentPacket
    {
        public MustardPacket()
            : base("MustardPacket")
        {
            Name = "Mustard Packet";
            SplatColor = PixColor.Yellow;
        }
    }
}
