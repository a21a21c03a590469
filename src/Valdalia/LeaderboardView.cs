/*
 * Shows an in-match leaderboard as a fixed set of cells created from a prefab, together with a
 * total-players label. InitializeLeaderboard must run before any score call, since every update
 * indexes the cell array it builds. The top entries are written into the cells in order. The local
 * player's entry is then written over either its own row or the last row and marked as local. The
 * total-players caption is hidden in Start until a count arrives.
 */
using System.Collections.Generic;
using Valdalia.Settings;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

namespace Valdalia
{
    public class LeaderboardView : View, ILeaderboardView
    {
        [Header("Leader board settings")]
        [SerializeField] private LeaderboadrCell leaderBoardCellPrefab;
        [SerializeField] private Transform cellsParentTransform;
        [Header("Total Players Settings")]
        [SerializeField] private Text totalPlayersNumberLabel;
        [SerializeField] private Text totalPlayersTextLabel;

        private GameScreenViewSettings gameScreenViewSettings;

        /// <summary>
        /// Sized by InitializeLeaderboard; its length caps how many ranks are shown and sets which
        /// rank still counts as top.
        /// </summary>
        private LeaderboadrCell[] leaderboardCells;
        private int LeaderboardCellsCount => leaderboardCells.Length;

        [Inject]
        public void Construct(GameScreenViewSettings gameScreenViewSettings)
        {
            this.gameScreenViewSettings = gameScreenViewSettings;
        }

        protected override void Start()
        {
            base.Start();
            totalPlayersTextLabel.text = gameScreenViewSettings.LeaderboardTotalText;
            totalPlayersTextLabel.enabled = false;
        }
        
        /// <summary>
        /// Each call builds a new array and adds new cell instances under cellsParentTransform.
        /// </summary>
        public void InitializeLeaderboard(int numberOfCells)
        {
            leaderboardCells = new LeaderboadrCell[numberOfCells];

            for (int i = 0; i < numberOfCells; i++)
            {
                leaderboardCells[i] = Instantiate(leaderBoardCellPrefab, cellsParentTransform);
            }
        }

        public void SetLocalScore(LeaderboardCellInfo localPlayerCellInfo)
        {
            UpdateLocalLeaderboardCell(localPlayerCellInfo);
        }

        /// <summary>
        /// Order matters here: the top rows are written first with isLocal false, then the local
        /// entry overwrites its row, so the highlight survives.
        /// </summary>
        public void SetLeaderboardCells(LeaderboardCellInfo localPlayerCellInfo, List<LeaderboardCellInfo> leaderboardCellInfos)
        {
            UpdateLeaderboardCells(leaderboardCellInfos, LeaderboardCellsCount);
            UpdateLocalLeaderboardCell(localPlayerCellInfo);
        }

        public void SetTotalPlayersCount(int playersCount)
        {
            SetPlayersCount(playersCount);
        }

        private bool IsLocalPlayerInTop(in LeaderboardCellInfo localPlayerCellInfo)
        {
            return localPlayerCellInfo.Position <= LeaderboardCellsCount;
        }

        /// <summary>
        /// leaderboardCellInfos must hold at least numberOfCells entries, because each index is
        /// read without a bounds check.
        /// </summary>
        private void UpdateLeaderboardCells(in List<LeaderboardCellInfo> leaderboardCellInfos, int numberOfCells)
        {
            for (int i = 0; i < numberOfCells; i++)
            {
                LeaderboardCellInfo cellInfo = leaderboardCellInfos[i];
                SetCellData(i, cellInfo.Position, cellInfo.Name, cellInfo.Score, false);
            }
        }

        private void UpdateLocalLeaderboardCell(in LeaderboardCellInfo localPlayerCellInfo)
        {
            // Position 0 is treated as no local rank and leaves every cell untouched.
            if (localPlayerCellInfo.Position == 0)
            {
                return;
            }

            // With 10 cells, position 3 goes to index 2, while position 25 goes to index 9, so the
            // last row shows place 25 for the local player.
            int cellIndex = IsLocalPlayerInTop(localPlayerCellInfo)
                ? localPlayerCellInfo.Position - 1
                : LeaderboardCellsCount - 1;
            
            // Clears the local flag on every cell so that only one row stays highlighted.
            UnselectAllCells();
            SetCellData(cellIndex, localPlayerCellInfo.Position, localPlayerCellInfo.Name,
                localPlayerCellInfo.Score, true);
        }

        private void SetCellData(in int cellIndex, in int place,
            in string name, in float score, in bool isLocal)
        {
            var leaderboadrCell = leaderboardCells[cellIndex];
            
            // An empty cell shows its empty state and skips the place, name, score and local flag.
            if (IsCellEmpty(name, score))
            {
                leaderboadrCell.SetEmpty();
                return;
            }

            leaderboadrCell.SetPlace(place.ToString());
            leaderboadrCell.SetName(name);
            leaderboadrCell.SetScore(GetIntegerScore(score).ToString());
            leaderboadrCell.SetIsLocalCell(isLocal);
        }

        /// <summary>
        /// Scales the score by UIConstants.MagicMassMultiplayer and truncates the result toward
        /// zero.
        /// </summary>
        private int GetIntegerScore(float score) => (int)(score * UIConstants.MagicMassMultiplayer);
        
        private bool IsCellEmpty(string name, float score)
        {
            // A cell is empty when it has no name and the integer part of its score is 0, so a
            // null name with score 0.7 counts as empty but score 1.2 does not.
            return string.IsNullOrEmpty(name) && (int) score == 0;
        }

        private void SetPlayersCount(int playersCount)
        {
            totalPlayersNumberLabel.text = playersCount.ToString();
            totalPlayersTextLabel.enabled = true;
        }
        
        private void UnselectAllCells()
        {
            for (int i = 0, size = leaderboardCells.Length; i < size; i++)
            {
                leaderboardCells[i].SetIsLocalCell(false);
            }
        }
    }

}
