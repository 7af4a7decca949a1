public class FabricManagerID
{
    /// <summary>
    /// Each name is the Fabric event that is posted.
    /// </summary>
    public enum SoundEvent
    {
        pl_pmk_horse_idle,
        pl_pmk_horse_move,
        pl_pmk_charge01,
        pl_pmk_charge02,
    };
};
