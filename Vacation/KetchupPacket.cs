/*
 * Condiment packet with the KetchupPacket image that splats red.
 */
using PixelEngine;

namespace Vacation
{
    public class KetchupPacket : CondimentPacket
    {
        public KetchupPacket()
            : base("KetchupPacket")
        {
            Name = "Ketchup Packet";
            SplatColor = PixColor.Red;
        }
    }
}
