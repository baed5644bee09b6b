/// <summary>
/// Maps the back end's achievement short codes to the achievement service ids.
/// </summary>
public static class AchievementHelper
{
    /// <summary>
    /// An unknown short code gives an empty id.
    /// </summary>
    public static string GetAchievementID(string shortCode)
    {
        switch (shortCode)
        {
            case "Rotate_360":
                return GoogleConstants.achievement_the_donut;
            case "Driftwood":
                return GoogleConstants.achievement_driftwood;
            case "Cars_10":
                return GoogleConstants.achievement_garage_master;
            case "Coins_100":
                return GoogleConstants.achievement_rich_doctor_nephew;
            case "Cones_All":
                return GoogleConstants.achievement_the_cone_collector;
            case "Win_Challenge":
                return GoogleConstants.achievement_if_you_aint_first_youre_last;
            default:
                return string.Empty;
        }
    }
}
