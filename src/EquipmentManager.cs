/*
 * Keeps the player's equipment choices and gold in step with ProgressionManager's save data. Each
 * of the four gear kinds (helmet, armor, sword, horse) has a slot array in the save data. The
 * m_Equip_ fields cache which index is equipped, so other code can use them to index the mesh,
 * texture and value arrays. The cache is filled once, 0.1 seconds after Start. After that, DoEquip
 * updates both the cache and the save flags, while DoUnlock and the Is queries go straight to the
 * save arrays.
 */
using UnityEngine;

public class EquipmentManager : Singleton<EquipmentManager> 
{
    /// <summary>
    /// Indexed by the equipped armor index, like m_KnightTextures, when the knight is drawn;
    /// m_HorseTextures is indexed by the horse index.
    /// </summary>
    public Mesh[] m_KnightMeshs;
    public Texture[] m_KnightTextures;
    public Texture[] m_HorseTextures;

    public int[] mPriceHelmet;
    public int[] mPriceArmor;
    public int[] mPriceSword;
    public int[] mPriceHorse;
    
    /// <summary>
    /// Stat per item index: when a level starts outside test mode, armor sets max HP, sword sets
    /// attack power and helmet sets defense.
    /// </summary>
    public int[] mValueHelmet;
    public int[] mValueArmor;
    public int[] mValueSword;
    public int[] mValueHorse;

    /// <summary>
    /// Equipped indices stay 0 until InitEquipment runs, and each must stay a valid index into the
    /// matching arrays above.
    /// </summary>
    [HideInInspector]
    public int m_Equip_Helmet;
    [HideInInspector]
    public int m_Equip_Armor;
    [HideInInspector]
    public int m_Equip_Sword;
    [HideInInspector]
    public int m_Equip_Horse;

    public bool bInit = false;
    
    private int m_Gold;
    /// <summary>
    /// Setting Gold also writes the amount into the save data; InitEquipment assigns m_Gold
    /// directly so that reading the saved value does not write it back.
    /// </summary>
    public int Gold
    {
        get { return m_Gold; }
        set 
        {
            m_Gold = value;
			ProgressionManager.Instance.SaveGameInfo.m_NbGold = m_Gold;
        }
    }

    void Start()
    {
        // Deferred by 0.1 seconds, so during the first frames Gold and the equipped indices still
        // read 0.
        Invoke("InitEquipment",0.1f);
    }

    void InitEquipment()
    {
        Debug.Log("START EQUIPMENT MANAGER");
        GetCurrentlyEquip();
		m_Gold = ProgressionManager.Instance.SaveGameInfo.m_NbGold;
    }

    void GetCurrentlyEquip()
    {
        // Assumes four slots per kind. If several slots are flagged as equipped, the highest index
        // wins; if none is, the field keeps its previous value.
        for (int k = 0; k < 4; k++)
        {
            if (ProgressionManager.Instance.SaveGameInfo.m_Helmet[k].m_Equip == true)
                m_Equip_Helmet = k;

            if (ProgressionManager.Instance.SaveGameInfo.m_Armor[k].m_Equip == true)
                m_Equip_Armor = k;

            if (ProgressionManager.Instance.SaveGameInfo.m_Sword[k].m_Equip == true)
                m_Equip_Sword = k;

            if (ProgressionManager.Instance.SaveGameInfo.m_Horse[k].m_Equip == true)
                m_Equip_Horse = k;
        }
    }

    public enum equipmentType
    {
        Helmet,
        Armor,
        Sword,
        Horse
    }

    public void DoEquip(equipmentType oType, int currentEquip)
    {
        // Marks the chosen slot as equipped and purchased and clears the equip flag on the other
        // three, so at most one slot per kind stays equipped. An index outside 0 to 3 clears every
        // equip flag of that kind and leaves the cached m_Equip_ field unchanged.
        for (int k = 0; k < 4; k++)
        {
            switch (oType)
            {
                case equipmentType.Helmet:
                    if (k == currentEquip)
                    {
                        m_Equip_Helmet = k;
						ProgressionManager.Instance.SaveGameInfo.m_Helmet[k].m_Equip = true;
						ProgressionManager.Instance.SaveGameInfo.m_Helmet[k].m_Purchase = true;
                    }
                    else
                    {
						ProgressionManager.Instance.SaveGameInfo.m_Helmet[k].m_Equip = false;
                    }
                    break;
                case equipmentType.Armor:
                    if (k == currentEquip)
                    {
                        m_Equip_Armor = k;
						ProgressionManager.Instance.SaveGameInfo.m_Armor[k].m_Equip = true;
						ProgressionManager.Instance.SaveGameInfo.m_Armor[k].m_Purchase = true;
                    }
                    else
                    {
						ProgressionManager.Instance.SaveGameInfo.m_Armor[k].m_Equip = false;
                    }

                    break;
                case equipmentType.Sword:
                    if (k == currentEquip)
                    {
                        m_Equip_Sword = k;
						ProgressionManager.Instance.SaveGameInfo.m_Sword[k].m_Equip = true;
						ProgressionManager.Instance.SaveGameInfo.m_Sword[k].m_Purchase = true;
                    }
                    else
                    {
						ProgressionManager.Instance.SaveGameInfo.m_Sword[k].m_Equip = false;
                    }
                    break;
                case equipmentType.Horse:
                    if (k == currentEquip)
                    {
                        m_Equip_Horse = k;
						ProgressionManager.Instance.SaveGameInfo.m_Horse[k].m_Equip = true;
						ProgressionManager.Instance.SaveGameInfo.m_Horse[k].m_Purchase = true;
                    }
                    else
                    {
						ProgressionManager.Instance.SaveGameInfo.m_Horse[k].m_Equip = false;
                    }
                    break;      
            }
        }
    }

    public bool IsPurchase(equipmentType oType, int currentEquip)
    {
        // Reads the save flag directly; an index outside the slot array throws
        // IndexOutOfRangeException.
        return GetSlots(oType)[currentEquip].m_Purchase;
    }

    public  bool IsUnlock(equipmentType oType, int currentEquip)
    {
        return GetSlots(oType)[currentEquip].m_Unlock;
    }

    /// <summary>
    /// Any value other than Helmet, Armor or Sword falls to the horse slots.
    /// </summary>
    SaveGameInfo.Slot[] GetSlots(equipmentType oType)
    {
        switch (oType)
        {
            case equipmentType.Helmet:
                return ProgressionManager.Instance.SaveGameInfo.m_Helmet;
            case equipmentType.Armor:
                return ProgressionManager.Instance.SaveGameInfo.m_Armor;
            case equipmentType.Sword:
                return ProgressionManager.Instance.SaveGameInfo.m_Sword;
            default:
                return ProgressionManager.Instance.SaveGameInfo.m_Horse;
        }
    }

    /// <summary>
    /// Only the unlock flag is set; purchase and equip flags are left untouched.
    /// </summary>
    public void DoUnlock(equipmentType oType, int currentEquip)
    {
        switch (oType)
        {
            case equipmentType.Helmet:
				ProgressionManager.Instance.SaveGameInfo.m_Helmet[currentEquip].m_Unlock = true;
                break;
            case equipmentType.Armor:
				ProgressionManager.Instance.SaveGameInfo.m_Armor[currentEquip].m_Unlock = true;
                break;
            case equipmentType.Sword:
				ProgressionManager.Instance.SaveGameInfo.m_Sword[currentEquip].m_Unlock = true;
                break;
            case equipmentType.Horse:
				ProgressionManager.Instance.SaveGameInfo.m_Horse[currentEquip].m_Unlock = true;
                break;
        }
    }
}
