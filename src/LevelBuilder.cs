using UnityEngine;

/// <summary>
/// The level's rooms and enemies on a grid of square tiles. The level is laid out in the scene.
/// </summary>
public class LevelBuilder : Singleton<LevelBuilder>
{
    public Room[] m_Rooms;
    public MovingObject[] m_Enemies;
    public float m_TileSize = 10.0f;
    public int m_Columns = 100;

    public Room GetRoomAtIndex(int i_Index)
    {
        return m_Rooms[i_Index];
    }

    /// <summary>Activates the living enemies within one tile of (i_X, i_Y).</summary>
    public void ActivateEnemyNearTile(int i_X, int i_Y, int i_Index)
    {
        foreach (MovingObject enemy in m_Enemies)
        {
            int x = Mathf.FloorToInt(enemy.transform.position.x / m_TileSize);
            int y = Mathf.FloorToInt(enemy.transform.position.z / m_TileSize);
            if (enemy.m_HP > 0 && Mathf.Abs(x - i_X) <= 1 && Mathf.Abs(y - i_Y) <= 1)
            {
                enemy.gameObject.SetActive(true);
            }
        }
    }
}
