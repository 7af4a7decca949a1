/*
 * Builds the Gameplay scene entirely in code and passes every GameObject it creates through Make,
 * so each one lands in m_Objects. The constructor creates the manager singletons, the HUD, the
 * level, the player horse with its knight and gear, two objects turned into assets, the props and
 * the menu, and it fills each component's fields by hand. Run parses a command line and acts on
 * the player, the managers or the save. Wait advances EngineLoop in fixed steps and replays a held
 * touch before each step. Status reads everything back as one line. The hold position and the last
 * equipment type and slot are shared between these methods.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using RenvoTec;
using UnityEngine;

/// <summary>
/// Plays the engine's part for the Gameplay scene: makes its objects in code and sets their fields
/// as the scene would (blank placeholder art), steps frames of 1/50 s and plays the touch screen.
/// </summary>
public class GameplayScene
{
    /// <summary>
    /// Step length in seconds. Wait divides by it, so waiting 1 second runs 50 steps.
    /// </summary>
    const float k_Frame = 0.02f;

    public PlayerController m_Player;
    public MovingObject[] m_Enemies;
    public PlayerMenu m_Menu;
    /// <summary>
    /// Holds every GameObject made through Make, children included, in creation order. Program
    /// prints their names and positions at startup.
    /// </summary>
    public List<GameObject> m_Objects = new List<GameObject>();

    /// <summary>
    /// Set by "hold" and cleared by "release". While it is set, Wait sends m_HoldPos to the player
    /// again before every step.
    /// </summary>
    bool m_Holding;
    Vector3 m_HoldPos;
    /// <summary>
    /// Set by "equip" and "unlock". Status adds the purchased and unlocked report only after
    /// m_LastSlot has left its starting value of -1.
    /// </summary>
    EquipmentManager.equipmentType m_LastType;
    int m_LastSlot = -1;

    /// <summary>
    /// i_Tournament goes to GameplayManager.IsTournament and i_TestMode goes to
    /// ProgressionManager.m_TestMode.
    /// </summary>
    public GameplayScene(bool i_Tournament, bool i_TestMode)
    {
        EngineLoop.Reset();
        // The managers are created here so that Singleton.Instance finds these objects with
        // FindObjectOfType instead of creating bare ones of its own.
        Add<GameplayManager>("GameplayManager").IsTournament = i_Tournament;
        Add<ProgressionManager>("ProgressionManager").m_TestMode = i_TestMode;
        EquipmentManager equipment = Add<EquipmentManager>("EquipmentManager");
        // Each array holds four blank objects named with a slot suffix, for example KnightMesh0 to
        // KnightMesh3. The "menu" command prints these names to show which slot is in use.
        equipment.m_KnightMeshs = Placeholders<Mesh>("KnightMesh");
        equipment.m_KnightTextures = Placeholders<Texture>("KnightTexture");
        equipment.m_HorseTextures = Placeholders<Texture>("HorseTexture");
        // Four values per gear type, one for each slot index 0 to 3, matching the four
        // placeholders above.
        equipment.mValueHelmet = new int[] { 2, 4, 6, 8 };
        equipment.mValueArmor = new int[] { 100, 120, 140, 160 };
        equipment.mValueSword = new int[] { 10, 15, 20, 25 };
        Add<InputManager>("InputManager");
        Add<FabricManager>("FabricManager");
        Add<FeedbackManager>("FeedbackManager");
        Add<WindowsManager>("WindowsManager");

        HudWindow hud = Add<HudWindow>("Hud");
        hud.m_KeyText = Add<TextMesh>("KeyText", 0, 0, hud.transform);
        // Starts at "0". Status prints it beside the player's Key count, so the two can be
        // compared.
        hud.m_KeyText.text = "0";
        hud.m_LowHealthAlert = Make("LowHealthAlert", 0, 0, hud.transform);

        LevelBuilder level = Add<LevelBuilder>("LevelBuilder");
        // The rooms sit 20 units apart along z, at 0, 20 and 40.
        level.m_Rooms = new Room[] { Add<Room>("Room0", 0, 0), Add<Room>("Room1", 0, 20), Add<Room>("Room2", 0, 40) };
        // Both fields refer to the same array. With LevelBuilder's default tile size of 10, Enemy
        // (z 9) is in tile row 0 and FarEnemy (z 45) is in row 4, so ActivateEnemyNearTile wakes
        // the inactive FarEnemy only from rows 3 to 5.
        level.m_Enemies = m_Enemies = new MovingObject[] { Enemy("Enemy", 0, 9, true), Enemy("FarEnemy", 0, 45, false) };

        GameObject horse = Make("Player", 0, 0);
        // The Rigidbody is added before PlayerController, so it already exists when that component
        // is attached.
        horse.AddComponent<Rigidbody>();
        Body(horse, 1.0f, false, "Player");
        MecanimControl horseMecanim = Mecanim(horse);
        m_Player = horse.AddComponent<PlayerController>();
        m_Player.m_MaxHP = m_Player.m_HP = 50;
        m_Player.m_AttackPower = 5;
        m_Player.m_Defense = 1;
        m_Player.mHurtKnockback = 1.0f;

        // The knight is a child of the horse and gets its own Mecanim and renderer, separate from
        // the horse's.
        GameObject knightObj = Make("Knight", 0, 0, horse.transform);
        m_Player.m_Knight = knightObj.AddComponent<Knight>();
        m_Player.m_Knight.m_Mecanim = Mecanim(knightObj);
        m_Player.m_KnightRenderer = Renderer(knightObj);
        m_Player.m_HorseRenderer = Renderer(horse);
        // Gear gives four children each, for example Sword0 to Sword3. Status reports the index of
        // the first active one.
        m_Player.m_SwordGameObj = Gear("Sword", knightObj.transform);
        m_Player.m_ShieldGameObjs = Gear("Shield", knightObj.transform);
        m_Player.m_EndCamSequence = Make("EndCamSequence", 0, 0, horse.transform);
        m_Player.m_FloorMarker = Make("FloorMarker", 0, 0, horse.transform);
        m_Player.m_FloorMarker.AddComponent<Animation>();
        m_Player.m_FloorInteract = Make("FloorInteract", 0, 0, horse.transform);
        m_Player.m_SlashFx = Add<Animation>("SlashFx", 0, 0, horse.transform);
        Add<FaceCamera>("SlashQuad", 0, 0, m_Player.m_SlashFx.transform);
        m_Player.m_JoustingTrail = Add<Animation>("JoustingTrail", 0, 0, horse.transform);

        // Wave0 to Wave3 fill m_Waves. With four waves, StartCharge spaces them by a third of the
        // wind-up: for 1.5 s, wave 0 shows at once and the others follow at 0.5 s intervals.
        JoustingTimeAdjust jousting = Add<JoustingTimeAdjust>("JoustingCharge", 0, 0);
        jousting.m_Waves = Gear("Wave", jousting.transform);
        // The object is turned into an asset and then handed to the player as
        // m_JoustingChargeOriginal.
        EngineLoop.MakeAsset(jousting.gameObject);
        m_Player.m_JoustingChargeOriginal = jousting.gameObject;

        // The Bar child's x scale follows the hit enemy's HP share, for example 95/100 gives 0.95.
        // The meter is also turned into an asset and handed to the player.
        DamageMeter meter = Add<DamageMeter>("DamageBar", 0, 0);
        meter.m_Bar = Make("Bar", 0, 0, meter.transform).transform;
        EngineLoop.MakeAsset(meter.gameObject);
        m_Player.mDamageBarRef = meter.gameObject;

        // Props placed around the origin. The key and door are triggers, while the crate and wall
        // are solid bodies, each on its named layer.
        Body(Add<InteractiveObject>("Crate", 0, 4).gameObject, 0.5f, false, "Interactive");
        Body(Make("Wall", -12, 0), 2.0f, false, "Wall");
        Body(Add<KeyCollectable>("Key", 6, 0).gameObject, 0.5f, true, "Default");
        Body(Add<Door>("Door", 12, 0).gameObject, 0.5f, true, "Default");
        Add<Camera>("Main Camera").transform.position = new Vector3(0, 20, -10);

        // The menu sits at x 100, away from play, with its own knight, renderers, gear and
        // animators. "menu" drives these, not the player's copies.
        m_Menu = Add<PlayerMenu>("PlayerMenu", 100, 0);
        GameObject menuKnight = Make("MenuKnight", 100, 0, m_Menu.transform);
        m_Menu.m_KnightRenderer = Renderer(menuKnight);
        m_Menu.m_HorseRenderer = Renderer(m_Menu.gameObject);
        m_Menu.m_SwordGameObj = Gear("MenuSword", menuKnight.transform);
        m_Menu.m_ShieldGameObjs = Gear("MenuShield", menuKnight.transform);
        m_Menu.m_MecanimHorse = Mecanim(m_Menu.gameObject);
        m_Menu.m_MecanimKnight = Mecanim(menuKnight);
    }

    /// <summary>
    /// Places the object on the y = 0 plane, then sets the parent. Every object is recorded in
    /// m_Objects whether it has a parent or not.
    /// </summary>
    GameObject Make(string i_Name, float i_X, float i_Z, Transform i_Parent = null)
    {
        GameObject go = new GameObject(i_Name);
        go.transform.position = new Vector3(i_X, 0, i_Z);
        go.transform.parent = i_Parent;
        m_Objects.Add(go);
        return go;
    }

    T Add<T>(string i_Name, float i_X = 0, float i_Z = 0, Transform i_Parent = null) where T : Component
    {
        return Make(i_Name, i_X, i_Z, i_Parent).AddComponent<T>();
    }

    /// <summary>
    /// Makes four non-GameObject assets named i_Name plus 0 to 3. Because they bypass Make, they
    /// never appear in m_Objects.
    /// </summary>
    static T[] Placeholders<T>(string i_Name) where T : UnityEngine.Object, new()
    {
        return Enumerable.Range(0, 4).Select(k => new T { name = i_Name + k }).ToArray();
    }

    /// <summary>
    /// Makes four GameObjects at the origin under i_Parent, named i_Name plus 0 to 3.
    /// </summary>
    GameObject[] Gear(string i_Name, Transform i_Parent)
    {
        return Enumerable.Range(0, 4).Select(k => Make(i_Name + k, 0, 0, i_Parent)).ToArray();
    }

    /// <summary>
    /// A single collider carries the radius and trigger flag, and the layer is looked up by name.
    /// </summary>
    static void Body(GameObject i_Object, float i_Radius, bool i_Trigger, string i_Layer)
    {
        Collider collider = i_Object.AddComponent<Collider>();
        collider.radius = i_Radius;
        collider.isTrigger = i_Trigger;
        i_Object.layer = LayerMask.NameToLayer(i_Layer);
    }

    /// <summary>
    /// The Animator is added to the same object and linked as m_Anim, which SetTarget and the
    /// animation events rely on.
    /// </summary>
    static MecanimControl Mecanim(GameObject i_Object)
    {
        MecanimControl mecanim = i_Object.AddComponent<MecanimControl>();
        mecanim.m_Anim = i_Object.AddComponent<Animator>();
        return mecanim;
    }

    /// <summary>
    /// Gives one material named after the object, for example "KnightMaterial".
    /// </summary>
    static SkinnedMeshRenderer Renderer(GameObject i_Object)
    {
        SkinnedMeshRenderer renderer = i_Object.AddComponent<SkinnedMeshRenderer>();
        renderer.materials = new Material[] { new Material { name = i_Object.name + "Material" } };
        return renderer;
    }

    /// <summary>
    /// With HP 100 and defense 2, MovingObject.Hurt with 7 damage leaves 95. Damage of 2 or less
    /// does nothing, and reaching 0 calls Dead, which deactivates the enemy.
    /// </summary>
    MovingObject Enemy(string i_Name, float i_X, float i_Z, bool i_Active)
    {
        MovingObject enemy = Add<MovingObject>(i_Name, i_X, i_Z);
        Body(enemy.gameObject, 1.0f, false, "Enemy");
        enemy.m_MaxHP = enemy.m_HP = 100;
        enemy.m_Defense = 2;
        // An inactive enemy is skipped by "hit" and listed as inactive in Status.
        enemy.gameObject.SetActive(i_Active);
        return enemy;
    }

    /// <summary>Steps frames of 1/50 s; a finger held down drags to the hold position on each.</summary>
    public void Wait(float i_Seconds)
    {
        // The step count is the rounded quotient. 1 s gives 50 steps, while 0.005 s or a negative
        // time gives none.
        for (int k = (int)Math.Round(i_Seconds / k_Frame); k > 0; k--)
        {
            // While detection is off, the hold is not replayed but stays set, so it resumes once
            // detection is back on.
            if (m_Holding && InputManager.Instance.DetectionEnable)
            {
                m_Player.Holding(m_HoldPos);
            }
            EngineLoop.Step(k_Frame);
        }
    }

    /// <summary>Runs one command line; returns what it prints before the status line, or null.</summary>
    public string Run(string i_Line)
    {
        // A blank line gives no words, so words[0] throws and comes back as an error line. Program
        // skips blank lines before calling Run.
        string[] words = i_Line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        try
        {
            return Run(words[0], words.Skip(1).ToArray());
        }
        catch (Exception e)
        {
            // Any exception from parsing or from game code becomes one output line, so a bad
            // command does not end the input loop.
            return "error: " + e.GetType().Name + ": " + e.Message;
        }
    }

    string Run(string i_Command, string[] i_Args)
    {
        // Detection is read once per command. "hold" and "release" update m_Holding even when it
        // is off, but only reach the player when it is on.
        bool input = InputManager.Instance.DetectionEnable;
        // Numbers use the invariant culture, so "1.5" always reads as 1.5. A missing argument
        // throws IndexOutOfRangeException.
        Func<int, float> number = k => float.Parse(i_Args[k], CultureInfo.InvariantCulture);
        switch (i_Command)
        {
            case "tap":
                if (input) m_Player.MoveTo(new Vector3(number(0), 0, number(1)), false);
                break;
            case "hold":
                m_HoldPos = new Vector3(number(0), 0, number(1));
                m_Holding = true;
                if (input) m_Player.Holding(m_HoldPos);
                break;
            case "release":
                m_Holding = false;
                if (input) m_Player.Released();
                break;
            case "wait":
                Wait(number(0));
                break;
            case "hit":
                // Picks the active enemy nearest the player. OrderBy is stable, so on a tie the
                // earlier array entry wins.
                MovingObject enemy = m_Enemies.Where(e => e.gameObject.activeSelf)
                    .OrderBy(e => Vector3.Distance(e._transform.position, m_Player._transform.position)).FirstOrDefault();
                if (enemy == null) return "no active enemy";
                // The damage is truncated toward zero, so "hit 7.9" deals 7. The enemy's position
                // is the origin of the hit.
                m_Player.Hurt((int)number(0), enemy._transform.position, false);
                break;
            case "block":
                // Any argument other than "on" turns blocking off.
                m_Player.m_Knight.m_Blocking = i_Args[0] == "on";
                break;
            case "pause":
            case "resume":
                GameplayManager.Instance.IsGamePaused = i_Command == "pause";
                break;
            case "celebrate":
                m_Player.SuccessCelebration();
                break;
            case "equip":
            case "unlock":
                // The type and slot are stored before the manager call, so Status reports them
                // even when that call throws. An unknown type name throws before anything is
                // stored.
                m_LastType = Enum.Parse<EquipmentManager.equipmentType>(i_Args[0]);
                m_LastSlot = int.Parse(i_Args[1]);
                if (i_Command == "equip") EquipmentManager.Instance.DoEquip(m_LastType, m_LastSlot);
                else EquipmentManager.Instance.DoUnlock(m_LastType, m_LastSlot);
                break;
            case "gold":
                EquipmentManager.Instance.Gold = int.Parse(i_Args[0]);
                break;
            case "menu":
                // Takes four numbers truncated to ints. The output names the mesh and textures now
                // shown and gives each gear index, or -1 when none is active.
                m_Menu.UpdateVisual((int)number(0), (int)number(1), (int)number(2), (int)number(3));
                return "menu: " + m_Menu.m_KnightRenderer.sharedMesh.name + " " + m_Menu.m_KnightRenderer.materials[0].mainTexture.name
                    + " " + m_Menu.m_HorseRenderer.materials[0].mainTexture.name + " sword " + Shown(m_Menu.m_SwordGameObj) + " shield " + Shown(m_Menu.m_ShieldGameObjs);
            case "save":
                // File.Create replaces any existing file. Disposing the writer closes the file
                // before "saved" is returned.
                using (BinaryWriter writer = new BinaryWriter(File.Create(i_Args[0])))
                {
                    DravatroSerializerClass<SaveGameInfo>.Write(writer, ProgressionManager.Instance.SaveGameInfo);
                }
                return "saved " + i_Args[0];
            case "load":
                using (BinaryReader reader = new BinaryReader(File.OpenRead(i_Args[0])))
                {
                    SaveGameInfo info;
                    // The value Read returns replaces the whole SaveGameInfo held by
                    // ProgressionManager.
                    ProgressionManager.Instance.SaveGameInfo = DravatroSerializerClass<SaveGameInfo>.Read(reader, out info);
                }
                return "loaded " + i_Args[0];
            default:
                return "unknown command: " + i_Command;
        }
        return null;
    }

    /// <summary>
    /// Returns the index of the first active object, or -1 when none is active. If only Sword2 is
    /// active, it gives 2.
    /// </summary>
    static int Shown(GameObject[] i_Objects)
    {
        return Array.FindIndex(i_Objects, o => o.activeSelf);
    }

    public string Status()
    {
        PlayerController p = m_Player;
        EquipmentManager equipment = EquipmentManager.Instance;
        // The slot part is empty until the first successful parse of an equip or unlock slot, and
        // otherwise re-queries the manager for that type and slot on each call.
        string slot = m_LastSlot < 0 ? "" : string.Format(" | {0} {1} purchased {2} unlocked {3}", m_LastType, m_LastSlot,
            equipment.IsPurchase(m_LastType, m_LastSlot), equipment.IsUnlock(m_LastType, m_LastSlot));
        return string.Format("state {0} | pos {1} | HP {2}/{3} | attack {4} | defense {5} | keys {6} (HUD {7}) | gold {8}"
            + " | equip helmet {9} armor {10} sword {11} horse {12} | shown sword {13} shield {14} | sounds [{15}] | enemies {16}"
            + " | started {17} | input {18}{19}",
            p.CurrentState, p._transform.position, p.m_HP, p.m_MaxHP, p.m_AttackPower, p.m_Defense, p.Key, p.Hud.m_KeyText.text,
            equipment.Gold, equipment.m_Equip_Helmet, equipment.m_Equip_Armor, equipment.m_Equip_Sword, equipment.m_Equip_Horse,
            Shown(p.m_SwordGameObj), Shown(p.m_ShieldGameObjs), string.Join(" ", Fabric.EventManager.PlayingOn(p.gameObject)),
            string.Join(" ", m_Enemies.Select(e => e.gameObject.name + " " + e.m_HP + (e.gameObject.activeSelf ? " active" : " inactive"))),
            GameplayManager.Instance.IsGameStarted, InputManager.Instance.DetectionEnable, slot);
    }
}
