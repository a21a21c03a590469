/*
 * Started for one player and later terminated, it raises events and keeps a flag for reaching the
 * danger or safe size.
 */
using System;

namespace Valdalia
{
    public interface IBushSizeCheckSystemClient
    {
        event Action OnDangerSizeReached;

        event Action OnSafeSizeReached;

        bool IsDangerSizeReached { get; }

        void Start(ValdaliaPlayer player);

        void Terminate();
    }
}
