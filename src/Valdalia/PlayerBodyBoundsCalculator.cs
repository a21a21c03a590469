/*
 * Caches the combined bounds of a player's bodies and recomputes them at most once per interval,
 * measured with Time.time: every 0.2 s on the server and every 0.01 s on the client. An empty
 * container yields new empty bounds and leaves the cache untouched.
 */
using UnityEngine;

namespace Valdalia
{
    public class PlayerBodyBoundsCalculator
    {
        private const float TimeDelayToUpdateBoundsServer = 0.2f;
        private const float TimeDelayToUpdateBoundsClient = 0.01f;

        private readonly PlayerBodyContainer playerBodyContainer;
        private readonly float updateTimeRate;
        
        private float lastUpdatedTime = 0;

        private BodyBounds bodiesBounds;

        public PlayerBodyBoundsCalculator(PlayerBodyContainer playerBodyContainer, bool isServer)
        {
            this.playerBodyContainer = playerBodyContainer;

            updateTimeRate = isServer ? TimeDelayToUpdateBoundsServer : TimeDelayToUpdateBoundsClient;
        }
        
        public BodyBounds GetBounds()
        {
            if (playerBodyContainer.BodyCount > 0)
            {
                // The time stamp moves before the recompute. On the server, an update at 1.0 s
                // serves cached bounds until Time.time reaches 1.2 s. Because lastUpdatedTime
                // starts at 0, calls made before the first interval has passed return bounds that
                // have not yet been calculated.
                if (IsNeedUpdate())
                {
                    ChangeLastUpdatedTime();
                    CalculateNewBodyBounds();
                }

                return bodiesBounds;
            }
            
            return new BodyBounds();
        }

        private bool IsNeedUpdate()
        {
            return lastUpdatedTime + updateTimeRate <= Time.time;
        }

        private void ChangeLastUpdatedTime()
        {
            lastUpdatedTime = Time.time;
        }

        private void CalculateNewBodyBounds()
        {
            bodiesBounds.Clear();
            
            foreach (var body in playerBodyContainer.Bodies)
            {
                bodiesBounds.Encapsulate(body);
            }
        }
    }
}
