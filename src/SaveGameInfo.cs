/*
 * Stores gold and four arrays of four slots in a fixed binary layout: an Int32 for gold, then
 * helmet, armor, sword and horse in that order, with three booleans per slot. ReadBinary walks the
 * same order into the existing arrays, so the order and the array lengths must match on both
 * sides.
 */
using System.IO;
using RenvoTec;

/// <summary>
/// The save: gold and four slots of each gear type. A new save has slot 0 of each type unlocked,
/// purchased and equipped.
/// </summary>
public class SaveGameInfo : IDravatroSerializable
{
    /// <summary>
    /// Slot is a struct, so ReadBinary writes through slots[k] by index. AllSlots returns the field
    /// arrays themselves, so those writes reach the fields.
    /// </summary>
    public struct Slot
    {
        public bool m_Equip;
        public bool m_Purchase;
        public bool m_Unlock;
    }

    public int m_NbGold;
    public Slot[] m_Helmet = NewSlots();
    public Slot[] m_Armor = NewSlots();
    public Slot[] m_Sword = NewSlots();
    public Slot[] m_Horse = NewSlots();

    static Slot[] NewSlots()
    {
        Slot[] slots = new Slot[4];
        slots[0] = new Slot { m_Equip = true, m_Purchase = true, m_Unlock = true };
        return slots;
    }

    Slot[][] AllSlots
    {
        get { return new Slot[][] { m_Helmet, m_Armor, m_Sword, m_Horse }; }
    }

    /// <summary>
    /// With 4 bytes per Int32 and 1 byte per bool, a save is 4 + 4 × 4 × 3 = 52 bytes.
    /// </summary>
    public void WriteBinary(BinaryWriter i_Writer)
    {
        i_Writer.Write(m_NbGold);
        foreach (Slot[] slots in AllSlots)
        {
            foreach (Slot slot in slots)
            {
                i_Writer.Write(slot.m_Equip);
                i_Writer.Write(slot.m_Purchase);
                i_Writer.Write(slot.m_Unlock);
            }
        }
    }

    public void ReadBinary(BinaryReader i_Reader)
    {
        m_NbGold = i_Reader.ReadInt32();
        foreach (Slot[] slots in AllSlots)
        {
            for (int k = 0; k < slots.Length; k++)
            {
                slots[k].m_Equip = i_Reader.ReadBoolean();
                slots[k].m_Purchase = i_Reader.ReadBoolean();
                slots[k].m_Unlock = i_Reader.ReadBoolean();
            }
        }
    }
}
