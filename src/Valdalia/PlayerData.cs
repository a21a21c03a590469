/*
 * Mutable per-player state: the local flag, current mass, the killer's name, and camera
 * parameters. FoodEater reads Mass to cap food growth, and PlayersContainer reads IsLocal to pick
 * the local player.
 */
using UnityEngine;

namespace Valdalia
{
    public class PlayerData
    {
        public bool IsLocal { get; private set; }

        public float Mass { get; private set; }
        public string PlayerKillerName { get; private set; }

        public bool IsOtherPlayerAteYou { get; private set; }

        public float CameraAspectRatio { get; set; }
        public float BorderInUnits { get; set; }
        public bool IsCameraParametersInstalled { get; set; }
        
        public void SetIsLocal(bool isLocal)
        {
            IsLocal = isLocal;
        }

        public void SetMass(float mass)
        {
            Mass = mass;
        }

        public void SetPlayerKillerName(string name)
        {
            PlayerKillerName = name;
        }

        public void SetIsOtherPlayerAteYou(bool isEat)
        {
            IsOtherPlayerAteYou = isEat;
        }
    }
}
