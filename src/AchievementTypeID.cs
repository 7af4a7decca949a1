/// <summary>
/// Nests an ID enum whose members map to integer codes 0, 2 and 3.
/// </summary>
public class AchievementTypeID
{
	public enum ID
	{
        NONE = 0,
        Type_01 = 2,
        Type_02 = 3,
	}
}
