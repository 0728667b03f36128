/*
 * Constant event name strings in one static class, with ad names under the nested Ads class. Most
 * values repeat their field name exactly, so a field and its string can be found by the same text.
 */
namespace _Project.Scripts.Constants
{
    public static class AnalyticNames
    {
        public const string button_press_rebuild_pop_up_no_thanks = "button_press_rebuild_pop_up_no_thanks";
        public const string button_press_reward_coins_pop_up_no_thanks = "button_press_reward_coins_pop_up_no_thanks";
        public const string button_remove_ads = "button_remove_ads";
        public const string button_view_rebuild_pop_up = "button_view_rebuild_pop_up";
        public const string button_view_rebuild_pop_up_no_ads = "button_view_rebuild_pop_up_no_ads";
        // The boost name is appended to this one.
        public const string button_view_watch_or_buy_boost = "button_view_watch_or_buy_boost_";
        public const string earn_bonus_success_luck_wheel = "earn_bonus_success_luck_wheel";
        public const string earn_bonus_success_tap_to_earn = "earn_bonus_success_tap_to_earn";
        /// <summary>
        /// Unlike most fields here, this name and its value differ, so search by the value when
        /// tracing where it is used.
        /// </summary>
        public const string EVENT_NAME_REBUILD_BASE = "rebuild_base";
        public const string profit_bonus_luck_reward = "profit_bonus_luck_reward";
        public const string reward_bonus_options = "reward_bonus_options";

        public static class Ads
        {
            /// <summary>
            /// Reached as AnalyticNames.Ads.reward_coin_popup.
            /// </summary>
            public const string reward_coin_popup = "reward_coin_popup";
        }
    }
}
