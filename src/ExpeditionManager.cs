using UnityEngine;

/// <summary>
/// Singleton with no behaviour of its own. Start does nothing.
/// </summary>
public class ExpeditionManager : Singleton<ExpeditionManager> 
{
    protected static bool m_DontDestroyOnLoad = false;

	// Use this for initialization
	void Start () {
	
	}


}
