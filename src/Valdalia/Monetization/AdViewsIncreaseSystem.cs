/*
 * Records an ad view on the meta server, then refreshes the player's achievements and bonuses from
 * it, and reports a single success flag through the callback.
 */
using System;
using Valdalia.Meta;
using Valdalia.Social;

namespace Valdalia.Monetization
{
    public class AdViewsIncreaseSystem
    {
        private readonly IAchievementLoader achievementLoader;
        private readonly IMetaServer metaServer;
        private readonly SocialDataHolder socialDataHolder;
        private readonly IBonusLoader bonusLoader;

        public AdViewsIncreaseSystem(IMetaServer metaServer, IAchievementLoader achievementLoader, SocialDataHolder socialDataHolder, IBonusLoader bonusLoader)
        {
            this.metaServer = metaServer;
            this.achievementLoader = achievementLoader;
            this.socialDataHolder = socialDataHolder;
            this.bonusLoader = bonusLoader;
        }

        public void IncreaseAdViews(Action<bool> responseCallback)
        {
            // Id and name are read once here. The reload uses these copies, so a change to the
            // holder while the increment is in flight does not change which user is reloaded.
            string id = socialDataHolder.Id;
            string name = socialDataHolder.Name;

            // The reload starts only after a successful increment. A failure at either step
            // reports false and skips all local updates.
            metaServer.IncreaseAdViews(socialDataHolder.Id, (response) =>
            {
                if(response.IsSuccess)
                {
                    metaServer.LoadUserData(id, name, (achievementResponse) =>
                    {
                        if (achievementResponse.IsSuccess)
                        {
                            achievementLoader.UpdateAchievements(achievementResponse.Achievements, false);

                            // Bonuses may be absent from the response, while achievements are
                            // applied on every successful reload.
                            if (achievementResponse.Bonuses != null)
                            {
                                bonusLoader.UpdateBonuses(achievementResponse.Bonuses);
                            }

                            responseCallback?.Invoke(true);
                        }
                        else
                        {
                            responseCallback?.Invoke(false);
                        }
                    });
                }
                else
                {
                    responseCallback?.Invoke(false);
                }
            });
        }
    }
}
