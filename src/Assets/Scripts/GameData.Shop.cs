/// <summary>
/// Shop items, arithmetic operators and powerups as zero-based ids; each Max trails its list and
/// equals the entry count.
/// </summary>
public enum eShopItem
{
    Coins1 = 0,
    Coins2,
    ExtraCookies,
    ExtraCookies2,
    Coins3,
    Coins4,
    Coins5,
    DoubleCookies,

    Max
}

public enum eOperator
{
    Add = 0,
    Subtract,
    Multiply,
    Divide
}

public enum ePowerup
{
    TimeBomb = 0,
    TimeChaos,
    CookieApprentice,
    CookieMaster,
    CookieDust,
    FairyDust,
    StarDust,
    TimeCookie,
    FortuneCookie,
    EvolutionInsurance,
    EvolutionProtection,

    Max
}
