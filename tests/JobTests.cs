using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;
using States = PlayerController.States;

/// <summary>
/// One test a job of ../shared/jobs.md, through the example's scene and commands, then the rules
/// the jobs rest on. One class: the engine stand-in's scene is static.
/// </summary>
public class JobTests
{
    static GameplayScene Play(params string[] i_Commands)
    {
        return PlayWith(false, false, i_Commands);
    }

    static GameplayScene PlayWith(bool i_Tournament, bool i_TestMode, params string[] i_Commands)
    {
        GameplayScene scene = new GameplayScene(i_Tournament, i_TestMode);
        scene.Wait(0.02f);
        foreach (string command in i_Commands)
        {
            scene.Run(command);
        }
        return scene;
    }

    static bool Playing(GameplayScene i_Scene, string i_Sound)
    {
        return Fabric.EventManager.PlayingOn(i_Scene.m_Player.gameObject).Contains(i_Sound);
    }

    static bool InState(MecanimControl i_Mecanim, string i_State)
    {
        return i_Mecanim.m_Anim.GetCurrentAnimatorStateInfo(0).IsName(i_State);
    }

    static MecanimControl Horse(GameplayScene i_Scene)
    {
        return i_Scene.m_Player.GetComponent<MecanimControl>();
    }

    [Fact]
    public void TapMovesRetargetsAndIdlesOnArrival()
    {
        GameplayScene scene = Play("tap 0 -6");
        Assert.Equal(States.moving, scene.m_Player.CurrentState);
        Assert.True(Playing(scene, "pl_pmk_horse_move") && InState(Horse(scene), MecanimControl.HorseRun));
        Assert.True(scene.m_Player.m_FloorMarker.activeSelf && scene.m_Player.m_FloorMarker.GetComponent<Animation>().isPlaying);

        scene.Run("wait 0.5");
        scene.Run("tap 3 -6");
        scene.Run("wait 4");
        Assert.Equal(States.idle, scene.m_Player.CurrentState);
        Assert.Equal("(3.00, 0.00, -6.00)", scene.m_Player._transform.position.ToString());
        Assert.False(scene.m_Player.m_FloorMarker.activeSelf || Playing(scene, "pl_pmk_horse_move"));

        scene.Run("tap 3 -6");
        Assert.Equal(States.idle, scene.m_Player.CurrentState);
    }

    [Fact]
    public void HoldDragReleaseChargesOppositeTheDrag()
    {
        GameplayScene scene = Play("hold 0 -3", "wait 1.5");
        Assert.All(scene.m_Player.m_JoustingCharge.m_Waves, wave => Assert.True(wave.activeSelf));
        Assert.Equal("(0.00, 0.05, 15.00)", scene.m_Player.m_FloorMarker.transform.position.ToString());
        Assert.True(Playing(scene, "pl_pmk_charge01"));

        scene.Run("release");
        Assert.Equal(States.charge, scene.m_Player.CurrentState);
        Assert.True(Playing(scene, "pl_pmk_charge02"));
        Assert.Equal("fxJoustingTrailIN", scene.m_Player.m_JoustingTrail.clip);
        for (int k = 0; k < 100 && !InState(Horse(scene), MecanimControl.HorseChargeWall); k++)
        {
            scene.Wait(0.02f);
        }
        scene.Run("wait 0.4");
        Assert.Equal(States.charge, scene.m_Player.CurrentState);
        Assert.True(scene.m_Player._transform.position.z >= 15.0f);

        scene.Run("wait 0.7");
        Assert.Equal(States.idle, scene.m_Player.CurrentState);
        Assert.Equal(0.0f, scene.m_Player._transform.position.x);

        foreach (string[] early in new[] { new[] { "hold 0 -3", "wait 1", "release" }, new[] { "hold 0 -1.9", "wait 1.5", "release" } })
        {
            scene = Play(early);
            Assert.Equal(States.idle, scene.m_Player.CurrentState);
            scene.Run("wait 1");
            Assert.Equal(Vector3.zero.ToString(), scene.m_Player._transform.position.ToString());
        }
    }

    [Fact]
    public void ChargeBreaksCratesHurtsEnemiesAndStopsAtWalls()
    {
        GameplayScene scene = Play("tap 0 12", "wait 4");
        MovingObject enemy = scene.m_Enemies[0];
        Assert.Equal(100, enemy.m_HP);
        Assert.True(scene.m_Objects.First(o => o.name == "Crate").activeSelf);

        scene = Play("hold 0 -3", "wait 1.5", "release", "wait 3");
        enemy = scene.m_Enemies[0];
        Assert.False(scene.m_Objects.First(o => o.name == "Crate").activeSelf);
        Assert.InRange(enemy.m_HP, 1, 99);
        Assert.Equal(0, (100 - enemy.m_HP) % (10 - 2));
        DamageMeter meter = UnityEngine.Object.FindObjectOfType<DamageMeter>();
        Assert.Equal(meter.transform, meter.m_Bar.parent);
        Assert.Equal((enemy._transform.position + Vector3.up * meter.m_Height).ToString(), meter.transform.position.ToString());
        Assert.Equal(enemy.m_HP / 100.0f, meter.m_Bar.localScale.x);

        scene.Run("hold 0 24");
        scene.Run("wait 1.5");
        scene.Run("release");
        scene.Run("wait 3");
        Assert.Equal(0, enemy.m_HP);
        Assert.False(enemy.gameObject.activeSelf);

        scene = Play("hold 3 0", "wait 1.5", "release", "wait 1");
        Assert.Equal(States.idle, scene.m_Player.CurrentState);
        Assert.InRange(scene.m_Player._transform.position.x, -10.0f, -8.0f);
    }

    [Fact]
    public void KeysAreCountedOnTheHudAndDoorsOpen()
    {
        GameplayScene scene = Play();
        GameObject key = scene.m_Objects.First(o => o.name == "Key");
        scene.Run("tap 12 0");
        scene.Run("wait 4");
        Assert.Equal(1, scene.m_Player.Key);
        Assert.Equal("1", scene.m_Player.Hud.m_KeyText.text);
        Assert.True(key == null);
        Assert.False(scene.m_Objects.First(o => o.name == "Door").activeSelf);
    }

    [Fact]
    public void HitsHurtLessDefenseUnlessBlockedAndDeathEndsTheGame()
    {
        GameplayScene scene = Play("hit 12");
        Assert.Equal(90, scene.m_Player.m_HP);
        Assert.Equal("(0.00, 0.00, -1.00)", scene.m_Player._transform.position.ToString());
        Assert.True(InState(scene.m_Player.m_Knight.m_Mecanim, MecanimControl.KnightHurt));
        scene.Run("hit 1");
        Assert.Equal(90, scene.m_Player.m_HP);

        Assert.Equal(100, Play("block on", "hit 12").m_Player.m_HP);
        Assert.Equal(100, Play("hold 0 -3", "hit 12").m_Player.m_HP);

        scene = Play("hit 500", "tap 0 -6", "wait 1.9");
        Assert.Equal(0, scene.m_Player.m_HP);
        Assert.True(scene.m_Player.m_IsDead && InState(scene.m_Player.m_Knight.m_Mecanim, MecanimControl.KnightDead));
        Assert.False(InputManager.Instance.DetectionEnable);
        Assert.Equal(States.idle, scene.m_Player.CurrentState);
        Assert.True(GameplayManager.Instance.IsGameStarted);
        scene.Run("wait 0.2");
        Assert.False(GameplayManager.Instance.IsGameStarted);
    }

    [Fact]
    public void CelebrationTurnsInputOff()
    {
        GameplayScene scene = Play("celebrate", "tap 0 -6");
        Assert.Equal(States.success, scene.m_Player.CurrentState);
        Assert.False(InputManager.Instance.DetectionEnable);
        Assert.True(InState(scene.m_Player.m_Knight.m_Mecanim, MecanimControl.KnightCelebration));
    }

    [Fact]
    public void PauseIdlesAndDropsAutoTargets()
    {
        GameplayScene scene = Play("tap 0 -6", "wait 0.5");
        scene.m_Player.m_Knight.m_AutoEnemyAttack = scene.m_Enemies[0];
        scene.Run("pause");
        scene.Run("wait 0.1");
        string paused = scene.m_Player._transform.position.ToString();
        scene.Run("tap 0 -6");
        scene.Run("wait 1");
        Assert.Equal(States.idle, scene.m_Player.CurrentState);
        Assert.Null(scene.m_Player.m_Knight.m_AutoEnemyAttack);
        Assert.Equal(paused, scene.m_Player._transform.position.ToString());
        Assert.True(Horse(scene).m_Anim.GetCurrentAnimatorStateInfo(0).normalizedTime > 0.5f);

        scene.Run("resume");
        scene.Run("tap 0 -6");
        Assert.Equal(States.moving, scene.m_Player.CurrentState);
    }

    [Fact]
    public void EnemiesWakeWithinOneTile()
    {
        GameplayScene scene = Play("tap 0 25", "wait 4");
        Assert.False(scene.m_Enemies[1].gameObject.activeSelf);
        scene.Run("tap 0 32");
        scene.Run("wait 2");
        Assert.True(scene.m_Enemies[1].gameObject.activeSelf);
    }

    [Fact]
    public void GearAndStatsComeFromTheEquippedSlots()
    {
        PlayerController player = Play().m_Player;
        Assert.Equal(new[] { 100, 100, 10, 2 }, new[] { player.m_HP, player.m_MaxHP, player.m_AttackPower, player.m_Defense });
        Assert.Equal("KnightMesh0", player.m_KnightRenderer.sharedMesh.name);
        Assert.Equal("HorseTexture0", player.m_HorseRenderer.materials[0].mainTexture.name);
        Assert.Equal(new[] { true, false, false, false }, player.m_ShieldGameObjs.Select(o => o.activeSelf));

        Assert.True(PlayWith(true, false).m_Player.m_SwordGameObj[3].activeSelf);
        player = PlayWith(false, true).m_Player;
        Assert.Equal(new[] { 50, 50, 5, 1 }, new[] { player.m_HP, player.m_MaxHP, player.m_AttackPower, player.m_Defense });
    }

    [Fact]
    public void IdleSoundRepeatsAndAnimationValuesFollowTheRun()
    {
        TextWriter console = Console.Out;
        StringWriter log = new StringWriter();
        Console.SetOut(log);
        try
        {
            GameplayScene scene = Play("wait 4.9");
            Assert.Single(log.ToString().Split("PlaySound pl_pmk_horse_idle").Skip(1));
            scene.Run("wait 10.2");
            Assert.True(log.ToString().Split("PlaySound pl_pmk_horse_idle").Length - 1 >= 2);

            scene.Run("tap 6 6");
            scene.Run("wait 0.5");
            Animator horse = Horse(scene).m_Anim;
            Assert.True(horse.GetFloat("horseMoveSpeed") > 0.0f && horse.GetFloat("horseMoveDir") > 0.0f);
            scene.Run("wait 5");
            Assert.Equal(0.0f, horse.GetFloat("horseMoveSpeed"));
        }
        finally
        {
            Console.SetOut(console);
        }
    }

    [Fact]
    public void EquipmentReadsAndWritesTheSave()
    {
        GameplayScene scene = new GameplayScene(false, false);
        SaveGameInfo save = ProgressionManager.Instance.SaveGameInfo;
        save.m_Sword[0].m_Equip = false;
        save.m_Sword[2].m_Equip = true;
        scene.Wait(0.06f);
        Assert.Equal(0, EquipmentManager.Instance.m_Equip_Sword);
        scene.Wait(0.06f);
        Assert.Equal(2, EquipmentManager.Instance.m_Equip_Sword);

        scene.Run("equip Helmet 1");
        Assert.Contains("Helmet 1 purchased True unlocked False", scene.Status());
        Assert.Equal(new[] { false, true, false, false }, save.m_Helmet.Select(slot => slot.m_Equip));
        scene.Run("unlock Horse 3");
        Assert.Contains("Horse 3 purchased False unlocked True", scene.Status());

        scene.Run("gold 250");
        Assert.Equal(250, EquipmentManager.Instance.Gold);
        Assert.Equal(250, save.m_NbGold);
    }

    [Fact]
    public void MenuPreviewsGearWithoutEquipping()
    {
        GameplayScene scene = Play();
        Assert.True(scene.m_Menu.m_SwordGameObj[0].activeSelf);
        Assert.Equal("menu: KnightMesh1 KnightTexture1 HorseTexture2 sword 3 shield 0", scene.Run("menu 1 2 3 0"));
        Assert.Equal(0, EquipmentManager.Instance.m_Equip_Sword);
        Assert.True(scene.m_Player.m_SwordGameObj[0].activeSelf);
    }

    [Fact]
    public void SaveInfoRoundTripsAndOtherTypesAreRefused()
    {
        string file = Path.GetTempFileName();
        GameplayScene scene = Play("wait 0.2", "gold 77", "equip Armor 2", "save " + file, "gold 5", "equip Armor 0", "load " + file);
        Assert.Equal(77, ProgressionManager.Instance.SaveGameInfo.m_NbGold);
        Assert.True(ProgressionManager.Instance.SaveGameInfo.m_Armor[2].m_Equip);

        foreach (string stored in new[] { typeof(string).FullName, "Renamed.SaveGameInfo" })
        {
            using (BinaryWriter writer = new BinaryWriter(File.Create(file)))
            {
                writer.Write(stored);
            }
            Assert.StartsWith("error: InvalidCastException", scene.Run("load " + file));
        }
        Assert.StartsWith("error: FileNotFoundException", scene.Run("load " + file + ".none"));
        File.Delete(file);
    }
}
