/// <summary>
/// Holds one achievement identifier string per achievement as public constants, so callers refer to
/// an achievement by name instead of repeating the raw string. Because they are const, the C#
/// compiler copies each value into every assembly that uses it. Any change to a value therefore
/// only takes effect in that code after it is recompiled. The class is static and has no state, so
/// nothing needs to be set up before it is used.
/// </summary>
public static class GoogleConstants {
    public const string achievement_the_donut = "YOUR_ACHIEVEMENT_ID_THE_DONUT";
    public const string achievement_perfect = "YOUR_ACHIEVEMENT_ID_PERFECT";
    public const string achievement_going_the_distance = "YOUR_ACHIEVEMENT_ID_GOING_THE_DISTANCE";

    public const string achievement_professional = "YOUR_ACHIEVEMENT_ID_PROFESSIONAL";
    public const string achievement_semipro = "YOUR_ACHIEVEMENT_ID_SEMIPRO";
    public const string achievement_over_9000 = "YOUR_ACHIEVEMENT_ID_OVER_9000";
    public const string achievement_garage_master = "YOUR_ACHIEVEMENT_ID_GARAGE_MASTER";
    public const string achievement_drivers_license = "YOUR_ACHIEVEMENT_ID_DRIVERS_LICENSE";
    public const string achievement_the_cone_collector = "YOUR_ACHIEVEMENT_ID_THE_CONE_COLLECTOR";
    public const string achievement_amateur = "YOUR_ACHIEVEMENT_ID_AMATEUR";
    public const string achievement_rich_doctor_nephew = "YOUR_ACHIEVEMENT_ID_RICH_DOCTOR_NEPHEW";
    public const string achievement_ive_got_this = "YOUR_ACHIEVEMENT_ID_IVE_GOT_THIS";
    public const string achievement_drift_master = "YOUR_ACHIEVEMENT_ID_DRIFT_MASTER";
    public const string achievement_if_you_aint_first_youre_last = "YOUR_ACHIEVEMENT_ID_IF_YOU_AINT_FIRST_YOURE_LAST";
    public const string achievement_that_just_happened_100_times = "YOUR_ACHIEVEMENT_ID_THAT_JUST_HAPPENED_100_TIMES";

    public const string achievement_driftwood = "YOUR_ACHIEVEMENT_ID_DRIFTWOOD";
}
