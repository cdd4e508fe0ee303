/// <summary>
/// Kinds of achievement, grouped as cookie, item, other and miscellaneous counters, numbered from
/// zero.
/// </summary>
public enum eAchievementType
{
    //Cookies
    TotalCookies = 0,
    CPS,
    ClickedCookies,
    CookiesSpent,

    //Items
    ItemCount,
    TotalItemCount,
    UpgradesCount,
    ModsCount,

    //Others
    Coins,
    Evolutions,
    Time,

    //Misc
    Misc,
    Lives
}
