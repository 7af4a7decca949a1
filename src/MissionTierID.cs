/// <summary>
/// Names mission tiers under MissionTierID.ID; NONE is 0 and the tiers start at 2, so no member has
/// the value 1.
/// </summary>
public class MissionTierID
{
    public enum ID
    {
        NONE    = 0,
        Tier_01 = 2,
        Tier_02 = 3,
        Tier_03 = 4,

    };
};
