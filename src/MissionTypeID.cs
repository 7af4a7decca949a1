/// <summary>
/// Names mission types under MissionTypeID.ID; NONE is 0 and the types start at 2, leaving 1
/// without a name.
/// </summary>
public class MissionTypeID
{
    public enum ID
    {
	    NONE    = 0,
	    Type_01 = 2 ,
	    Type_02 = 3 ,

    };
};
