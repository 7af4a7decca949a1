/*
 * Dresses a menu model in the equipped gear at Start by reading EquipmentManager's equipped
 * indices. UpdateVisual can also be called with explicit indices to preview other gear.
 */
using UnityEngine;

public class PlayerMenu : MonoBehaviour {

    // for equipment....
    public SkinnedMeshRenderer  m_KnightRenderer;
    public SkinnedMeshRenderer  m_HorseRenderer;
    public GameObject[]         m_SwordGameObj;
    public GameObject[]         m_ShieldGameObjs;

    public MecanimControl       m_MecanimHorse;
    public MecanimControl       m_MecanimKnight;

	// Use this for initialization
	void Start () 
    {
        UpdateVisual();
	}

    /// <summary>
    /// A -1 argument keeps the equipped index. The armor index selects both knight texture and
    /// mesh, and the helmet index selects the shield. All swords and shields are hidden before the
    /// chosen one is shown, and an index outside its array throws.
    /// </summary>
    public void UpdateVisual(int i_knight = -1, int i_Horse = -1, int i_Sword = -1, int i_Shield = -1)
    {
        if (i_knight == -1) i_knight = EquipmentManager.Instance.m_Equip_Armor;
        if (i_Horse == -1) i_Horse = EquipmentManager.Instance.m_Equip_Horse;
        if (i_Sword == -1) i_Sword = EquipmentManager.Instance.m_Equip_Sword;
        if (i_Shield == -1) i_Shield = EquipmentManager.Instance.m_Equip_Helmet;

        m_KnightRenderer.materials[0].mainTexture = EquipmentManager.Instance.m_KnightTextures[i_knight];
        m_KnightRenderer.sharedMesh = EquipmentManager.Instance.m_KnightMeshs[i_knight];
        m_HorseRenderer.materials[0].mainTexture = EquipmentManager.Instance.m_HorseTextures[i_Horse];



        foreach (GameObject go in m_SwordGameObj)
        {
            go.SetActive(false);
        }
        m_SwordGameObj[i_Sword].SetActive(true);

        foreach (GameObject go in m_ShieldGameObjs)
        {
            go.SetActive(false);
        }
        m_ShieldGameObjs[i_Shield].SetActive(true);
    }
}
