/*
 * The root of scene "main" and the start of the game proper. Awake sets Instance, creates the
 * shared Variables and the scene's objects, and wires them as the scene would. Start calls each
 * part's Init in the order the parts need, registers the GameContext keys, and starts the game.
 * Update adds income to mana, raises GameTick and GameTickReal, ticks the timers and counts game
 * seconds into Statistic.TimeSession (the orb autoclicks in its own Update).
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GameManager : MonoBehaviour
{
    /// <summary>
    /// Set before anything else in Awake, so the components created below, whose Awake runs as soon
    /// as they are added to an active object, can already reach GameManager.Instance.
    /// </summary>
    public static GameManager Instance;

    /// <summary>
    /// Changed through ManaChange, which also counts gains into the statistics; Ascend sets it back
    /// to StartingMana's value.
    /// </summary>
    public VariableBignumber Mana;
    /// <summary>Mana per second: every building's profit times its level, times Profit.</summary>
    public VariableBignumber PPS;
    /// <summary>The global production multiplier that most bonuses change.</summary>
    public VariableComplex Profit;
    /// <summary>
    /// Starts at 1 and multiplies production in SkipTime only when the skipped time was spent away.
    /// </summary>
    public VariableComplex OfflineProduction;
    public VariableInt LevelReduction;
    /// <summary>
    /// The mana a new run starts with: Ascend copies its value at that moment into Mana; starts at
    /// 0.
    /// </summary>
    public VariableComplex StartingMana;
    public VariableInt Coins;
    public VariableInt Rubies;

    /// <summary>
    /// A plain object, not a component: Update ticks it with both the scaled and the unscaled frame
    /// time.
    /// </summary>
    public TimerManager Timers;

    /// <summary>
    /// Created first in Awake because the shards, the class decorations and the OrbVisual are all
    /// placed under its transform; register calls its Register to put its variables into
    /// GameContext.
    /// </summary>
    public Orb Orb;
    /// <summary>
    /// Its Init is the first one in Start, and register, which reads its TimeToIdle, IdleBonus,
    /// SaveClicks and SaveClickCD, runs right after it.
    /// </summary>
    public Idle Idle;
    public AnimatedText AnimatedText;
    /// <summary>
    /// Built on the "Screen" object; the tutorial adds an Animator to that same object as its top
    /// panel.
    /// </summary>
    public GameManagerVisual Visual;
    public CloudSaveMessage SaveInfo;
    /// <summary>
    /// Opened by LoadCloudToCompare with the local and the cloud save when both exist.
    /// </summary>
    public CompareSaveWindow CompareSave;

    // Buildings, buying and upgrades
    public List<BuildingVisual> Buildings;
    /// <summary>
    /// Holds a copy of the eight building visuals as an array, made once in Awake.
    /// </summary>
    public BuildingCreator BuildCreator;
    /// <summary>
    /// MultyBuy and BuyPackPanel are given the same MultipleBuy in Awake, so either name reaches
    /// one object.
    /// </summary>
    public MultipleBuy MultyBuy;
    public MultipleBuy BuyPackPanel;
    public UpgradeManager UpgradeManager;

    // Spells, scrolls and buffs
    public ScrollPanel Scrolls;
    /// <summary>
    /// A plain object rather than a component; its SetsPanel is built under the spell choose panel.
    /// </summary>
    public SpellBook SpellBook;
    public BuffManager BuffManager;

    // Heroes
    public HeroSlot CurrentHero;

    // Companions
    public PetSlot CurrentPet;

    // Exile, paragons and attributes
    public Reborn Reborn;
    /// <summary>
    /// A child of the journal that starts hidden; its Init runs near the end of Start, after most
    /// other parts.
    /// </summary>
    public Paragons Paragon;
    /// <summary>
    /// Built over the attribute panel in Awake; SkipTime hands it offline seconds when work is
    /// counted.
    /// </summary>
    public AttributeManager AttributeManager;

    // Challenges and trials
    public ChallengeManager ChallengeManager;
    /// <summary>
    /// Lives on a "Trials" object under the journal that is inactive when the component is added.
    /// </summary>
    public TrialManager Trials;

    // Achievements and statistics
    public AchievementManager AchievManager;
    public StatsWindow StatsWindow;
    /// <summary>
    /// The statistics page; the menu opens it and HideAll folds it with the other windows.
    /// </summary>
    public UpgradeListAnimation Statistics;

    // Crafting
    public CraftManager Craft;
    /// <summary>
    /// Because this field is named Resources, a bare Resources.Load inside this class would bind to
    /// it, which is why every asset load here is written UnityEngine.Resources.Load.
    /// </summary>
    public ResourceManager Resources;

    // Market
    public GoodsManager Shop;

    // Saving and loading
    public SaveManager SaveData;

    // Void mana, bats, gallery and events
    public VoidMana VoidManaManager;
    /// <summary>
    /// Null during Awake: Start copies VoidManaManager.Value into it after VoidManaManager.Init,
    /// and VoidManaChange adds to it.
    /// </summary>
    public VariableBignumber VoidMana;
    /// <summary>
    /// Gets four spawn points in Awake and the void core in Start.
    /// </summary>
    public BonusSpawner BonusSpawner;
    public MovableBonusSpawner MBSpawner;
    public Gallery Gallery;
    public Calendar Calendar;

    // Menu, tooltips and dialogs
    public FlexTip Tip;
    public Confirmation ConfirmWindow;
    public Links Social;

    /// <summary>
    /// Taken from PlatformAPI in Start when that exists; otherwise it stays 0.
    /// </summary>
    public int UserID;
    public int BuyPack = 1;
    /// <summary>
    /// Set true by LoadWebGL, or by LoadCloudToCompare when there is no local save; Save sends the
    /// save to the cloud only while it is true.
    /// </summary>
    public bool cloud_inited;
    /// <summary>
    /// Read again on each pass of autoSave, so a change applies from the next wait on.
    /// </summary>
    public float AutoSaveTime = 60;

    /// <summary>
    /// GameTick gets the scaled frame time, GameTickReal the unscaled one, both raised once per
    /// Update after the income is added.
    /// </summary>
    public Action<float> GameTick, GameTickReal;
    public Action OnExile;

    /// <summary>
    /// Carries the fraction of a second from frame to frame, so 0.6 s and then 0.7 s give one
    /// counted second and keep 0.3.
    /// </summary>
    private float second_timer;
    /// <summary>
    /// Keeps EnableAutoSave from starting a second autosave coroutine.
    /// </summary>
    private bool autosave;

    /// <summary>
    /// Builds the whole scene in code: create makes root objects, child makes objects under a
    /// parent, button makes clickable children and JoinTip adds hover tips; later lines often move
    /// or hide what earlier ones made.
    /// </summary>
    void Awake()
    {
        Instance = this;

        // Profit and OfflineProduction start at 1 because they multiply; the other amounts start
        // at 0.
        Mana = new VariableBignumber(0);
        PPS = new VariableBignumber(0);
        Profit = new VariableComplex(1);
        OfflineProduction = new VariableComplex(1);
        LevelReduction = new VariableInt(0);
        StartingMana = new VariableComplex(0);
        Coins = new VariableInt(0);
        Rubies = new VariableInt(0);
        Timers = new TimerManager();

        Orb = create<Orb>("Orb");
        Idle = create<Idle>("Idle");
        // The idle indicator shows its tip while the pointer rests on it.
        JoinTip(Idle, Idle.ShowTip, Idle.HideTip);
        AnimatedText = create<AnimatedText>("AnimatedText");
        AnimatedText.text_prefab = UnityEngine.Resources.Load<FlyingTextAnimation>("flying_text");
        Visual = create<GameManagerVisual>("Screen");
        SaveInfo = create<CloudSaveMessage>("SaveInfo");
        // Hidden until a cloud save message needs showing.
        SaveInfo.gameObject.SetActive(false);

        // Exile, paragons and attributes
        Reborn = create<Reborn>("RebornWindow");
        // The exile window's object carries Reborn, its list animation, a canvas switch and the
        // ExilePage, which the menu and HideAll reach through this animation.
        UpgradeListAnimation rebornWindow = Reborn.gameObject.AddComponent<UpgradeListAnimation>();
        rebornWindow.canvas = Reborn.gameObject.AddComponent<DisableCanvas>();
        ExilePage exilePage = Reborn.gameObject.AddComponent<ExilePage>();
        exilePage.ExileList = rebornWindow;
        exilePage.exile_button = Reborn.AscendButton;
        // The button calls Reborn's own Ascend, not the Ascend of this class.
        Reborn.AscendButton.onClick.AddListener(Reborn.Ascend);
        // The object is made inactive before the ScreenshotCamera is added, so that component's
        // Awake waits until the object is activated.
        GameObject burn = new GameObject("ScreenshotCamera");
        burn.SetActive(false);
        Reborn.visualEffect = burn.AddComponent<ScreenshotCamera>();

        // The journal's canvas is switched off at once, so the journal starts hidden while its
        // tabs are built.
        Journal journal = create<Journal>("Journal");
        journal.canvas = journal.gameObject.AddComponent<DisableCanvas>();
        journal.canvas.Off();
        Paragon = child<Paragons>(journal, "Paragons");
        Paragon.prototype = UnityEngine.Resources.Load<ParagonUI>("ParagonUI");
        Paragon.gameObject.SetActive(false);
        journal.paragons = Paragon;
        // The three tabs each open their page of the journal: paragons, challenges or trials.
        journal.paragon_switcher = child<Switcher>(journal, "ParagonTab");
        journal.challenge_switcher = child<Switcher>(journal, "ChallengeTab");
        journal.trial_switcher = child<Switcher>(journal, "TrialTab");
        journal.paragon_switcher.button.onClick.AddListener(journal.OpenParagons);
        journal.challenge_switcher.button.onClick.AddListener(journal.OpenChallenges);
        journal.trial_switcher.button.onClick.AddListener(journal.OpenTrials);

        // Made inactive first, so the AttributePanel and its bars wait for their Awake and
        // OnEnable until the panel is shown.
        GameObject attributes = new GameObject("AttributePanel");
        attributes.SetActive(false);
        AttributePanel panel = attributes.AddComponent<AttributePanel>();
        panel.canvas = attributes.AddComponent<DisableCanvas>();
        panel.FillButton.AddComponent<UnityEngine.UI.Button>().onClick.AddListener(panel.Fill);
        panel.FillButton.SetActive(false);
        panel.Tip.transform.parent.gameObject.SetActive(false);
        child<UnityEngine.UI.Button>(panel, "Reset").onClick.AddListener(panel.ResetStats);
        // Bar i is named after (Attributes)i, and the named fields below take bars 0 to 7 in that
        // same order, intelligence first and empathy last.
        AttributeBar[] bars = new AttributeBar[8];
        for (int i = 0; i < bars.Length; i++)
        {
            bars[i] = child<AttributeBar>(panel, ((Attributes)i).ToString());
            bars[i].buy.onClick.AddListener(bars[i].Buy);
            JoinTip(bars[i], bars[i].ShowTip, bars[i].HideTip);
            // A perk's fade icon sits in a holder of its own, which the bar places.
            for (int j = 1; j < GlobalData.Attributes[i].Count; j++)
                bars[i].PerkFades.Add(child<UnityEngine.UI.Image>(child<Transform>(bars[i], "Perk" + j), "Fade"));
            // Each bar's tip holder starts hidden; the bar's ShowTip and HideTip run on hover.
            bars[i].Tip.transform.parent.gameObject.SetActive(false);
        }
        panel.intelligence = bars[0];
        panel.insight = bars[1];
        panel.spellcraft = bars[2];
        panel.wisdom = bars[3];
        panel.dominance = bars[4];
        panel.patience = bars[5];
        panel.mastery = bars[6];
        panel.empathy = bars[7];
        // Built over the finished panel, after all eight bars have been assigned to it.
        AttributeManager = new AttributeManager(panel);

        // Buildings, buying and upgrades
        Buildings = new List<BuildingVisual>();
        BuildCreator = create<BuildingCreator>("Buildings");
        BuildCreator.gameObject.AddComponent<BuildingListAnimation>();
        // Tiers 1 to 8, added in order, so Buildings[tier - 1] is the building of that tier.
        for (int tier = 1; tier <= 8; tier++)
        {
            var building = child<BuildingVisual>(BuildCreator, "Building" + tier);
            building.Tier = tier;
            building.gameObject.AddComponent<UnityEngine.UI.Button>().onClick.AddListener(building.Buy);
            Buildings.Add(building);
        }
        // ToArray copies the list, so buildings added to Buildings afterwards would not appear in
        // BuildCreator.Buildings.
        BuildCreator.Buildings = Buildings.ToArray();
        // Before anything changes production, since income is summed over every building.
        BuildCreator.Create();
        // One MultipleBuy serves both fields; its Select list starts hidden and gets one button
        // per BuyCount, each passing its count as an int.
        MultyBuy = BuyPackPanel = child<MultipleBuy>(BuildCreator, "BuyAmount");
        MultyBuy.Select.SetActive(false);
        foreach (BuyCount count in Enum.GetValues(typeof(BuyCount)))
            button(MultyBuy.Select.transform, count.ToString(), () => MultyBuy.SelectClick((int)count));
        // The two auto-buy buttons know each other through another; only the right one is set to
        // go other than top to bottom.
        var down = MultyBuy.LeftBA.AddComponent<AutoBuyMode>();
        var up = MultyBuy.RightBA.AddComponent<AutoBuyMode>();
        up.TopToBottom = false;
        down.another = up;
        up.another = down;
        // The counter works on tier 1 and recomputes the cost when clicked.
        var counter = create<BuildingCounter>("BuildingCounter");
        counter.tier = 1;
        counter.gameObject.AddComponent<UnityEngine.UI.Button>().onClick.AddListener(counter.CalculateCost);

        // The upgrade window gets a list animation and canvas switch; the menu later opens it
        // through this same animation.
        UpgradeManager = create<UpgradeManager>("Upgrades");
        var window = UpgradeManager.gameObject.AddComponent<UpgradeListAnimation>();
        window.canvas = UpgradeManager.gameObject.AddComponent<DisableCanvas>();
        UpgradeManager.scroll = child<UpgradesScrollController>(UpgradeManager, "Grid");
        window.sorting = UpgradeManager.scroll.gameObject.AddComponent<ScrollSortingDisable>();
        // The upgrade view is added under the prefab's "views" child, then the prefab itself is
        // made inactive so it does not show as a cell of its own.
        var cell = UpgradeManager.scroll._Params.cellPrefab;
        child<UpgradeVisual>(child<Transform>(cell.transform, "views"), "Upgrade");
        cell.SetActive(false);
        // Buy all is wired straight to UpgradeManager.BuyAll.
        var buyAll = child<BuyAllButton>(UpgradeManager, "BuyAll");
        buyAll.manager = UpgradeManager;
        buyAll.button.onClick.AddListener(UpgradeManager.BuyAll);

        // Spells, scrolls and buffs
        T child<T>(Component parent, string name) where T : Component
        {
            // A local function may be called before its declaration, which is how Awake uses it
            // from the journal onwards; each call makes a new object, so two calls with one name
            // give two children.
            var go = new GameObject(name);
            go.transform.SetParent(parent.transform);
            return go.AddComponent<T>();
        }
        // Six scrolls, named Scroll1 to Scroll6, in that order in Scrolls.Scrolls.
        Scrolls = create<ScrollPanel>("Scrolls");
        for (int i = 1; i <= 6; i++) Scrolls.Scrolls.Add(child<Scroll>(Scrolls, "Scroll" + i));
        ShardsPoolVisual pool = child<ShardsPoolVisual>(Scrolls, "Pool");
        pool.Tip = pool.gameObject.AddComponent<MenuTip>();
        JoinTip(pool, pool.ShowTip, pool.HideTip);
        // The spell choose panel starts hidden; Close hides it again and Clear chooses an empty
        // spell.
        SpellChoosePanel choose = Scrolls.ChoosePanel = create<SpellChoosePanel>("ChoosePanel");
        choose.gameObject.SetActive(false);
        child<UnityEngine.UI.Button>(choose, "Close").onClick.AddListener(choose.Close);
        EmptySpellChoose clear = child<EmptySpellChoose>(choose, "Clear");
        clear.gameObject.AddComponent<UnityEngine.UI.Button>().onClick.AddListener(clear.Choose);
        // The two autocast buttons each enable one mode and show their own tip on hover.
        AutocastModes modes = choose.Autocast = child<AutocastModes>(choose, "Autocast");
        var reckless = child<UnityEngine.UI.Button>(modes, "Reckless");
        reckless.onClick.AddListener(modes.EnableCareless);
        JoinTip(reckless, modes.ShowCarelessTip, modes.HideTip);
        var careful = child<UnityEngine.UI.Button>(modes, "Careful");
        careful.onClick.AddListener(modes.EnableCareful);
        JoinTip(careful, modes.ShowCarefulTip, modes.HideTip);
        SpellBook = new SpellBook();
        SetsPanel sets = SpellBook.SetsPanel = child<SetsPanel>(choose, "Sets");
        // The set prefab starts hidden and gets six icon and six frame images, indices 0 to 5.
        sets.prefab = child<SpellSet>(sets, "SpellSet");
        sets.prefab.gameObject.SetActive(false);
        for (int i = 0; i < 6; i++)
        {
            sets.prefab.icons.Add(child<UnityEngine.UI.Image>(sets.prefab, "Icon" + i));
            sets.prefab.frame.Add(child<UnityEngine.UI.Image>(sets.prefab, "Frame" + i));
        }
        for (int i = 1; i <= 5; i++)
        {
            // A for loop's variable is shared by all its iterations, so each lambda takes this
            // copy; without it every button would see 6, the value after the loop.
            int id = i;
            child<UnityEngine.UI.Button>(sets, "Save" + i).onClick.AddListener(() => sets.SaveSet(id));
            child<UnityEngine.UI.Button>(sets, "Load" + i).onClick.AddListener(() => sets.ActivateSet(id));
        }
        // The shard sizes, speeds and lifetime below are set on the loaded shard asset itself.
        Orb.AnimatedShards = child<AnimatedShards>(Orb, "Shards");
        ShardObject shard = Orb.AnimatedShards.shard = UnityEngine.Resources.Load<ShardObject>("shard");
        shard.MinSize = 0.5f;
        shard.MaxSize = 1.5f;
        shard.MinSpeed = 1;
        shard.MaxSpeed = 3;
        shard.MaxLifeTime = 5;
        BuffManager = create<BuffManager>("Buffs");

        // Companions
        CurrentPet = create<PetSlot>("Pet");
        CurrentPet.PetPanel = create<PetPanel>("PetPanel");

        // Heroes
        CurrentHero = create<HeroSlot>("Hero");
        // The hero portrait opens the character panel when its HeroFrame is used.
        CurrentHero.Portrait = child<PortraitFrame>(CurrentHero, "Portrait");
        CharacterPanel character = create<CharacterPanel>("CharacterPanel");
        CurrentHero.Portrait.gameObject.AddComponent<HeroFrame>().panel = character;
        character.Hero = child<PortraitFrame>(character, "Hero");
        character.canvas = character.gameObject.AddComponent<DisableCanvas>();
        // Five resource labels, Resource0 to Resource4, in that order.
        for (int i = 0; i < 5; i++) character.ResourceLabels.Add(child<TMPro.TextMeshProUGUI>(character, "Resource" + i));
        // One equipment slot per SlotKey, each keyed right after it is added.
        foreach (SlotKey key in Enum.GetValues(typeof(SlotKey)))
        {
            character.Slots.Add(child<ItemSlot>(character, key.ToString()));
            character.Slots[character.Slots.Count - 1].Key = key;
        }
        character.HeroButton.onClick.AddListener(character.OpenChangeClass);
        character.PetButton.onClick.AddListener(character.OpenChangePet);
        character.Journal.onClick.AddListener(character.OpenJournal);
        character.AttributePanel.onClick.AddListener(character.OpenAttributes);
        character.Equipment.onClick.AddListener(character.OpenEquipment);
        // The character panel starts hidden; its buttons open the class, companion, journal,
        // attribute and equipment windows.
        character.gameObject.SetActive(false);
        HeroPanel classes = CurrentHero.HeroPanel = create<HeroPanel>("HeroPanel");
        for (HeroesNames key = HeroesNames.Apprentice; key <= HeroesNames.Desolator; key++)
        {
            classes.Heroes.Add(child<HeroChoose>(classes, key.ToString()));
            // The list is indexed by (int)key, so the Apprentice to Desolator range must start at
            // 0 and have no gaps for each class to land at its own index.
            classes.Heroes[(int)key].HeroName = key;
        }
        classes.gameObject.SetActive(false);
        // Each class's decoration on the orb, on while the class is chosen
        T decoration<T>(HeroesNames key) where T : MonoBehaviour
        {
            // The decoration starts inactive under the orb; its class turns it on while chosen.
            var go = new GameObject(key.ToString());
            go.SetActive(false);
            go.transform.SetParent(Orb.transform);
            T part = go.AddComponent<T>();
            // Reads classes, so it may only be called after the class list above is filled, which
            // the calls below respect.
            classes.Find(key).Orb = part;
            return part;
        }
        decoration<DemonAnimation>(HeroesNames.Demonologist);
        decoration<DruidAnimation>(HeroesNames.Druid);
        decoration<ProdigyAnimation>(HeroesNames.Prodigy);
        decoration<AbolisherAnimation>(HeroesNames.Abolisher);
        // The cauldrons: ingredients are (int)SpellTypeGroup, 0 Anima (evocation), 1 Matera (summoning), 2 Altera (incantation)
        DesolatorOrb desolator = decoration<DesolatorOrb>(HeroesNames.Desolator);
        // Only the Desolator's cauldron gets this recipe; the loop below gives both cauldrons the
        // same other three.
        desolator.ReceptShadow = "01201";
        // The Alchemist's decoration is created inside the array itself; both cauldrons then get
        // five element renderers, three ingredient icons, a sound component, a click and a tip.
        foreach (AlchemistOrb cauldron in new[] { decoration<AlchemistOrb>(HeroesNames.Alchemist), desolator })
        {
            cauldron.ReceptInca = "22011";
            cauldron.ReceptSum = "02120";
            cauldron.ReceptPet = "20110";
            cauldron.elements = new SpriteRenderer[5];
            for (int i = 0; i < 5; i++) cauldron.elements[i] = child<SpriteRenderer>(cauldron, "Element" + i);
            cauldron.Icons = new[] { UnityEngine.Resources.Load<Sprite>("Anima"), UnityEngine.Resources.Load<Sprite>("Matera"), UnityEngine.Resources.Load<Sprite>("Altera") };
            cauldron.sfx = cauldron.gameObject.AddComponent<AlchemistOrbSFX>();
            cauldron.Button.gameObject.AddComponent<UnityEngine.UI.Button>().onClick.AddListener(cauldron.Activate);
            JoinTip(cauldron, cauldron.ShowTip, cauldron.HideTip);
        }
        // The Alchemist's secret recipe; its effect shows for a moment on each matching cast
        child<SecretRecipe>(classes.Find(HeroesNames.Alchemist).Orb, "SecretRecipe").transform.Find("ve").gameObject.SetActive(false);
        // The Ironsoul's stances: an image and a sound each
        IronStance stance = UnityEngine.Resources.Load<IronStance>("iron_stance");
        // The three names serve both as the stance images' child names and as the names of the
        // sound clips loaded for them, index for index.
        string[] stances = { "Meditation", "Defence", "Attack" };
        stance.active = new UnityEngine.UI.Image[3];
        stance.clips = new AudioClip[3];
        for (int i = 0; i < 3; i++)
        {
            stance.active[i] = child<UnityEngine.UI.Image>(stance, stances[i]);
            stance.clips[i] = UnityEngine.Resources.Load<AudioClip>(stances[i]);
        }

        // Void mana, bats, gallery and events
        VoidManaManager = create<VoidMana>("VoidMana");
        // A plain BonusBehavior holding the four clickable void entities; BonusSpawner receives it
        // in Start.
        VoidManaManager.VoidCore = new BonusBehavior();
        BonusSpawner = create<BonusSpawner>("VoidEntities");
        // One spawn point and one void entity per pass, four of each.
        for (int i = 0; i < 4; i++)
        {
            BonusSpawner.SpawnPoints.Add(child<Transform>(BonusSpawner, "Point" + i));
            VoidManaManager.VoidCore.Objects.Add(create<BonusClickable>("VoidEntity"));
        }

        // The bats' timing values are plain numbers the spawner reads.
        MBSpawner = create<MovableBonusSpawner>("Bats");
        MBSpawner.averagePeriod = 60;
        MBSpawner.minimumDelay = 20;
        // A drop's picture: by type, and for resources (1-4) and buffs also by id
        void picture(MovableBonusSpawner.DropType type, int id, string name) =>
            MBSpawner.sprites.Add(new MovableBonusSpawner.SpriteMap { type = type, id = id, sprite = UnityEngine.Resources.Load<Sprite>(name) });
        // Every drop type gets a default picture with id 0, named after the type.
        foreach (MovableBonusSpawner.DropType type in Enum.GetValues(typeof(MovableBonusSpawner.DropType)))
            picture(type, 0, type.ToString());
        // Resource drops 1 to 4 get their own pictures, Resources1 to Resources4.
        for (int id = 1; id <= 4; id++)
            picture(MovableBonusSpawner.DropType.Resources, id, "Resources" + id);
        // Each buff from BuffProfit to BuffShard, counted as consecutive enum values, gets a
        // picture named after its member.
        for (var id = ResourcesGame.BuffProfit; id <= ResourcesGame.BuffShard; id++)
            picture(MovableBonusSpawner.DropType.Buff, (int)id, id.ToString());
        // A bat's turning point at x, under the bats, from 3 below to 3 above the middle
        MBAnchor anchor(string name, float x)
        {
            // Turning points sit at the given x, with top at y 3 and bottom at y -3.
            var a = child<MBAnchor>(MBSpawner, name);
            a.transform.position = new Vector3(x, 0, 0);
            a.top.position = new Vector3(x, 3, 0);
            a.bottom.position = new Vector3(x, -3, 0);
            return a;
        }
        var bat = child<MovableBonus>(MBSpawner, "Bat");
        // The bat turns at x -8 and x 8, one anchor on each side.
        bat.left = anchor("Left", -8);
        bat.right = anchor("Right", 8);
        bat.visual = child<MBonusTrigger>(bat, "Visual");
        // The drop's picture and text show under the bat's message, which hides with the bat.
        MBSpawner.transform.Find("image").SetParent(bat.message.transform);
        MBSpawner.transform.Find("textPanel").SetParent(bat.message.transform);
        // The trigger and the bat point at each other: the trigger reports to its bat.
        bat.visual.bonus = bat;
        // Each flight picks a speed between 2 and 4.
        bat.minVelocity = 2;
        bat.maxVelocity = 4;
        // The bat starts hidden, and the spawner keeps it as its one bonus.
        bat.gameObject.SetActive(false);
        MBSpawner.bonus = bat;

        child<OrbVisual>(Orb, "Visual");

        Calendar = new Calendar();
        // The tree has four lights, Light0 to Light3.
        var tree = create<NYTree>("NYTree");
        tree.lights = new SpriteRenderer[4];
        for (int i = 0; i < tree.lights.Length; i++)
            tree.lights[i] = child<SpriteRenderer>(tree, "Light" + i);
        // Clicking the tree's gift gives the Christmas reward; the pumpkin's gift below does the
        // same for Halloween.
        var christmas = child<CristmasEvent>(tree, "Gift");
        christmas.gameObject.AddComponent<UnityEngine.UI.Button>().onClick.AddListener(christmas.Reward);
        Calendar.Christmas = tree.gameObject;
        var pumpkin = create<Pumpkin>("Pumpkin");
        var halloween = child<Halloween>(pumpkin, "Gift");
        halloween.gameObject.AddComponent<UnityEngine.UI.Button>().onClick.AddListener(halloween.Reward);
        Calendar.Halloween = pumpkin.gameObject;
        // Sixteen hidden letters, Letter0 to Letter15.
        Calendar.HiddenWord = create<HiddenWord>("HiddenWord");
        for (int i = 0; i < 16; i++)
            Calendar.HiddenWord.letters.Add(child<HiddenLetter>(Calendar.HiddenWord, "Letter" + i));

        Gallery = create<Gallery>("Gallery");
        Gallery.Frame = UnityEngine.Resources.Load<GalleryFrame>("GalleryFrame");
        // The frame's cost sits under its lock, so it shows and hides with the lock.
        Gallery.Frame.Cost.transform.parent.SetParent(Gallery.Frame.Lock.transform);
        // The movement and rotation are added to the loaded portrait prefabs themselves.
        UnityEngine.Resources.Load<GameObject>("Portraits/void").AddComponent<PortraitEffectMove>().Direction = new Vector2(0.1f, 0);
        UnityEngine.Resources.Load<GameObject>("Portraits/clock").AddComponent<PortraitEffectRotation>().RotationSpeed = 30;
        Gallery.Preview = child<GalleryPreview>(Gallery, "Preview");
        // The preview's cost sits under its unlock button, and the whole preview starts hidden.
        Gallery.Preview.Cost.transform.parent.SetParent(Gallery.Preview.UnlockObj.transform);
        Gallery.Preview.UnlockObj.AddComponent<UnityEngine.UI.Button>().onClick.AddListener(Gallery.Preview.Unlock);
        Gallery.Preview.ChooseObj.AddComponent<UnityEngine.UI.Button>().onClick.AddListener(Gallery.Preview.Choose);
        Gallery.Preview.gameObject.SetActive(false);
        var tabs = child<Transform>(Gallery, "Tabs");
        // One hidden block and one tab per class from Apprentice to Desolator.
        for (var key = HeroesNames.Apprentice; key <= HeroesNames.Desolator; key++)
        {
            var block = child<GalleryBlock>(Gallery, key.ToString());
            block.Key = key;
            block.gameObject.SetActive(false);
            Gallery.Blocks.Add(block);
            // Copied because the for loop's key is shared by every iteration; without the copy
            // each tab would open the value after the loop.
            var open = key;
            button(tabs, key.ToString(), () => Gallery.Open(open));
        }

        // Crafting
        Resources = new ResourceManager();
        Craft = new CraftManager();
        // The equipment window starts hidden; Close hides it and closes its tip.
        CraftWindow craft = Craft.window = create<CraftWindow>("Equipment");
        craft.gameObject.SetActive(false);
        child<UnityEngine.UI.Button>(craft, "Close").onClick.AddListener(craft.Close);
        craft.tip = child<FlexTip>(craft, "Tip");
        craft.tip.gameObject.SetActive(false);
        // The crafting and gathering explanations each show a tip on hover.
        var crafting = child<CraftingTip>(craft, "Crafting");
        JoinTip(crafting, crafting.ShowTip, crafting.HideTip);
        var gathering = child<GatheringTip>(craft, "Gathering");
        JoinTip(gathering, gathering.ShowTip, gathering.HideTip);
        craft.doll = child<ItemsDoll>(craft, "Doll");
        foreach (SlotKey key in Enum.GetValues(typeof(SlotKey)))
            for (int i = 1; i <= (key == SlotKey.Ring ? 2 : 1); i++)
            {
                // Ring gives two slots, Ring1 and Ring2, both keyed Ring; every other key gives
                // one slot named after it.
                ItemSlot slot = child<ItemSlot>(craft.doll, key == SlotKey.Ring ? "Ring" + i : key.ToString());
                slot.Key = key;
                slot.ClearVisual();
                craft.doll.Slots.Add(slot);
            }
        craft.grid = child<ItemGridController>(craft, "Items");
        // The item icon is added under the grid prefab's views, then the prefab is made inactive.
        child<ItemSelectIcon>(child<Transform>(craft.grid._Params.cellPrefab.transform, "views"), "Item");
        craft.grid._Params.cellPrefab.SetActive(false);
        // Creating an item costs 100 of each of the four resources, with progress 0.1.
        CreateNew create = craft.create = child<CreateNew>(craft, "CreateNew");
        create.investment = new CraftInvestment { costRed = 100, costGreen = 100, costBlue = 100, costYellow = 100, progress = 0.1f };
        create.button.onClick.AddListener(create.Invest);
        create.HidePreview();
        // An experiment costs 50 of each resource; progress is left at its default.
        DustGambling gambling = craft.gambling = child<DustGambling>(craft, "Experiments");
        gambling.investment = new CraftInvestment { costRed = 50, costGreen = 50, costBlue = 50, costYellow = 50 };
        gambling.button.onClick.AddListener(gambling.Invest);
        // The amount's parent and the icon move under the result object, so they appear and vanish
        // together.
        gambling.amount.transform.parent.SetParent(gambling.resultObj.transform);
        gambling.icon.transform.SetParent(gambling.resultObj.transform);
        // Each experiment drop type gets a "drop_" picture named after the type.
        foreach (DustGambling.DropType type in Enum.GetValues(typeof(DustGambling.DropType)))
            gambling.sprites.Add(new DustGambling.SpriteMap { type = type, sprite = UnityEngine.Resources.Load<Sprite>("drop_" + type) });
        // Buff drops get one picture each, named by the buff's number rather than its member name.
        for (int id = (int)ResourcesGame.BuffProfit; id <= (int)ResourcesGame.BuffShard; id++)
            gambling.sprites.Add(new DustGambling.SpriteMap { type = DustGambling.DropType.Buff, id = id, sprite = UnityEngine.Resources.Load<Sprite>("drop_Buff" + id) });
        // Two presets, each with one frame per doll slot, named after the slot, so the two ring
        // frames are Ring1 and Ring2 and both carry SlotKey.Ring.
        for (int p = 1; p <= 2; p++)
        {
            ItemPreset preset = child<ItemPreset>(craft, "Preset" + p);
            foreach (ItemSlot slot in craft.doll.Slots)
            {
                ItemPresetFrame frame = child<ItemPresetFrame>(preset, slot.name);
                frame.slot = slot.Key;
                frame.preset = preset;
                preset.frames.Add(frame);
            }
            child<UnityEngine.UI.Button>(preset, "Save").onClick.AddListener(preset.Save);
            child<UnityEngine.UI.Button>(preset, "Load").onClick.AddListener(preset.Load);
        }
        // The trade window starts hidden and is opened from the equipment window's trade button.
        TradeWindow trade = craft.trade = child<TradeWindow>(craft, "Trade");
        trade.gameObject.SetActive(false);
        child<UnityEngine.UI.Button>(craft, "TradeButton").onClick.AddListener(trade.Open);
        child<UnityEngine.UI.Button>(trade, "Close").onClick.AddListener(trade.Close);
        trade.AcceptButton.onClick.AddListener(trade.Accept);
        // Icons 0 to 3 load the pictures of CraftResource values 1 to 4.
        trade.icons = new Sprite[4];
        for (int i = 0; i < 4; i++)
            trade.icons[i] = UnityEngine.Resources.Load<Sprite>("resource_" + (CraftResource)(i + 1));
        trade.left = child<TradeFrame>(trade, "Left");
        trade.right = child<TradeFrame>(trade, "Right");
        // Each frame knows the window and the opposite frame.
        foreach (TradeFrame frame in new[] { trade.left, trade.right })
        {
            frame.window = trade;
            frame.anotherFrame = frame == trade.left ? trade.right : trade.left;
            frame.UpResource.onClick.AddListener(frame.ChangeResourceUp);
            frame.DownResource.onClick.AddListener(frame.ChangeResourceDown);
            frame.UpAmount.onClick.AddListener(frame.ChangeAmountUp);
            frame.DownAmount.onClick.AddListener(frame.ChangeAmountDown);
        }
        // The left frame is the main one; the trade starts from Red on the left and Green on the
        // right.
        trade.left.main = true;
        trade.left.key = CraftResource.Red;
        trade.right.key = CraftResource.Green;

        // Challenges and trials
        // The challenge and trial pages are the journal's; the rows of challenges come with Init.
        ChallengeManager = child<ChallengeManager>(journal, "ChallengeManager");
        ChallengeManager.gameObject.SetActive(false);
        ChallengeManager.journal = journal;
        journal.challenges = ChallengeManager;
        // The start button starts a challenge with both arguments null.
        ChallengeManager.Start.onClick.AddListener(() => ChallengeManager.StartChallenge(null, null));
        ChallengeManager.Blind = create<Blind>("Blind");
        ChallengeManager.Blind.label.gameObject.SetActive(false);
        ChallengeManager.Message = create<ChallengeMessage>("ChallengeMessage");
        button(ChallengeManager.Message.transform, "Close", ChallengeManager.Message.Close);
        ChallengeManager.Message.gameObject.SetActive(false);
        ChallengeManager.Sounds = create<ChallengeSounds>("ChallengeSounds");
        // The exile page doubles as the challenge page; its home button escapes the challenge.
        ChallengeManager.Page = exilePage;
        exilePage.challenge_label.transform.SetParent(exilePage.challenge.transform);
        exilePage.home.onClick.AddListener(ChallengeManager.Escape);
        // Made inactive before TrialManager is added, so its Awake waits until the trials page is
        // shown.
        GameObject trialPage = new GameObject("Trials");
        trialPage.SetActive(false);
        trialPage.transform.SetParent(journal.transform);
        Trials = trialPage.AddComponent<TrialManager>();
        journal.trial = Trials;
        Trials.StartButton.onClick.AddListener(Trials.StartTrial);
        // Four reward rows; each row's object is its label's object, so showing a row shows its
        // label.
        TrialRewardList rewardList = Trials.RewardList = child<TrialRewardList>(Trials, "Rewards");
        string[] rewardRows = { "Resources", "Dust", "Buff", "Coins" };
        rewardList.list = new GameObject[rewardRows.Length];
        rewardList.labels = new TMPro.TextMeshProUGUI[rewardRows.Length];
        for (int i = 0; i < rewardRows.Length; i++)
        {
            rewardList.labels[i] = child<TMPro.TextMeshProUGUI>(rewardList, rewardRows[i]);
            rewardList.list[i] = rewardList.labels[i].gameObject;
        }
        // Clicking either option activates it; Close dismisses the confirmation.
        TrialConfirmation trialConfirm = Trials.TrialConfirm = create<TrialConfirmation>("TrialConfirm");
        trialConfirm.first.gameObject.AddComponent<UnityEngine.UI.Button>().onClick.AddListener(trialConfirm.ActivateFirst);
        trialConfirm.second.gameObject.AddComponent<UnityEngine.UI.Button>().onClick.AddListener(trialConfirm.ActivateSecond);
        button(trialConfirm.transform, "Close", trialConfirm.Close);
        trialConfirm.gameObject.SetActive(false);
        Trials.RewardResult = create<PromoShowResult>("TrialReward");
        Trials.SkinResult = create<PromoShowResult>("SkinReward");
        // Both result windows get a close button and start hidden.
        foreach (PromoShowResult result in new[] { Trials.RewardResult, Trials.SkinResult })
        {
            button(result.transform, "Close", result.Close);
            result.gameObject.SetActive(false);
        }

        // Market
        // The manager is also the menu's market entry, whose tip tells a guest why it stays shut.
        Shop = create<GoodsManager>("Shop");
        // The market entry's tip shows on entering and closes on leaving.
        ShopTip shopTip = Shop.gameObject.AddComponent<ShopTip>();
        shopTip.button = Shop.gameObject.AddComponent<UIButton>();
        shopTip.button.OnEnter.AddListener(() => shopTip.Open("Market (M)"));
        shopTip.button.OnExit.AddListener(shopTip.Close);
        shopTip.Tips.transform.parent.gameObject.SetActive(false);
        // Made inactive before MarketVisual is added, so its Awake waits until the market is
        // shown.
        var marketObject = new GameObject("Market");
        marketObject.SetActive(false);
        MarketVisual market = Shop.Visual = marketObject.AddComponent<MarketVisual>();
        button(market.transform, "Close", Shop.Close);
        market.UpgradeButton.AddComponent<UnityEngine.UI.Button>().onClick.AddListener(market.UpgradeVip);
        // The toggle's new value is ignored; the market reads the toggle's state itself.
        market.EnableAutoclickVIP3.onValueChanged.AddListener(on => market.ChangeEnableACVIP3());
        market.Vip1Orb = child<MarketOrb>(market, "Vip1");
        market.Vip2Orb = child<MarketOrb>(market, "Vip2");
        market.Vip3Orb = child<MarketOrb>(market, "Vip3");
        market.Vip4Orb = child<MarketOrb>(market, "Vip4");
        market.Vip5Orb = child<MarketOrb>(market, "Vip5");
        // Two VIP progress bars, only Right marked right, each with its own hidden tip.
        market.Left = child<MarketVipProgress>(market, "Left");
        market.Right = child<MarketVipProgress>(market, "Right");
        market.Right.right = true;
        foreach (MarketVipProgress progress in new[] { market.Left, market.Right })
        {
            progress.tip = progress.gameObject.AddComponent<ShopTipVIP>();
            progress.tip.Tips.transform.parent.gameObject.SetActive(false);
        }
        // The goods bought with rubies, each with its price; the owned warps and mysteries are used on their labels.
        foreach (GoodsManager.Goods key in Enum.GetValues(typeof(GoodsManager.Goods)))
        {
            var good = key;
            // Each good's button is named after the good, with a Cost child; Start finds that
            // label by the path key + "/Cost" to give it its price.
            child<MarketCostLabel>(button(market.transform, key.ToString(), () => Shop.Buy(good)).transform, "Cost").key = key;
        }
        var uses = new[] { market.Warp1Uses, market.Warp2Uses, market.Warp3Uses, market.GMUses };
        for (int i = 0; i < uses.Length; i++)
        {
            // The copy keeps each use button on its own index 0 to 3, the three warps then the
            // mysteries.
            int use = i;
            uses[i].transform.parent.gameObject.AddComponent<UnityEngine.UI.Button>().onClick.AddListener(() => Shop.Use(use));
        }
        // The one-time real-money packs.
        market.RealPacks = new GameObject[3];
        // Pack1 to Pack3 buy the real-money packs 0 to 2.
        for (int i = 0; i < market.RealPacks.Length; i++)
        {
            int id = i;
            market.RealPacks[i] = button(market.Special.transform, "Pack" + (i + 1), () => Shop.BuyReal(id));
        }
        // The discount label starts hidden; Start gives it the shop's discounts.
        market.discoutLabel = child<MarketDiscountLabel>(market, "Discount");
        market.discoutLabel.gameObject.SetActive(false);
        // The VIP icon shows one of five market VIP pictures and its tip on hover.
        var vipObject = new GameObject("Vip");
        vipObject.SetActive(false);
        Shop.VipIcon = vipObject.AddComponent<VipUI>();
        Shop.VipIcon.icons = new[] { market.VIP1, market.VIP2, market.VIP3, market.VIP4, market.VIP5 };
        Shop.VipIcon.Tip.transform.parent.gameObject.SetActive(false);
        JoinTip(Shop.VipIcon, Shop.VipIcon.ShowTip, Shop.VipIcon.HideTip);
        // The ads reward: production doubled for half an hour.
        var ads = create<AdsRewardManager>("Ads");
        ads.reward = ads.gameObject.AddComponent<AdsReward>();
        ads.reward.effect = new SimpleEffect(Profit, 0, 2);
        ads.reward.Duration = 1800;
        ads.reward.Description = "Production doubled.";
        // The watch button asks the ads manager to show an ad.
        WatchButton watch = child<WatchButton>(ads, "Watch");
        watch.manager = ads;
        watch.button.onClick.AddListener(watch.Watch);
        // The bonus indicator shows the ads reward's state, with a hover tip, and starts hidden.
        ads.bonus = child<AdsBonusUI>(ads, "Bonus");
        ads.bonus.target = ads.reward;
        ads.bonus.Tip.transform.parent.gameObject.SetActive(false);
        JoinTip(ads.bonus, ads.bonus.ShowTip, ads.bonus.HideTip);
        ads.bonus.gameObject.SetActive(false);

        // Achievements and statistics
        AchievManager = create<AchievementManager>("AchievementManager");
        // The statistics page gets a canvas switch and its visual.
        Statistics = create<UpgradeListAnimation>("Statistics");
        Statistics.canvas = Statistics.gameObject.AddComponent<DisableCanvas>();
        Statistics.gameObject.AddComponent<StatisticVisual>();
        StatsWindow = create<StatsWindow>("StatsWindow");
        StatsWindow.gameObject.SetActive(false);

        // Menu, tooltips and dialogs
        Tip = create<FlexTip>("Tip");
        Tip.gameObject.SetActive(false);
        ConfirmWindow = create<Confirmation>("ConfirmWindow");
        button(ConfirmWindow.transform, "Accept", ConfirmWindow.Accept);
        button(ConfirmWindow.transform, "Decline", ConfirmWindow.Decline);
        ConfirmWindow.gameObject.SetActive(false);
        // The help links object is also the help window: its canvas is switched off at start and
        // its close button switches it off again.
        Social = create<Links>("Help");
        var menu = create<Menu>("Menu");
        menu.Help = Social.gameObject.AddComponent<DisableCanvas>();
        menu.Help.Off();
        button(Social.transform, "Close", menu.Help.Off);
        // The settings menu starts hidden.
        menu.SettingsMenu = create<SettingMenu>("Settings");
        button(menu.SettingsMenu.transform, "Close", menu.SettingsMenu.Close);
        menu.SettingsMenu.gameObject.SetActive(false);
        // The menu opens the same list animations and windows built above.
        menu.Upgrades = window;
        menu.Statistics = Statistics;
        menu.RebornWindow = rebornWindow;
        menu.Achievements = AchievManager.Window.page;
        menu.Market = Shop;
        menu.Journal = journal;
        menu.Character = character;
        menu.FpsCounter = create<FPSCounter>("FPS").gameObject;
        // Per class one cursor and one pressed cursor, in HeroesNames order, updated whenever a
        // class is selected.
        var cursor = create<CursorManager>("Cursor");
        foreach (HeroesNames hero in Enum.GetValues(typeof(HeroesNames)))
        {
            cursor.cursors.Add(UnityEngine.Resources.Load<Texture2D>("Cursors/" + hero));
            cursor.cursorsPresets.Add(UnityEngine.Resources.Load<Texture2D>("Cursors/" + hero + "_pressed"));
        }
        CurrentHero.OnSelect += cursor.UpdateCursor;
        var hideAll = create<HideAll>("HideAll");
        hideAll.list = new ListAnimation[] { BuildCreator.GetComponent<BuildingListAnimation>(), menu.Upgrades, menu.Statistics, menu.RebornWindow, menu.Achievements };
        // Hidden, a window of the shared slot folds up to the top of its anchors.
        for (int i = 1; i < hideAll.list.Length; i++) hideAll.list[i].CloseSize = 1;
        // Clicking the HideAll object toggles every window in its list.
        hideAll.gameObject.AddComponent<UIButton>().OnClick.AddListener(hideAll.Change);
        // The tutorial starts (OnEnable) once its panels are set.
        var tutorialObject = new GameObject("Tutorial");
        // Inactive until its fields are set below.
        tutorialObject.SetActive(false);
        var tutorial = tutorialObject.AddComponent<TutorialManager>();
        tutorial.buildings = BuildCreator.gameObject.AddComponent<Animator>();
        tutorial.top_panel = Visual.gameObject.AddComponent<Animator>();
        // The four menu buttons, made here, are also the pages the tutorial points to, in this
        // order.
        tutorial.menu_pages = new GameObject[]
        {
            button(menu.transform, "Upgrades", menu.OpenUpgrades),
            button(menu.transform, "Statistics", menu.OpenStatistic),
            button(menu.transform, "Exile", menu.OpenRebornWindow),
            button(menu.transform, "Achievements", menu.OpenAchievements),
        };
        tutorialObject.SetActive(true);

        // Cloud save and the store platform
        CompareSave = create<CompareSaveWindow>("CompareSaveWindow");
        // The compare window loads either save or closes, and starts hidden.
        button(CompareSave.transform, "LoadCloud", CompareSave.LoadCloud);
        button(CompareSave.transform, "LoadLocal", CompareSave.LoadLocal);
        button(CompareSave.transform, "Close", CompareSave.Close);
        CompareSave.gameObject.SetActive(false);

        // Saving and loading
        SaveData = new SaveManager();
        // Export and import, in the settings menu; the field and its buttons show while in use.
        OutSaveWindow saves = child<OutSaveWindow>(menu.SettingsMenu, "Saves");
        // Export and import buttons; the field, label, OK and import buttons move under the editor
        // label, so hiding that label hides them all.
        button(saves.transform, "Export", saves.Export);
        button(saves.transform, "Import", saves.ImportOpen);
        foreach (Component part in new Component[] { saves.Field, saves.Label, saves.Ok, saves.ImportButton })
            part.transform.SetParent(saves.EditorLabel.transform);
        // OK just hides the editor label again.
        saves.Ok.onClick.AddListener(() => saves.EditorLabel.SetActive(false));
        saves.ImportButton.onClick.AddListener(saves.Import);
        saves.EditorLabel.SetActive(false);
    }

    /// <summary>
    /// The new object is active, so the component's Awake runs during this call.
    /// </summary>
    private static T create<T>(string name) where T : Component
    {
        return new GameObject(name).AddComponent<T>();
    }

    /// <summary>A button under parent that calls action when clicked.</summary>
    private static GameObject button(Transform parent, string name, UnityEngine.Events.UnityAction action)
    {
        // Returns the object so callers can keep it, as the tutorial pages and the real-money
        // packs do.
        var b = new GameObject(name).AddComponent<UnityEngine.UI.Button>();
        b.transform.SetParent(parent);
        b.onClick.AddListener(action);
        return b.gameObject;
    }

    /// <summary>Shows a tip while the pointer rests on the object: show on entering, hide on leaving.</summary>
    public static void JoinTip(Component owner, UnityEngine.Events.UnityAction show, UnityEngine.Events.UnityAction hide)
    {
        // Each call adds a new UIButton, so joining a second tip to one object adds a second hover
        // component.
        var hover = owner.gameObject.AddComponent<UIButton>();
        hover.OnEnter.AddListener(show);
        hover.OnExit.AddListener(hide);
    }

    /// <summary>
    /// Registration order matters: each part's GameContext keys are added just before or after its
    /// Init, ahead of the parts that read them.
    /// </summary>
    void Start()
    {
        // Without a PlatformAPI instance UserID stays 0.
        if (PlatformAPI.instance != null) UserID = PlatformAPI.instance.userId;

        Idle.Init();

        register();
        // From now on any change to Profit recomputes PPS through AddProfit(0).
        Profit.OnChange += () => AddProfit(0);

        // Exile, paragons and attributes
        GameContext.ContextAddResource(ResourceType.Base + "." + ResourceBase.Souls, Reborn.Souls);
        GameContext.ContextAddResource(ResourceType.Base + "." + ResourceBase.SoulPower, Reborn.SoulPower);
        // Reborn is initialised and then restarted, after its souls are registered.
        Reborn.Init();
        Reborn.Restart();

        // Void mana, before the heroes and companions
        VoidManaManager.Init();
        // VoidMana only exists after VoidManaManager.Init, so it is taken here and then
        // registered.
        VoidMana = VoidManaManager.Value;
        GameContext.ContextAddResource(ResourceType.VoidMana + "." + ResourceVoidMana.Value, VoidMana);
        GameContext.ContextAddResource(ResourceType.VoidMana + "." + ResourceVoidMana.Power, VoidManaManager.Power);
        GameContext.ContextAddResource(ResourceType.VoidMana + "." + ResourceVoidMana.Decrease, VoidManaManager.Decrease);
        VoidManaManager.Restart();
        // The spawner gets the void core built in Awake.
        BonusSpawner.Init(VoidManaManager.VoidCore);
        MBSpawner.Init();

        // Buildings, buying and upgrades
        UpgradeManager.Init();

        // Spells, scrolls and buffs
        Scrolls.Init();
        SpellBook.Init();
        BuffManager.Init();

        // Companions
        CurrentPet.Init();

        // Heroes
        CurrentHero.Init();

        // Void mana, bats, gallery and events
        Gallery.Init();
        // Added after CurrentHero.Init and Gallery.Init, so the portrait frame follows each later
        // class choice.
        CurrentHero.OnSelect += CurrentHero.Portrait.UpdateFrame;
        Calendar.Init();

        // Crafting
        Craft.Init();

        // Challenges and trials
        ChallengeManager.Init();
        Trials.Init();

        // Market
        Shop.Init();
        // Each cost label gets its price from the shop, found by the path made in Awake.
        foreach (GoodsManager.Goods key in Enum.GetValues(typeof(GoodsManager.Goods)))
            Shop.Visual.transform.Find(key + "/Cost").GetComponent<MarketCostLabel>().cost = Shop.Cost(key);
        Shop.Visual.discoutLabel.discounts = Shop.discounts;
        // The three link buttons open their pages.
        Social.tw.AddComponent<UnityEngine.UI.Button>().onClick.AddListener(Social.OpenTwitter);
        Social.wi.AddComponent<UnityEngine.UI.Button>().onClick.AddListener(Social.OpenWiki);
        Social.dc.AddComponent<UnityEngine.UI.Button>().onClick.AddListener(Social.OpenDiscord);

        // Achievements and statistics
        AchievManager.Init();

        // Paragons and attributes, once the counters and keys they read exist
        Paragon.Init();
        AttributeManager.Init();

        // Menu, tooltips and dialogs

        // Saving and loading
        SaveData.LoadLocal();
        // Started after the local save is loaded, so the first autosave comes AutoSaveTime seconds
        // later.
        EnableAutoSave();

        // Cloud save and the store platform: once PlayFab has answered, the cloud save
        // is fetched and offered beside the local one loaded above; a guest is not signed in and
        // keeps the local.
        PlayFabManager.instance.OnLogin = () =>
        {
            // Signed in, the cloud data is fetched; otherwise LoadWebGL keeps the local save.
            if (PlayFabManager.instance.PlayfabLogIn) PlayFabManager.instance.GetUserData();
            else LoadWebGL();
        };
        PlayFabManager.instance.OnLoad = PlatformAPI.instance.OnLoad;
        // Starts the sign-in; OnLogin runs once it has answered.
        PlatformAPI.instance.GetIDLogin();
    }

    /// <summary>Puts the Variables the data and the conditions name into GameContext.</summary>
    private void register()
    {
        // Keys are the ResourceType, a dot and the member name.
        GameContext.ContextAddResource(ResourceType.Base + "." + ResourceBase.Mana, Mana);
        GameContext.ContextAddResource(ResourceType.Base + "." + ResourceBase.PPS, PPS);
        // The global multiplier is stored under the key for all buildings' profit.
        GameContext.ContextAddResource(ResourceType.Base + "." + ResourceBase.AllBuildingsProfit, Profit);
        GameContext.ContextAddResource(ResourceType.Base + "." + ResourceBase.OfflineProduction, OfflineProduction);
        GameContext.ContextAddResource(ResourceType.Base + "." + ResourceBase.IdleTime, Idle.TimeToIdle);
        GameContext.ContextAddResource(ResourceType.Base + "." + ResourceBase.IdleBonus, Idle.IdleBonus);
        GameContext.ContextAddResource(ResourceType.Base + "." + ResourceBase.IdleSaveClicks, Idle.SaveClicks);
        GameContext.ContextAddResource(ResourceType.Base + "." + ResourceBase.IdleSaveClicksCD, Idle.SaveClickCD);
        // The statistics and the orb register their own keys.
        Statistic.Register();
        Orb.Register();
    }

    void Update()
    {
        float dt = Time.deltaTime;
        // Income for this frame, e.g. PPS 120 over a 0.016 s frame adds 1.92 mana.
        ManaChange(PPS.Value * dt);

        if (GameTick != null) GameTick(dt);
        if (GameTickReal != null) GameTickReal(Time.unscaledDeltaTime);
        // Timers get both the scaled and the unscaled frame time.
        Timers.Tick(dt, Time.unscaledDeltaTime);

        second_timer += dt;
        // A long frame counts each whole second: 2.5 s counts 2 and keeps 0.5.
        while (second_timer >= 1)
        {
            second_timer -= 1;
            Statistic.TimeSession.Change(1);
            Statistic.PlayedTimeTotal.Change(1);
            // Idle seconds count only while idling is active.
            if (Idle.IdleActive) Statistic.TimeIdleSession.Change(1);
        }
    }

    /// <summary>Adds mana; a gain also counts into this session's and the all-time totals.</summary>
    public void ManaChange(BigNumber value)
    {
        Mana.Change(value);
        // Spending and zero change Mana but never the totals.
        if (value > 0)
        {
            Statistic.ManaSession.Change(value);
            Statistic.ManaAllTime.Change(value);
        }
    }

    /// <summary>Recomputes income: called with 0 after anything that changes production.</summary>
    public void AddProfit(BigNumber value)
    {
        // Sums raw income, multiplies by Profit and then adds value: 50 of income, Profit 2 and
        // value 10 give PPS 110.
        BigNumber pps = 0;
        foreach (var visual in Buildings)
            pps += income(visual.building);
        PPS.SetValue(pps * Profit.Value + value);
        // PartOfProfit is a building's share of the raw income, e.g. 20 of 50 gives 0.4; with no
        // income every share is 0 rather than a division by zero.
        foreach (var visual in Buildings)
            visual.PartOfProfit = pps == 0 ? 0 : (income(visual.building) / pps).ToDouble();
    }

    /// <summary>A building's profit per level times its levels, the temporary ones included.</summary>
    private static BigNumber income(Building building)
    {
        // Temporary levels count like bought ones.
        return building.Profit.Value * (building.Level.ValueInt + building.TemporalyLevel.ValueInt);
    }

    /// <summary>The exile: resets the run after Reborn has granted the mysteries.</summary>
    public void Ascend()
    {
        // Every building's Level goes to 0 before the upgrades restart.
        foreach (var visual in Buildings)
            visual.building.Level.SetValue(0);
        UpgradeManager.Restart();
        // The starting mana's value at this moment.
        Mana.SetValue(StartingMana.Value);
        Idle.Restart();
        Orb.AnimatedShards.Restart();
        VoidManaManager.ResetValue();

        // This exile's statistics; the all-time ones stay. The hero's experience is counted from
        // them, again on the TimeSession change that comes last.
        Statistic.ManaSession.Reset();
        Statistic.TimeIdleSession.Reset();
        Statistic.TotalBuildings.Reset();
        Statistic.BoughtUpgrades.Reset();
        Statistic.Clicks.Reset();
        Statistic.AutoClicks.Reset();
        Statistic.CastSpell.Reset();
        Statistic.ShardsSession.Reset();
        Statistic.ClickableCollect.Reset();
        Statistic.VoidManaSession.Reset();
        Statistic.MaxVoidManaSession.Reset();
        Statistic.PetMaxLevel.Reset();
        Statistic.BatsInExile.Reset();
        Statistic.EnchantingDustExile.Reset();
        Statistic.TimeSession.Reset();
        CurrentPet.Restart();

        // Souls are applied before income is recomputed, so the new PPS reflects zero levels and
        // the souls.
        Reborn.ApplySouls();
        AddProfit(0);
    }

    /// <summary>Adds void mana, times its income; a gain counts into the session's total and maximum.</summary>
    public void VoidManaChange(BigNumber value)
    {
        // Income is applied first, so 10 with an income of 1.5 adds 15 and counts 15.
        value *= VoidManaManager.Income.Value;
        VoidMana.Change(value);
        if (value > 0) Statistic.VoidManaSession.Change(value);
        // Compared after the change, so a loss leaves the maximum as it was.
        if (VoidMana.Value > Statistic.MaxVoidManaSession.Value) Statistic.MaxVoidManaSession.SetValue(VoidMana.Value);
    }

    /// <summary>Saves the game on this machine and, signed in, in the cloud.</summary>
    public void Save()
    {
        // Exported once; the same string goes to PlayerPrefs and the cloud, and PlayerPrefs.Save
        // writes it out at once.
        string save = SaveData.Export();
        PlayerPrefs.SetString(SaveManager.Key, save);
        PlayerPrefs.Save();
        // Cloud save: the same save string, once the cloud save has been settled.
        if (cloud_inited && PlayFabManager.instance.PlayfabLogIn) PlayFabManager.instance.SetUserData(save);
    }

    /// <summary>Starts saving every AutoSaveTime seconds.</summary>
    public void EnableAutoSave()
    {
        if (autosave)
            return;
        autosave = true;
        StartCoroutine(autoSave());
    }

    private IEnumerator autoSave()
    {
        // Runs for as long as this object's coroutines run; nothing here stops it.
        while (true)
        {
            // The first save comes after a full wait, not at once.
            yield return new WaitForSeconds(AutoSaveTime);
            Save();
        }
    }

    /// <summary>
    /// Skips the seconds given: the production of that time, times OfflineProduction when the
    /// player was away, else counted as the hero's and companion's skipped time; with work, the
    /// companion's work and the attribute points of that time; with away, the trials' and the
    /// bats' time too; with shards, the scrolls' shards.
    /// </summary>
    public void SkipTime(int seconds, bool work, bool away, bool shards)
    {
        // Uses the current PPS: 100 over 60 s away with OfflineProduction 0.5 gives 3000 mana.
        BigNumber production = PPS.Value * seconds;
        if (away)
            production *= OfflineProduction.Value;
        ManaChange(production);
        if (!away)
        {
            // Time skipped while present counts as skipped played time for the hero and companion.
            CurrentHero.SkipedPlayedTime.Change(seconds);
            CurrentPet.SkipedPlayedTime.Change(seconds);
        }
        if (work)
        {
            if (CurrentPet.Pet != null)
                CurrentPet.Pet.OfflineWork(seconds);
            // Attribute points accrue with the manager's own progress.
            AttributeManager.Offline(seconds, AttributeManager.progress);
        }
        if (away)
        {
            Statistic.OfflineTimeTotal.Change(seconds);
            Trials.Offline(seconds);
            MBSpawner.Offline(seconds);
        }
        // Offline shards are left to the save manager.
        if (shards)
            SaveData.ShardsOffline(seconds);
    }

    /// <summary>No cloud save: the save kept on this machine, loaded at the start, stays.</summary>
    public void LoadWebGL()
    {
        // Marks the save settled so Save may reach the cloud.
        cloud_inited = true;
    }

    /// <summary>
    /// Offers the cloud save (its JSON text) beside the one kept on this machine, which stays
    /// loaded until the player chooses; with none kept here, the cloud save is loaded.
    /// </summary>
    public void LoadCloudToCompare(string cloud)
    {
        // The cloud text is parsed first; Local gives null when this machine keeps no save.
        SaveData save = Newtonsoft.Json.JsonConvert.DeserializeObject<SaveData>(cloud);
        SaveData local = SaveData.Local();
        if (local == null)
        {
            // No local save: the cloud one is loaded and marked settled.
            SaveData.load_save(save);
            cloud_inited = true;
        }
        else
        {
            // Both saves are offered side by side in the compare window.
            CompareSave.Open(local, save);
        }
    }
}
