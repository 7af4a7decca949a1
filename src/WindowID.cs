/*
 * Nests the ID enum in WindowID so that window identifiers are written as WindowID.ID.Name, with
 * each name mapped to its own integer; None is 0, the default of any unassigned ID field.
 */
using UnityEngine;

public class WindowID
{
	public enum ID
	{
		None                    = 0,
		HelpPopup               = 1,
		OneButtonPopup          = 2,
		OptionPopup             = 3,
		PausePopup              = 4,
		TwoButtonPopup          = 5,
		Credits                 = 6,
		Hud                     = 7,
		LevelSelector           = 8,
		MainBackground          = 9,
		MainMenu                = 10,
		Splash_Galdavo         = 11,
		WorldMap                = 12,
		FabricTest              = 13,
		LocalizationTest        = 14,
		MessagePopup            = 15,
		PoolManagerTest         = 16,
		Splash_Client           = 17,
		WindowsTestBackground   = 18,
		WindowsTestMenu1        = 19,
		WindowsTestMenu2        = 20,
		WindowsTestMenu3        = 21,
		WindowsTestPopup        = 22,
		/// <summary>
		/// The values jump from 22 to 24, so no member equals 23; casting 23 to WindowID.ID still
		/// compiles but gives a value that matches no name.
		/// </summary>
		FacebookWindow          = 24,
		ResultPopup             = 25,
		RestartLevel            = 26,
        EquipScreen             = 27,
        TutorialPopup           = 28,
    };
};
