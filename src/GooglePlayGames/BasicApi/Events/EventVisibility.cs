/*
 * Marks an event as hidden or revealed; values start at 1, so 0 matches neither.
 */
using GooglePlayGames.OurUtils;
using UnityEngine;

namespace GooglePlayGames.BasicApi.Events
{
    public enum EventVisibility {
        Hidden = 1,
        Revealed = 2,
    };
}
