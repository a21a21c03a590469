/*
 * Keeps the player's entered name and chosen skin id in PlayerPrefs and loads them whenever the
 * asset is enabled. SetName stores the typed name as given, but gives the game a random name from
 * BodySettings when that name is empty. SetSkinID saves the id and raises the GamePrefs selected
 * flag once, and until that flag is set SkinID loads as -1.
 */
using UnityEngine;
using Zenject;

namespace Valdalia
{
    [CreateAssetMenu(fileName = "SavedPlayerData", menuName = "Spawnable/PlayerData", order = 3)]
    public class SavedPlayerData : ScriptableObject
    {
        private const string NameKey = "PlayerName";
        private const string SkinKey = "SkinID";
        
        [SerializeField] 
        [Header("Body Settings")]
        private BodySettings bodySettings;
        
        public bool IsSkinWasSelected { get; private set; }
        public virtual int SkinID { get; private set; }

        public virtual string EnteredPlayerName { get; private set; }

        public virtual string PlayerNameForGame { get; private set; }

        private void OnEnable()
        {
            EnteredPlayerName = PlayerPrefs.GetString(NameKey);
            // Copies the stored name directly, without the random fallback that SetName applies to
            // an empty name.
            PlayerNameForGame = EnteredPlayerName;
            // GetDefaultBodySkinIndex returns -1, so a missing SkinID key also loads as -1.
            SkinID = GamePrefs.IsSkinWasSelected ? PlayerPrefs.GetInt(SkinKey, GetDefaultBodySkinIndex()) : -1;
            IsSkinWasSelected = GamePrefs.IsSkinWasSelected;
        }
        
        public void SetName(string name)
        {
            string playerNameForGame = name;
            
            EnteredPlayerName = playerNameForGame;
            PlayerPrefs.SetString(NameKey, playerNameForGame);
            
            if (string.IsNullOrEmpty(name))
            {
                playerNameForGame = GetRandomNameForPlayer();
            }
            
            PlayerNameForGame = playerNameForGame;
        }

        public void SetSkinID(int id)
        {
            SkinID = id;
            PlayerPrefs.SetInt(SkinKey, SkinID);

            if (!IsSkinWasSelected)
            {
                IsSkinWasSelected = true;
                GamePrefs.SetSkinWasSelected();
            }
        }

        protected int GetDefaultBodySkinIndex()
        {
            return -1;
        }
        
        private string GetRandomNameForPlayer()
        {
            string[] playerNames = bodySettings.PlayerNames;

            // An empty name pool yields an empty game name.
            if (playerNames.Length == 0)
            {
                return string.Empty;
            }

            int namesLength = bodySettings.NumberOfFirstNamesForPlayerRandomization;

            if (namesLength > playerNames.Length)
            {
                namesLength = playerNames.Length;
            }
            
            // The upper bound is exclusive and capped at the array length; e.g. 30 names with a
            // setting of 10 picks an index from 0 to 9.
            int randomIndex = Random.Range(0, namesLength);

            return playerNames[randomIndex];
        }
    }
}
