/*
 * Replicates a single byte, PlayerID, over UNet on channel 3 with hand-written serialization.
 * Setting NetworkPlayerID marks dirty bit 1 through SetSyncVar. OnSerialize writes the full value
 * on the initial sync; otherwise it writes the dirty mask, followed by the value when bit 1 is
 * set. OnDeserialize reads back the same layout.
 */
using Bolt;
using UnityEngine;
using UnityEngine.Networking;

[NetworkSettings(channel = 3)]
public class BodyDataSync : NetworkBehaviour {
    private const string Tag = "BodyDataSync";
    [SyncVar]
    public byte PlayerID;
    
    private void UNetVersion(){}

    public byte NetworkPlayerID {
        get { return PlayerID; }
        set { SetSyncVar(value, ref PlayerID, 1U); }
    }
    
    public override int GetNetworkChannel() {
        return 3;
    }

    public override bool OnSerialize (NetworkWriter writer, bool forceAll) {
        if (forceAll) {
            writer.WritePackedUInt32((uint)PlayerID);
            return true;
        }

        bool flag = false;
        if ((syncVarDirtyBits & 1u) != 0) {
            if (!flag) {
                writer.WritePackedUInt32(syncVarDirtyBits);
                flag = true;
            }
            writer.WritePackedUInt32((uint)PlayerID);
        }
        // When nothing is dirty, only the mask is written, and returning false reports that
        // nothing changed.
        if (!flag) {
            writer.WritePackedUInt32(syncVarDirtyBits);
        }
        return flag;
    }

    public override void OnDeserialize (NetworkReader reader, bool initialState) {
        if (initialState) {
            PlayerID = (byte) reader.ReadPackedUInt32();
            return;
        }
        // Mirrors OnSerialize: the mask comes first, and the byte follows only when bit 1 is set.
        int num = (int)reader.ReadPackedUInt32();
        if ((num & 1) != 0) {
            PlayerID = (byte) reader.ReadPackedUInt32();
        }
    }
}
