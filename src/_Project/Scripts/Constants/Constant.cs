/*
 * Static nested classes grouping constants: PlayerPrefs key names and fixed gameplay numbers.
 */
namespace _Project.Scripts.Constants
{
    public static class Constant
    {
        public static class PlayerPrefsKeys
        {
            // The coin count PPController keeps under PPKeys.Coin.
            public const string PP_COIN = nameof(PPKeys.Coin);
        }

        public static class Gameplay
        {
            public static class Numbers
            {
                /// <summary>
                /// As a const, this value is compiled into each caller instead of being read at run
                /// time.
                /// </summary>
                public const float POINT_TO_COIN_FORMULA = 10f;
            }
        }
    }
}
