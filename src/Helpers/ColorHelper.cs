/*
 * Maps a risk index to a colour string for display. The two methods map indices the same way and
 * are separate entry points.
 */
namespace BrasaNix.Helpers
{
    public static class ColorHelper
    {
        public static string GetColorForRiskIndex(int index)
        {
            // Indices 0 through 6 pick the seven named colours in rising order. Any other value,
            // such as -1 or 7, falls back to white, "#fff".
            return index switch
            {
                0 => Constants.Colors.Gray,
                1 => Constants.Colors.Blue,
                2 => Constants.Colors.Green,
                3 => Constants.Colors.Yellow,
                4 => Constants.Colors.Orange,
                5 => Constants.Colors.Red,
                6 => Constants.Colors.DarkRed,
                _ => "#fff"
            };
        }
        /// <summary>
        /// Uses the same mapping as GetColorForRiskIndex, so a change to one method does not reach
        /// the other.
        /// </summary>
        public static string GetColorForRiskIndexOverview(int index)
        {
            return index switch
            {
                0 => Constants.Colors.Gray,
                1 => Constants.Colors.Blue,
                2 => Constants.Colors.Green,
                3 => Constants.Colors.Yellow,
                4 => Constants.Colors.Orange,
                5 => Constants.Colors.Red,
                6 => Constants.Colors.DarkRed,
                _ => "#fff"
            };
        }
    }
}
