/*
 * Drives a level end to end through the Play and Engine helpers: every fact opens with
 * Play.Launch, may seed PlayerPrefs, then calls Play.Level, so saved values set in between are
 * what the level starts from. Time moves only through Engine.Run, Engine.Frame or Play.RunUntil,
 * and input through Input.SetAxis and Input.Press. Results are read back as UI texts, PlayerPrefs
 * values, positions and sound counts from Play.Played. Creatures and companions are picked by
 * index in Play.Deaths, so the numbers in these facts depend on the order in which the level lists
 * them.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.UI;
using Xunit;

public class LevelTests
{
    /// <summary>
    /// Shortcut to a creature's health component by its index in Play.Deaths.creatures.
    /// </summary>
    static CreatureHealther Health(int creature) => Play.Deaths.creatures[creature].GetComponent<CreatureHealther>();

    /// <summary>
    /// Puts the player on the creature's x axis at that offset; Near(0, -1.5f), for example, stands
    /// 1.5 units on the negative x side of creature 0, with y and z equal to the creature's.
    /// </summary>
    static void Near(int creature, float distance) =>
        Play.Player.position = Play.Deaths.creatures[creature].transform.position + new Vector3(distance, 0, 0);

    [Fact]
    public void SavedNamesFillTheFieldsAndChangeNameSavesANewOne()
    {
        Play.Launch();
        Play.Level();
        // With no saved names, the field and labels show Hero and Friend; ChangeName must update
        // both the saved Name1 and its label.
        Assert.Equal(("Hero", "Hero", "Friend"), (Play.Get<InputField>("Name1").text, Play.Text("Name1Label"), Play.Text("Name2Label")));
        Play.Get<NameChanger>("Name1").ChangeName("Ana Lu");
        Assert.Equal(("Ana Lu", "Ana Lu"), (PlayerPrefs.GetString("Name1"), Play.Text("Name1Label")));
    }

    [Fact]
    public void StatsAtStartComeFromTheSavedStatsAndLevel()
    {
        Play.Launch();
        // These prefs go in after Launch and before Level, so the level starts from them.
        PlayerPrefs.SetInt("Vitality", 2);
        PlayerPrefs.SetInt("Strenght", 3);
        PlayerPrefs.SetInt("Dexterity", 10);
        PlayerPrefs.SetInt("Language", 2);
        Play.Level();
        // At level 1 health grows by 20 per Vitality point from a base of 100: Vitality 2 gives
        // 140, just as Vitality 1 gives 120 in UpgradeStat below.
        Assert.Equal(("140 / 140", "70 / 70"), (Play.Text("PlayerHealth"), Play.Text("Companion2Health")));
        Assert.Equal(new[] { "140", "350", "240%", "22-27" }, Play.Prefs.statTexts.Select(t => t.text));
        Assert.Equal(1.6f, Play.Deaths.companions[0].attackSpeed, 3);
        // A fresh level starts at level 1 with 0 of 55 experience and one upgrade point; Language
        // 2 picks the text of the points label.
        Assert.Equal(("1", "0/55", "Pontos de atualização: 1"), (Play.Text("Level"), Play.Prefs.experienceText.text, Play.Prefs.pointText.text));
        Input.SetAxis("Vertical", 1);
        Engine.Run(1);
        // One second of full forward input moves the player about 3.5 units along z, checked to
        // one decimal.
        Assert.Equal(3.5f, Play.Player.position.z, 1);

        // A saved level of 0 must still give an experience bar fill between 0 and 1.
        Play.Launch();
        PlayerPrefs.SetInt("Level", 0);
        Play.Level();
        Assert.InRange(Play.Get<Image>("ExpBar").fillAmount, 0, 1);
    }

    [Fact]
    public void UpgradeStatSpendsAPointAndAppliesTheStat()
    {
        Play.Launch();
        Play.Level();
        var prefs = Play.Prefs;
        prefs.UpgradeStat(0);
        Assert.Equal((1, 0), (PlayerPrefs.GetInt("Vitality"), PlayerPrefs.GetInt("Upgrade")));
        // The only point went into Vitality, so every upgrade button turns off and the up arrow
        // hides; the stat text, the health and the first slider show the new value, and the
        // upgrade sound plays once.
        Assert.Equal(("120", "120 / 120", 1f), (prefs.statTexts[0].text, Play.Text("PlayerHealth"), prefs.upSliders[0].value));
        Assert.All(prefs.upButtons, b => Assert.False(b.interactable));
        Assert.False(prefs.upArrow.activeSelf);
        Assert.Equal(1, Play.Played(prefs, "upgrade"));

        Play.Launch();
        PlayerPrefs.SetInt("Level", 40);
        PlayerPrefs.SetInt("Upgrade", 2);
        Play.Level();
        Play.Prefs.UpgradeStat(0);
        Play.Prefs.UpgradeStat(1);
        Assert.Equal(("144 / 144", "16-19"), (Play.Text("PlayerHealth"), Play.Prefs.statTexts[3].text));
    }

    [Fact]
    public void PlayerMovesAndItsWeaponHitsOncePerCooldown()
    {
        Play.Launch();
        Play.Level(companions: false);
        Input.SetAxis("Horizontal", 1);
        Engine.Run(1);
        Input.SetAxis("Horizontal", 0);
        // One second of full sideways input moves the player about 3 units along x, and walking
        // plays footsteps.
        Assert.Equal(3f, Play.Player.position.x, 1);
        Assert.True(Play.Played(Play.Player, "footstep") > 0);

        Near(0, -1.5f);
        Engine.Run(.1f);
        var bar = Play.Get<Image>("EnergyFill");
        Input.Press(KeyCode.Space);
        Engine.Run(.4f);
        // The second press comes 0.4 s after the first, within the weapon's cooldown, so only one
        // hit lands and the bar stays near 0.6.
        Input.Press(KeyCode.Space);
        Engine.Run(.5f);
        Assert.InRange(bar.fillAmount, .55f, .65f);
        // With extraDamage on, one more hit must empty the bar.
        Play.Player.GetComponent<Player>().extraDamage.SetActive(true);
        Input.Press(KeyCode.Space);
        Engine.Run(.5f);
        Assert.Equal(0, bar.fillAmount);
    }

    [Fact]
    public void CreaturesHuntTheirTargetFleeAndWander()
    {
        Play.Launch();
        Play.Level(companions: false);
        // Creatures 1, 2 and 4 are left alone; their spawn positions are kept so it can be checked
        // that they wander.
        var others = new[] { 1, 2, 4 }.Select(i => Play.Deaths.creatures[i].transform).ToArray();
        var spawns = others.Select(t => t.position).ToArray();
        Near(0, 6);
        // Creature 0, six units away, must hit the player within 5 s and again within another 5 s.
        Assert.True(Play.RunUntil(() => Play.Played(Play.Player, "playerHit") > 0, 5));
        Assert.NotEqual("100 / 100", Play.Text("PlayerHealth"));
        Assert.True(Play.RunUntil(() => Play.Played(Play.Player, "playerHit") > 1, 5));

        var deer = Play.Deaths.creatures[3];
        var from = deer.transform.position;
        // Four units from the player, the deer switches to a speed of 6 within 0.04 s and moves
        // off.
        Near(3, 4);
        Engine.Run(.04f);
        Assert.Equal(6, deer.GetComponent<NavMeshAgent>().speed);
        Engine.Run(1);
        Assert.NotEqual(from, deer.transform.position);
        Engine.Run(10);
        // After 11 s more, at least one of the untouched creatures has left its spawn.
        Assert.NotEqual(spawns, others.Select(t => t.position));
    }

    [Fact]
    public void HealthBarFollowsACreatureWhileThePlayerIsNear()
    {
        Play.Launch();
        Play.Level(companions: false);
        var wolf = Play.Deaths.creatures[1];
        Near(1, 5);
        Engine.Run(1);
        var bar = GameObject.Find("EnergyBar");
        // Standing 5 units from creature 1 shows its bar, labelled 2 Wolf, about 2 units above it.
        Assert.Equal("2 Wolf", Play.Text("EnergyLabel"));
        Assert.True(Vector3.Distance(wolf.transform.position + Vector3.up * 2, bar.transform.position) < .2f);
        // At 80 units away, one 0.02 s frame is enough to hide the bar.
        Play.Player.position = new Vector3(0, 0, 80);
        Engine.Frame(.02f);
        Assert.False(bar.activeSelf);

        Near(1, 5);
        Engine.Frame(.02f);
        Health(1).GetDamage(Play.Player, 100);
        // After the hit the bar is still shown at 1.9 s and gone by 2.1 s.
        Engine.Run(1.9f);
        Assert.True(bar.activeSelf);
        Engine.Run(.2f);
        Assert.False(bar.activeSelf);
    }

    [Fact]
    public void DeadCreatureSinksAndRespawnsWhenThePlayerIsNear()
    {
        Play.Launch();
        Play.Level(companions: false);
        var wolf = Play.Deaths.creatures[0];
        Health(0).GetDamage(Play.Player, 100);
        // After the kill, the wolf sinks below y = 0 within 6 s and is inactive by 7.5 s.
        Engine.Run(6);
        Assert.True(wolf.transform.position.y < 0);
        Engine.Run(1.5f);
        Assert.False(wolf.gameObject.activeSelf);
        // It is still inactive 6 + 1.5 + 92 = 99.5 s after death. It must then return within 1.5
        // s, at its spawn (25, 0, 0), and stay for at least 4 s.
        Engine.Run(92);
        Assert.False(wolf.gameObject.activeSelf);
        Assert.True(Play.RunUntil(() => wolf.gameObject.activeSelf, 1.5f));
        Assert.True(Vector3.Distance(wolf.transform.position, new Vector3(25, 0, 0)) < .1f);
        Assert.False(Play.RunUntil(() => !wolf.gameObject.activeSelf, 4));

        // With the player 500 units away, every creature is inactive within 1.1 s.
        Play.Player.position = new Vector3(500, 0, 0);
        Engine.Run(1.1f);
        Assert.All(Play.Deaths.creatures, c => Assert.False(c.gameObject.activeSelf));
    }

    [Fact]
    public void KillsByPlayerOrCompanionCountForQuestsExperienceAndHealth()
    {
        Play.Launch();
        PlayerPrefs.SetInt("Level", 9);
        // Level 9 with 4400 experience sits 55 below the 4455 needed, which makes the kills below
        // easy to trace.
        PlayerPrefs.SetInt("CurrentExp", 4400);
        Play.Level(companions: false);
        Play.Player.GetComponent<PlayerHealther>().GetDamage(20);
        Play.Deaths.companions[0].GetComponent<PlayerHealther>().GetDamage(20);
        Health(0).GetDamage(Play.Player, 100);
        // The player's kill of creature 0 adds 25 experience (4400 + 25 = 4425) and 5 health (100
        // - 20 + 5 = 85), and moves the wolf quest to 1 of 2.
        Assert.Equal(("Wolf 1/2", "4425/4455"), (Play.Text("Quest"), Play.Prefs.experienceText.text));
        Assert.Equal(("85 / 100", "32 / 50"), (Play.Text("PlayerHealth"), Play.Text("Companion1Health")));
        Engine.Run(3.1f);
        // The two popups read +5HP and +25XP after 3.1 s and are gone 2 s later.
        Assert.Equal(new[] { "+5HP", "+25XP" }, Object.FindObjectsOfType<DamageFollow>().Select(n => n.GetComponent<Text>().text));
        Engine.Run(2);
        Assert.Empty(Object.FindObjectsOfType<DamageFollow>());

        // A companion's kill still counts: the second wolf ends the quest, QuestActive becomes 1
        // and the Deer quest starts.
        Health(1).GetDamage(Play.Deaths.companions[1].transform, 100);
        Assert.Equal(("Deer 0/1", 1), (Play.Text("Quest"), PlayerPrefs.GetInt("QuestActive")));
        // 20/5500 at level 10 means this kill gave 50: 4425 + 50 = 4475, which is 20 past 4455.
        // Upgrade points reach 2, the level-up sound and particles play once, and the first skill
        // lock opens.
        Assert.Equal(("10", "20/5500", 2), (Play.Text("Level"), Play.Prefs.experienceText.text, PlayerPrefs.GetInt("Upgrade")));
        Assert.Equal((1, 1), (Play.Played(Play.Prefs, "levelUp"), Play.Prefs.levelUp.played));
        Assert.False(Play.Prefs.skillLocks[0].activeSelf);
        Health(3).GetDamage(Play.Deaths.creatures[2].transform, 100);
        // A kill made by another creature counts for nothing: the quest and the experience stay as
        // they were.
        Assert.Equal(("Deer 0/1", "20/5500"), (Play.Text("Quest"), Play.Prefs.experienceText.text));
    }

    [Fact]
    public void CompanionAttacksCreaturesInItsDetectionAndFollowsThePlayer()
    {
        Play.Launch();
        Play.Level();
        var companion = Play.Deaths.companions[0];
        Play.Leave(Play.Deaths.companions[1]);
        Play.Deaths.creatures[0].transform.position = companion.transform.position + new Vector3(2, 0, 0);
        // With creature 0 two units away, companion 0 must attack twice within 10 s and hit some
        // creature.
        Assert.True(Play.RunUntil(() => Play.Played(companion, "Companion1Attack") > 1, 10));
        Assert.Contains(Play.Deaths.creatures, c => Play.Played(c, "WolfHit") > 0);

        Play.Player.position = new Vector3(100, 0, 0);
        Engine.Run(15);
        // With the player 100 units off, 15 s brings the companion to within 30 units of the
        // player.
        Assert.True(Vector3.Distance(companion.transform.position, Play.Player.position) <= 30);
    }

    [Fact]
    public void CompanionKeepsItsFightWhenThePlayerLeavesAndTakesAQueuedTargetWhenBack()
    {
        Play.Launch();
        Play.Level();
        var companion = Play.Deaths.companions[0];
        var damager = companion.GetComponentInChildren<CompanionDamager>();
        Play.Leave(Play.Deaths.companions[1]);
        companion.transform.position = new Vector3(5, 0, -20);
        Play.Deaths.creatures[0].transform.position = new Vector3(7, 0, -20);
        Play.Deaths.creatures[2].transform.position = new Vector3(7, 0, -19);
        // The companion and wolves 0 and 2 stand about 2 units apart at z = -20; after 0.1 s the
        // companion has a target to keep.
        Engine.Run(.1f);
        var fight = damager.target;
        // The player steps in and out of the companion's detection, out of the wolves' reach.
        for (int i = 0; i < 6; i++)
        {
            // Even steps put the player at x = -4 and odd steps at x = -7, that is 9 and 12 units
            // from the companion at x = 5; its target must not change.
            Play.Player.position = new Vector3(i % 2 * -3 - 4, 0, -20);
            Engine.Run(.1f);
            Assert.Equal(fight, damager.target);
        }

        // A companion slower than a wolf, so that the wolf that meets it on its way keeps up.
        companion.runSpeed = 5;
        Play.Player.position = companion.transform.position + new Vector3(0, 0, -60);
        Play.Deaths.creatures[0].transform.position = new Vector3(60, 0, -20);
        Play.Deaths.creatures[2].transform.position = new Vector3(-60, 0, -20);
        Engine.Run(1.1f);
        // After 1.1 s of running toward the player 60 units off along -z, wolf 1 is dropped 4
        // units ahead on the companion's path, and the companion must take it as its target within
        // 20 s.
        Play.Deaths.creatures[1].transform.position = companion.transform.position + new Vector3(0, 0, -4);
        Assert.True(Play.RunUntil(() => damager.target == Health(1), 20));
    }

    [Fact]
    public void WolfKeepsItsFightWhenAnotherWolfLeaves()
    {
        Play.Launch();
        Play.Level();
        var companion = Play.Deaths.companions[0];
        Play.Leave(Play.Deaths.companions[1]);
        var wolf = Play.Deaths.creatures[0].transform;
        Play.Player.position = new Vector3(0, 0, -20);
        companion.transform.position = new Vector3(0, 0, -18);
        wolf.position = new Vector3(0, 0, -19);
        Assert.True(Play.RunUntil(() => Play.Played(Play.Player, "playerHit") + Play.Played(companion, "Companion1Hit") > 0, 5));
        // Whichever of the player and the companion the wolf did not hit first; it must stay
        // unhit.
        var spared = Play.Played(Play.Player, "playerHit") > 0 ? (Component)companion : Play.Player;
        // A wolf of the same kind, which this one never takes on, comes and goes.
        for (int i = 0; i < 20; i++)
        {
            // Twenty times over, wolf 2 appears 8 units from wolf 0 for one frame, then goes 60
            // units away for 0.3 s.
            Play.Deaths.creatures[2].transform.position = wolf.position + new Vector3(-8, 0, 0);
            Engine.Frame(.02f);
            Play.Deaths.creatures[2].transform.position = new Vector3(-60, 0, -20);
            Engine.Run(.3f);
        }
        Assert.Equal(0, Play.Played(spared, "playerHit") + Play.Played(spared, "Companion1Hit"));
    }

    [Fact]
    public void HitsRegenAndDeathOfThePlayer()
    {
        Play.Launch();
        Play.Level();
        var health = Play.Player.GetComponent<PlayerHealther>();
        health.GetDamage(10);
        // One hit of 10 leaves 90 and plays one hit sound.
        Assert.Equal(("90 / 100", 1), (Play.Text("PlayerHealth"), Play.Played(Play.Player, "playerHit")));
        var companion = Play.Deaths.companions[0].GetComponent<PlayerHealther>();
        companion.GetDamage(20);
        companion.AddHealth(10);
        Assert.Equal("35 / 50", Play.Text("Companion1Health"));
        Engine.Run(3);
        // Three seconds of regeneration bring the player's 90 up to 93.
        Assert.Equal("93 / 100", Play.Text("PlayerHealth"));

        Near(0, 5);
        Engine.Run(1);
        // The player dies with creature 0 five units away: the creature drops to speed 2,
        // companion 1's collider turns off, movement input no longer moves the player, and the
        // death sound plays once.
        health.GetDamage(1000);
        Assert.Equal(2, Play.Deaths.creatures[0].GetComponent<NavMeshAgent>().speed);
        Assert.False(Play.Deaths.companions[1].GetComponent<CapsuleCollider>().enabled);
        Input.SetAxis("Horizontal", 1);
        var at = Play.Player.position;
        Engine.Run(1);
        Assert.Equal(at, Play.Player.position);
        Assert.Equal(1, Play.Played(Play.Player, "playerDeath"));
    }

    [Fact]
    public void DeadCompanionCountsDownSinksAndRespawnsNearThePlayer()
    {
        Play.Launch();
        Play.Level();
        var companion = Play.Deaths.companions[0];
        companion.GetComponent<PlayerHealther>().GetDamage(1000);
        // The countdown starts at 60s and reads 59s after 1 s.
        Assert.Equal("60s", Play.Text("Companion1Countdown"));
        Engine.Run(1);
        Assert.Equal("59s", Play.Text("Companion1Countdown"));
        Engine.Run(5);
        Assert.True(companion.transform.position.y < 0);
        Engine.Run(3);
        Assert.False(companion.gameObject.activeSelf);
        // 1 + 5 + 3 + 51.1 = 60.1 s after death, just past the 60 s countdown, the companion is
        // back at full health within 30 units of the player, and its dead marker is gone.
        Engine.Run(51.1f);
        Assert.True(companion.gameObject.activeSelf);
        Assert.Null(GameObject.Find("Companion1Dead"));
        Assert.Equal("50 / 50", Play.Text("Companion1Health"));
        Assert.True(Vector3.Distance(companion.transform.position, Play.Player.position) <= 30);
    }

    [Fact]
    public void SoundAndCameraSettingsAreSavedAndApplied()
    {
        Play.Launch();
        Play.Level();
        // SetSound sets the listener volume and saves it under Sound; after GoScene(1) reloads the
        // level, the slider shows it again.
        Play.Prefs.SetSound(.4f);
        Assert.Equal((.4f, .4f), (AudioListener.volume, PlayerPrefs.GetFloat("Sound")));
        var panel = Play.Get<PanelManager>("GameController");
        var pivot = GameObject.Find("CameraPivot").transform;
        Input.SetAxis("Mouse X", 1);
        panel.ChanceCamControl(0);
        Engine.Run(.5f);
        // Mode 0 is saved, enables camFree and disables camLocked, and in it Mouse X input leaves
        // the pivot's yaw at 0; mode 1 turns the pivot 75 degrees in 0.5 s.
        Assert.Equal((0, true, false), (PlayerPrefs.GetInt("Camera"), panel.camFree.interactable, panel.camLocked.interactable));
        Assert.Equal(0, pivot.rotation.eulerAngles.y);
        panel.ChanceCamControl(1);
        Engine.Run(.5f);
        Assert.Equal(75, pivot.rotation.eulerAngles.y, 1);

        Play.Prefs.GoScene(1);
        Engine.Frame(.02f);
        Assert.Equal(.4f, Play.Prefs.soundSlider.value);
    }

    [Fact]
    public void PanelsSwitchAndSkinsAreSavedAndRestored()
    {
        Play.Launch();
        Play.Level();
        var panel = Play.Get<PanelManager>("GameController");
        panel.OpenPanel(2);
        // Opening panel 2 shows only that panel, scales its tab to 1 and the others to 0.9, and
        // shows the minimap, which panel 3 hides.
        Assert.Equal(new[] { false, false, true, false }, panel.panels.Select(p => p.activeSelf));
        Assert.Equal((.9f, 1f, true), (panel.tabs[0].localScale.x, panel.tabs[2].localScale.x, panel.minimap.activeSelf));
        panel.OpenPanel(3);
        Assert.False(panel.minimap.activeSelf);

        panel.ChangeSkin0(1);
        panel.ChangeSkin1(2);
        panel.ChangeSkin2(1);
        Assert.Equal((1, 2, 1), (PlayerPrefs.GetInt("Skin0"), PlayerPrefs.GetInt("Skin1"), PlayerPrefs.GetInt("Skin2")));
        Assert.Equal((panel.sprites0[1], panel.rects0[1].anchoredPosition), (panel.image.sprite, panel.skinTicks[0].anchoredPosition));
        Play.Prefs.GoScene(1);
        Engine.Frame(.02f);
        panel = Play.Get<PanelManager>("GameController");
        // After the reload, the saved skins 1, 2, 1 give the renderers the materials yumi, kimber,
        // yumi.
        Assert.Equal(new[] { "yumi", "kimber", "yumi" }, panel.renderers.Select(r => r.sharedMaterial.name));
    }

    [Fact]
    public void GoSceneReturnsToTheMenuAndNextLevelLoadsWithTheSlider()
    {
        Play.Launch();
        Play.Level();
        var prefs = Play.Prefs;
        prefs.NextLevel(2);
        // NextLevel shows the loading panel, advances the slider within 0.04 s and has loaded a
        // new level, with a new Prefs, by 0.14 s.
        Assert.True(prefs.loadingPanel.activeSelf);
        Engine.Run(.04f);
        Assert.True(prefs.loadingSlider.value > 0);
        Engine.Run(.1f);
        Assert.NotSame(prefs, Play.Prefs);
        Play.Prefs.GoScene(0);
        Assert.NotNull(GameObject.Find("MainMenu"));
    }

    [Fact]
    public void LocalizedCreatureNamesStillCountForQuests()
    {
        Play.Launch();
        Play.Get<MainMenu>("MainMenu").ChangeLanguage(3);
        Play.Level(companions: false);
        // Language 3 localizes the creature names and the quest line, and a kill of the localized
        // wolf must still count.
        Assert.Equal(("Волк", "Волк 0/2"), (Play.Deaths.creatures[0].name, Play.Text("Quest")));
        Health(0).GetDamage(Play.Player, 100);
        Assert.Equal("Волк 1/2", Play.Text("Quest"));
        Assert.Equal("Трава", Play.Get<EnemyLocalize>("GameController").SetCollect("Herb"));
    }

    [Fact]
    public void UnchangedNamesAndStatsAtTheCapAreNotSaved()
    {
        Play.Launch();
        PlayerPrefs.SetInt("Strenght", 33);
        Play.Level();
        // Strenght at 33 is at the cap, so only the second upgrade button is off.
        Assert.Equal(new[] { true, false, true }, Play.Prefs.upButtons.Select(b => b.interactable));
        PlayerPrefs.SetString("Name2", "Saved");
        // Friend is the default second name, so choosing it keeps the saved value Saved in place.
        Play.Get<NameChanger>("Name2").ChangeName("Friend");
        Assert.Equal("Saved", PlayerPrefs.GetString("Name2"));
    }

    [Fact]
    public void HitsAndHealingAfterDeathAndKillsWithNoQuestLeftDoNothing()
    {
        Play.Launch();
        PlayerPrefs.SetInt("QuestActive", 3);
        Play.Level(companions: false);
        var health = Play.Player.GetComponent<PlayerHealther>();
        health.GetDamage(1000);
        health.GetDamage(10);
        health.AddHealth(10);
        Engine.Run(1.1f);
        // After death, more damage and healing change nothing: health stays 0 / 100 and the death
        // sound plays once.
        Assert.Equal(("0 / 100", 1), (Play.Text("PlayerHealth"), Play.Played(Play.Player, "playerDeath")));
        Health(0).GetDamage(Play.Deaths.companions[0].transform, 100);
        Health(0).GetDamage(Play.Deaths.companions[0].transform, 100);
        // With QuestActive at 3 no quest is left, so the kill changes no quest value and the quest
        // text is empty. The second blow lands on a dead creature and adds neither experience nor
        // another death sound.
        Assert.Equal((3, 0, ""), (PlayerPrefs.GetInt("QuestActive"), PlayerPrefs.GetInt("QuestProgress"), Play.Text("Quest")));
        Assert.Equal(("25/55", 1), (Play.Prefs.experienceText.text, Play.Played(Play.Deaths.creatures[0], "WolfDeath")));
        var names = Play.Get<EnemyLocalize>("GameController");
        // An unknown creature name gives ERROR for both the name and the collect text.
        Assert.Equal(("ERROR", "ERROR"), (names.SetName("Bear"), names.SetCollect("Bear")));
    }
}
