/*
 * A Bolt protocol token carrying four integers for food setup: an angle, a shift, and indexes into
 * the baked food and bit-mask collections. Read must consume the fields in the same order that
 * Write emits them.
 */
using Bolt;
using UdpKit;

public class FoodInitProtocolToken : IProtocolToken {
    public int angle;
    public int shift;
    public int bakedFoodIndex;
    public int bakedBitMaskIndex;

    public void Read(UdpPacket packet) {
        angle               = packet.ReadInt();
        shift               = packet.ReadInt();
        bakedFoodIndex      = packet.ReadInt();
        bakedBitMaskIndex   = packet.ReadInt();
    }

    public void Write(UdpPacket packet) {
        packet.WriteInt(angle);
        packet.WriteInt(shift);
        packet.WriteInt(bakedFoodIndex);
        packet.WriteInt(bakedBitMaskIndex);
    }
}
