// Stand-in for Photon Bolt's in-game console: writes the line to the log.
using UnityEngine;

public static class BoltConsole
{
    public static void Write(string line, Color color) => Debug.Log("[BoltConsole] " + line);
}
