 
/// <summary>
/// Gives each scene a distinct integer under SceneID.ID, running without gaps from None at 0 to
/// LightmapBake at 14; because None is 0, it is the value an unassigned SceneID.ID field holds by
/// default.
/// </summary>
public class SceneID
{
	public enum ID
	{
		None                         = 0,
		ApplicationLauncher          = 1,
		Gameplay                     = 2,
		Navigation                   = 3,
		TestAchievementManager       = 4,
		TestFabricManager            = 5,
		TestLocalizationManager      = 6,
		TestPoolManager              = 7,
		TestSaveGameManager          = 8,
		TestWindowManager            = 9,
		UIWindows                    = 10,
		WindowTest                   = 11,
		TestMecanim                  = 12,
        LightProbeSetup              = 13,
        LightmapBake                 = 14
	};
};
