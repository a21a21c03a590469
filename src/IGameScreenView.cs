/*
 * In-game screen view that raises split and settings clicks, exposes sub-views for inventory,
 * leaderboard, item changer, effect pictograms, timer and spawn marker, and shows score and merge
 * time.
 */
using System;
using Valdalia;
using Valdalia.UI;

public interface IGameScreenView : IScreenView
{
    event Action OnSplitClick;

    event Action OnSettingClick;

    IInventoryView InventoryView { get; }

    ILeaderboardView LeaderboardView { get; }

    IItemChangerView ItemChangerView { get; }

    IEffectsPictogramsView EffectsPictogramsView { get; }

    BRTimerView BRTimerView { get; }

    SpawnItemMarker SpawnItemMarker { get; }

    void SetScore(float score);

    void SetMergeTime(int mergeTime);
}
