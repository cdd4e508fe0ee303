/// <summary>
/// Lists item kinds numbered from Finger = 0, after the negative Moon, Cookie and Invalid, plus
/// miscellaneous achievement ids; Max is 13, the item count.
/// </summary>
public enum eItem
{
    Moon = -3,
    Cookie = -2,
    Invalid,

    Finger,
    Grandma,
    Tree,
    Coder,
    Recycle,
    SolarPanel,
    Insulation,
    Turbine,
    NuclearPlant,
    FusionPlant,
    Mothership,
    Portal,
    Decarbonator,
    Max
}

public enum eMiscAchievement
{
    Rated,
    Evo5,
    Evo6,
    FortuneCard,
    HiLoCard,
    Bandit,
    Memory,
    Munch,
    Pole,
    Math
}
