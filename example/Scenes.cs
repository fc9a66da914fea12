/*
 * Each scene is a builder that creates its objects and sets every script field they read; Register
 * puts the builders in SceneManager's build list, and Engine.Load runs one with Awake and OnEnable
 * held back, so scripts wake to fields that are already filled. Menu makes the title screen: the
 * MainMenu and Localizer, the level buttons, the flags and the loading bar. Level makes the
 * playfield and its UI: pooled templates, the player, two companions, five creatures, the tabbed
 * panels and the GameController that holds the managers. Make, Add, Label, Rect, Detection and
 * Fighter are the shared helpers.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// The game's scenes, built in code on the engine stand-in as Unity would load them from the scene
/// files: every field that the scripts read is set here. Art and sound are blank placeholders.
/// </summary>
public static class Scenes
{
    /// <summary>The build list: 0 the menu, 1 to 5 the level.</summary>
    public static void Register()
    {
        // Clearing first keeps a second Register from appending another set of builders, so index
        // 0 is always Menu, the scene Program loads first.
        SceneManager.scenes.Clear();
        SceneManager.scenes.Add(Menu);
        // The same Level builder fills indices 1 to 5, so every level index builds an identical
        // scene; LoadScene(3), for example, runs Level.
        for (int i = 1; i <= 5; i++)
            SceneManager.scenes.Add(Level);
    }

    /// <summary>
    /// A null parent makes a root object, and Engine.Load removes only roots, taking their children
    /// with them. With active false, the object's components are not woken by the load.
    /// </summary>
    static GameObject Make(string name, Transform parent = null, bool active = true)
    {
        var g = new GameObject(name);
        // With worldPositionStays false, the child keeps its local position rather than being
        // shifted to hold its world position.
        g.transform.SetParent(parent, false);
        g.SetActive(active);
        return g;
    }

    static T Add<T>(string name, Transform parent = null) where T : Component, new() => Make(name, parent).AddComponent<T>();

    static Text Label(string name, Transform parent, string text = "")
    {
        var label = Add<Text>(name, parent);
        label.text = text;
        return label;
    }

    /// <summary>
    /// The transform is a RectTransform only because the object is created with that type, which
    /// the cast relies on.
    /// </summary>
    static RectTransform Rect(string name, Transform parent, float x, float y)
    {
        var rect = (RectTransform)new GameObject(name, typeof(RectTransform)).transform;
        rect.SetParent(parent, false);
        rect.anchoredPosition = new Vector2(x, y);
        return rect;
    }

    /// <summary>
    /// Clips numbers its names from 1 and Sprites from 0, so Clips("footstep", 4) gives footstep1
    /// to footstep4, while Sprites("flag", 12) gives flag0 to flag11.
    /// </summary>
    static AudioClip[] Clips(string name, int count) => Enumerable.Range(1, count).Select(i => new AudioClip(name + i)).ToArray();

    static Sprite[] Sprites(string name, int count) => Enumerable.Range(0, count).Select(i => new Sprite(name + i)).ToArray();

    /// <summary>One text in the twelve languages, in MainMenu's order.</summary>
    static EnemyLocalize.Loc Loc(string values) => new EnemyLocalize.Loc { values = values.Split(',') };

    static void Menu()
    {
        var canvas = Make("Canvas").transform;
        var go = Make("MainMenu");
        var menu = go.AddComponent<MainMenu>();
        var localizer = go.AddComponent<Localizer>();
        // Split on commas, so no name may contain one. Each list has twelve entries, with English
        // at index 0.
        menu.charName = "Hero,Héroe,Herói,Герой,ヒーロー,英雄,नायक,Held,영웅,Kahraman,Héros,Eroe".Split(',');
        menu.compName = "Friend,Amigo,Amigo,Друг,友達,朋友,दोस्त,Freund,친구,Arkadaş,Ami,Amico".Split(',');
        menu.menu = Make("MainPanel", canvas);
        // texts[i] is paired with values[i] by index, so the Play label must come first, matching
        // the Play translations.
        localizer.texts = new[] { Label("PlayLabel", menu.menu.transform, "Play"), Label("ExitLabel", menu.menu.transform, "Exit") };
        localizer.values = new[]
        {
            Loc("Play,Jugar,Jogar,Играть,プレイ,玩,खेलें,Spielen,플레이,Oyna,Jouer,Gioca"),
            Loc("Exit,Salir,Sair,Выход,終了,退出,बाहर,Beenden,종료,Çıkış,Quitter,Esci"),
        };
        // The levels panel starts hidden, and its buttons are built inside it.
        menu.levels = Make("LevelsPanel", canvas, false);
        // Five slots, one for each level index from 1 to 5.
        menu.progress = new Text[5];
        menu.locks = new GameObject[5];
        menu.levelButtons = new Button[5];
        menu.levelIcons = new Image[5];
        menu.levelDisableds = Sprites("levelDisabled", 5);
        for (int i = 0; i < 5; i++)
        {
            // Button names run from Level1 to Level5, and these names are how Program's Touch
            // finds them. The icon sprites count from level0.
            menu.levelButtons[i] = Add<Button>("Level" + (i + 1), menu.levels.transform);
            menu.levelIcons[i] = menu.levelButtons[i].gameObject.AddComponent<Image>();
            menu.levelIcons[i].sprite = new Sprite("level" + i);
            menu.progress[i] = Label("Progress" + (i + 1), menu.levelButtons[i].transform);
            // Each lock starts hidden.
            menu.locks[i] = Make("Lock" + (i + 1), menu.levelButtons[i].transform, false);
        }
        // Twelve flags, one for each language, with the active flag starting on the first.
        menu.flags = Sprites("flag", 12);
        menu.activeFlag = Add<Image>("Flag", canvas);
        menu.activeFlag.sprite = menu.flags[0];
        menu.loadingPanel = Make("LoadingPanel", canvas, false);
        menu.loadingSlider = Add<Slider>("LoadingSlider", menu.loadingPanel.transform);
        // The HUD starts at (0, -200), the same as positions[0], so HudTween begins at rest until
        // ChangePos sends it towards (0, 0).
        menu.tween = Rect("Hud", canvas, 0, -200).gameObject.AddComponent<HudTween>();
        menu.tween.positions = new[] { new Vector2(0, -200), new Vector2(0, 0) };
    }

    static void Level()
    {
        // Only the Ground object gets the layer that NameToLayer returns for "Ground".
        Make("Ground").layer = LayerMask.NameToLayer("Ground");
        var canvas = Make("Canvas").transform;
        var world = Make("World Canvas").transform;
        // The inactive bar is the pooled template handed to DeathManager below.
        // EnergyBarFollowObject looks for its Image and Text among its children, so EnergyFill and
        // EnergyLabel have to be placed under it.
        var bar = Make("EnergyBar", world, false);
        bar.AddComponent<EnergyBarFollowObject>();
        Add<Image>("EnergyFill", bar.transform);
        Label("EnergyLabel", bar.transform);
        // The Text sits on the same object as DamageFollow because SetValues reads it with
        // GetComponent.
        var number = Make("Number", world, false);
        number.AddComponent<DamageFollow>();
        number.AddComponent<Text>();

        var player = MakePlayer(canvas);
        // The companions start three units to either side of the player on x.
        var companions = new[] { MakeCompanion("Companion1", new Vector3(3, 0, 0), canvas), MakeCompanion("Companion2", new Vector3(-3, 0, 0), canvas) };
        // There are three Wolf and two Deer, and each creature's name and tag is its kind.
        var creatures = new[]
        {
            MakeCreature("Wolf", Creature.Type.Hostile, 1, new Vector3(25, 0, 0)),
            MakeCreature("Wolf", Creature.Type.Hostile, 2, new Vector3(0, 0, 30)),
            MakeCreature("Wolf", Creature.Type.Hostile, 1, new Vector3(-28, 0, -20)),
            MakeCreature("Deer", Creature.Type.Cowardly, 1, new Vector3(20, 0, 20)),
            MakeCreature("Deer", Creature.Type.Cowardly, 2, new Vector3(-15, 0, 30)),
        };

        // The tabs: 0 skins, 1 the main panel with stats and settings, 2 the map, 3 the ranking.
        var panelNames = new[] { "SkinPanel", "MainPanel", "MapPanel", "RankingPanel" };
        // Only panel 0, SkinPanel, starts active.
        var panels = panelNames.Select((n, i) => Make(n, canvas, i == 0)).ToArray();
        // The tabs are SkinTab, MainTab, MapTab and RankingTab, placed at x 0, 100, 200 and 300.
        var tabs = panelNames.Select((n, i) => Rect(n.Replace("Panel", "Tab"), canvas, i * 100, 0)).ToArray();
        // Every tab but the first is narrowed to 0.9, so the full-size tab matches the open skin
        // panel.
        for (int i = 1; i < 4; i++)
            tabs[i].localScale = new Vector3(.9f, 1, 1);
        var skins = panels[0].transform;
        var main = panels[1].transform;

        var gc = Make("GameController");
        gc.tag = "GameController";
        gc.AddComponent<AudioSource>();
        var deaths = gc.AddComponent<DeathManager>();
        deaths.creatures = creatures;
        deaths.companions = companions;
        deaths.pooledSlider = bar;
        deaths.range = 120;
        var quests = gc.AddComponent<QuestManager>();
        // enemies and amounts are parallel arrays: quest 0 asks for 2 Wolf, quest 1 for 1 Deer and
        // quest 2 for 3 Wolf. The names are English, and QuestManager compares them after
        // localizing.
        quests.enemies = new[] { "Wolf", "Deer", "Wolf" };
        quests.amounts = new[] { 2, 1, 3 };
        quests.questText = Label("Quest", canvas);

        var prefs = gc.AddComponent<PrefsManager>();
        prefs.levelText = Label("Level", canvas);
        prefs.expSlider = Add<Image>("ExpBar", canvas);
        prefs.levelTextPanel = Label("PanelLevel", main);
        prefs.experienceText = Label("Experience", main);
        // The four stat texts are in the order health, speed, cooldown, damage.
        prefs.statTexts = new[] { Label("HealthStat", main), Label("SpeedStat", main), Label("CooldownStat", main), Label("DamageStat", main) };
        // The sliders and the buttons on the next line share the order vitality, strength,
        // dexterity, so the same index means the same stat in both.
        prefs.upSliders = new[] { Add<Slider>("VitalitySlider", main), Add<Slider>("StrengthSlider", main), Add<Slider>("DexteritySlider", main) };
        prefs.upButtons = new[] { Add<Button>("UpVitality", main), Add<Button>("UpStrength", main), Add<Button>("UpDexterity", main) };
        prefs.pointText = Label("Points", main);
        prefs.skillLocks = Enumerable.Range(0, 4).Select(i => Make("SkillLock" + i, main)).ToArray();
        prefs.soundSlider = Add<Slider>("Sound", main);
        prefs.levelUpSound = new AudioClip("levelUp");
        prefs.upgradeSound = new AudioClip("upgrade");
        prefs.nextSound = new AudioClip("next");
        // The level-up particles are a child of the player, so they move with it.
        prefs.levelUp = Add<ParticleSystem>("LevelUpParticles", player.transform);
        prefs.loadingPanel = Make("LoadingPanel", canvas, false);
        prefs.loadingSlider = Add<Slider>("LoadingSlider", prefs.loadingPanel.transform);
        prefs.upArrow = Make("UpArrow", canvas);

        gc.AddComponent<DamageManager>().number = number;
        var localize = gc.AddComponent<EnemyLocalize>();
        // The creature texts are in the order Wolf, then Deer, and each Loc holds twelve entries.
        localize.creatures = new[]
        {
            Loc("Wolf,Lobo,Lobo,Волк,オオカミ,狼,भेड़िया,Wolf,늑대,Kurt,Loup,Lupo"),
            Loc("Deer,Ciervo,Cervo,Олень,シカ,鹿,हिरण,Hirsch,사슴,Geyik,Cerf,Cervo"),
        };
        localize.collects = new[] { Loc("Herb,Hierba,Erva,Трава,薬草,草药,जड़ी,Kraut,약초,Ot,Herbe,Erba") };

        var panel = gc.AddComponent<PanelManager>();
        panel.panels = panels;
        panel.tabs = tabs;
        // The renderers are listed as player, Companion1, Companion2, and each one is found on the
        // object's Model child.
        panel.renderers = new[] { player.GetComponentInChildren<SkinnedMeshRenderer>(), companions[0].GetComponentInChildren<SkinnedMeshRenderer>(), companions[1].GetComponentInChildren<SkinnedMeshRenderer>() };
        panel.skins = new[] { new Material("daou"), new Material("yumi"), new Material("kimber") };
        // The ticks are stacked downwards 100 apart. The three rect rows on the following lines
        // sit at y 0, -100 and -200.
        panel.skinTicks = Enumerable.Range(0, 3).Select(i => Rect("Tick" + i, skins, 0, i * -100)).ToArray();
        panel.rects0 = Enumerable.Range(0, 3).Select(i => Rect("Skin0Rect" + i, skins, i * 100, 0)).ToArray();
        panel.rects1 = Enumerable.Range(0, 3).Select(i => Rect("Skin1Rect" + i, skins, i * 100, -100)).ToArray();
        panel.rects2 = Enumerable.Range(0, 3).Select(i => Rect("Skin2Rect" + i, skins, i * 100, -200)).ToArray();
        panel.sprites0 = Sprites("skin0_", 3);
        panel.sprites1 = Sprites("skin1_", 3);
        panel.sprites2 = Sprites("skin2_", 3);
        panel.image = Add<Image>("Portrait", canvas);
        panel.image0 = Add<Image>("Skin0Image", skins);
        panel.image1 = Add<Image>("Skin1Image", skins);
        panel.image2 = Add<Image>("Skin2Image", skins);
        panel.tabSound = new AudioClip("tab");
        panel.clickSound = new AudioClip("click");
        panel.camFree = Add<Button>("CamFree", main);
        panel.camLocked = Add<Button>("CamLocked", main);
        panel.minimap = Make("Minimap", canvas, false);

        var names = Make("NamePanel", canvas);
        var changers = new NameChanger[3];
        for (int i = 0; i < 3; i++)
        {
            // The InputField and its NameChanger share one object, while the name's label is a
            // separate sibling.
            changers[i] = Add<InputField>("Name" + (i + 1), names.transform).gameObject.AddComponent<NameChanger>();
            changers[i].text = Label("Name" + (i + 1) + "Label", names.transform);
        }
        names.AddComponent<ChangerEnabler>().changers = changers;
    }

    static Player MakePlayer(Transform canvas)
    {
        var go = Make("Player");
        // The Player tag is what Program's Show uses to list this object.
        go.tag = "Player";
        var player = go.AddComponent<Player>();
        player.deathSound = new AudioClip("playerDeath");
        player.hitSounds = Clips("playerHit", 3);
        var health = go.AddComponent<PlayerHealther>();
        health.healthSlider = Add<Image>("PlayerHealthBar", canvas);
        health.healthText = Label("PlayerHealth", canvas);
        go.AddComponent<FPController>().cameraPivot = Make("CameraPivot", go.transform).transform;
        go.AddComponent<CapsuleCollider>();
        go.AddComponent<AudioSource>();

        var model = Make("Model", go.transform);
        var anim = model.AddComponent<Animator>();
        // The Run state is 0.6 s long and is followed by Run again; the Attack state is 0.5 s and
        // returns to Idle. Each clip fires its events at the times given.
        anim.AddState("Run", .6f, "Run");
        anim.AddEvent("Run", .3f, "NewEvent");
        anim.AddState("Attack", .5f, "Idle");
        anim.AddEvent("Attack", .1f, "E", 0);
        anim.AddEvent("Attack", .35f, "D", 0);
        var attacker = model.AddComponent<PlayerAttacker>();
        attacker.footstepSounds = Clips("footstep", 4);
        model.AddComponent<SkinnedMeshRenderer>();

        var weapon = Make("Weapon", go.transform);
        weapon.AddComponent<PlayerDamager>();
        // The blade is a trigger sphere with a radius of 2 that starts disabled. Engine.Triggers
        // skips disabled colliders, so it touches nothing until it is switched on.
        var blade = weapon.AddComponent<SphereCollider>();
        blade.isTrigger = true;
        blade.radius = 2;
        blade.enabled = false;
        attacker.spheres = new Collider[] { blade };
        // ExtraDamage is an inactive root object, not a child of the player.
        player.extraDamage = Make("ExtraDamage", null, false);
        return player;
    }

    static Companion MakeCompanion(string name, Vector3 position, Transform canvas)
    {
        var go = Make(name);
        go.tag = "Companion";
        go.transform.position = position;
        var companion = go.AddComponent<Companion>();
        companion.attackSounds = Clips(name + "Attack", 3);
        companion.getHitSounds = Clips(name + "Hit", 3);
        companion.deathSound = new AudioClip(name + "Death");
        var health = go.AddComponent<PlayerHealther>();
        health.healthSlider = Add<Image>(name + "HealthBar", canvas);
        health.healthText = Label(name + "Health", canvas);
        go.AddComponent<NavMeshAgent>();
        // Sinking starts disabled. Engine runs Update only for enabled behaviours, so the body
        // stays where it is until a death enables it.
        go.AddComponent<Sinking>().enabled = false;
        go.AddComponent<CapsuleCollider>();
        go.AddComponent<AudioSource>();
        // The respawn countdown, shown while the companion is dead.
        companion.deathObject = Make(name + "Dead", canvas, false);
        var countdown = Label(name + "Countdown", companion.deathObject.transform).gameObject.AddComponent<Countdown>();
        // The countdown starts at 60 and is shown with "s" after it.
        countdown.start = 60;
        countdown.plus = "s";
        // Companions detect within a radius of 10, while creatures use 8.
        Detection(go, 10).AddComponent<CompanionDetection>();
        Fighter(go, new CompanionAttackFinisher()).AddComponent<CompanionDamager>();
        return companion;
    }

    static Creature MakeCreature(string kind, Creature.Type type, int level, Vector3 position)
    {
        var go = Make(kind);
        go.tag = kind;
        go.transform.position = position;
        var creature = go.AddComponent<Creature>();
        creature.type = type;
        creature.level = level;
        // Every creature gets the same walk speed of 2, run speed of 6, walk range of 10, attack
        // range of 2 and attack speed of 2; only type and level differ.
        creature.walkSpeed = 2;
        creature.runSpeed = 6;
        creature.walkRange = 10;
        creature.attackRange = 2;
        creature.attackSpeed = 2;
        creature.attackSounds = Clips(kind + "Attack", 2);
        creature.getHitSounds = Clips(kind + "Hit", 2);
        creature.deathSounds = Clips(kind + "Death", 2);
        go.AddComponent<CreatureHealther>();
        go.AddComponent<NavMeshAgent>();
        go.AddComponent<Sinking>().enabled = false;
        go.AddComponent<CapsuleCollider>();
        go.AddComponent<AudioSource>();
        Detection(go, 8).AddComponent<CreatureDetection>();
        Fighter(go, new CreatureAttackFinisher()).AddComponent<CreatureDamager>();
        return creature;
    }

    /// <summary>
    /// Engine.Triggers sends OnTriggerEnter to the object that holds the trigger sphere, so the
    /// detection script has to be added to this child, as the callers do.
    /// </summary>
    static GameObject Detection(GameObject owner, float radius)
    {
        var detection = Make("Detection", owner.transform);
        var sphere = detection.AddComponent<SphereCollider>();
        sphere.isTrigger = true;
        sphere.radius = radius;
        return detection;
    }

    /// <summary>The model: two attack clips whose event hits, then Idle, whose behaviour ends the attack.</summary>
    static GameObject Fighter(GameObject owner, StateMachineBehaviour finisher)
    {
        // Each attack state lasts 0.8 s with its event at 0.4 s, and both lead to Idle, which
        // carries the finisher.
        var model = Make("Model", owner.transform);
        var anim = model.AddComponent<Animator>();
        foreach (var state in new[] { "Attack1", "Attack2" })
        {
            anim.AddState(state, .8f, "Idle");
            anim.AddEvent(state, .4f, "NewEvent");
        }
        anim.AddBehaviour("Idle", finisher);
        model.AddComponent<SkinnedMeshRenderer>();
        return model;
    }
}
