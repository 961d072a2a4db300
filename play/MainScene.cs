/*
 * Builds MainScene the way the editor scene would hold it. It creates the managers, audio and a
 * canvas holding the player info, the in-game screen and the menu's stage list, then the board
 * with its object pools and bomb areas. Fields are filled by name through Set, which throws
 * MissingFieldException when a name matches no field. The partial helpers MenuObjects, GameObjects
 * and ServiceObjects find objects by name with Obj, so they run only after those objects have been
 * made here.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using uTools;

public static partial class Scenes
{
    /// <summary>The stages and steps of the 50 slots of the stage list, in order (SetNextStageInit's walk up to 7-1).</summary>
    public static readonly (int stage, int step)[] StageSlots =
        new[] { (1, 4), (2, 8), (3, 8), (4, 7), (5, 11), (6, 11), (7, 1) }
        .SelectMany(s => Enumerable.Range(1, s.Item2).Select(step => (s.Item1, step))).ToArray();

    static void MainScene()
    {
        Camera();
        var events = new GameObject("EventSystem").AddComponent<EventSystem>();

        new GameObject("DBManager").AddComponent<DBManager>();
        var resources = new GameObject("ResourceManager").AddComponent<ResourceManager>();
        // The goal icons are indexed by every GoalType up to End.
        resources.clearTypeTimeSprites = Sprites("clearTypeTime", (int)DataMaster.GoalType.End + 1);
        resources.clearTypeTurnSprites = Sprites("clearTypeTurn", (int)DataMaster.GoalType.End + 1);
        new GameObject("TextMaster").AddComponent<TextMaster>();
        new GameObject("GameProgress").AddComponent<GameProgress>();
        var analytics = new GameObject("AnalyticsManager");
        // The analytics component and the GoogleAnalyticsV4 it reports through sit on the same
        // object.
        Set(analytics.AddComponent<AnalyticsManager>(), "googleAnalytics", analytics.AddComponent<GoogleAnalyticsV4>());
        new GameObject("GPGManager").AddComponent<GPGManager>();
        new GameObject("AdManager").AddComponent<AdManager>();

        var audio = new GameObject("AudioManager");
        var audioManager = audio.AddComponent<AudioManager>();
        // Each child has the same name as the AudioManager field that receives its AudioSource.
        foreach (string source in new[] { "bgmSource", "warningSource" })
            Set(audioManager, source, Child(audio, source).AddComponent<AudioSource>());
        // Ten pooled "SE" objects, each with its own AudioSource.
        Set(audioManager, "audioPool", Pool(audio, "AudioPool", () => { var g = new GameObject("SE"); g.AddComponent<AudioSource>(); return g; }, 10));

        var canvas = new GameObject("Canvas");
        canvas.AddComponent<Canvas>();
        var scaler = canvas.AddComponent<CanvasScaler>();

        // The player's info, the shop and the popups that it opens.
        var info = Child(canvas, "PlayerInfo");
        var player = info.AddComponent<PlayerInfoManager>();
        Set(player, "imageStarRewardCards", Images(info, "StarRewardCard", 2));
        Set(player, "imageStarRewardCardIcons", Images(info, "StarRewardCardIcon", 2));
        Set(player, "textItemName", Texts(info, "ItemName", 4));
        Set(player, "textItemText", Texts(info, "ItemText", 4));
        Set(player, "tweenPositionStarRewardCards", Enumerable.Range(0, 2).Select(i => Child(info, "StarRewardCardMove" + i).AddComponent<TweenPosition>()).ToArray());
        Set(player, "tweenScaleStarRewardCards", Enumerable.Range(0, 2).Select(i => Child(info, "StarRewardCardScale" + i).AddComponent<TweenScale>()).ToArray());
        // Only Button_Buy6 is made here; ServiceObjects finds ChargePopup by name and adds
        // Button_Buy1 to Button_Buy5 and Button_RemoveAds.
        Set(player, "objChargePopup", Named(info, "ChargePopup", "Button_Buy6"));
        Set(player, "objOptionPopup", Named(info, "OptionPopup", "Button_Rank", "Button_Achievement", "Button_Save", "Button_Load", "Button_Mail", "Button_Login"));
        // ServiceObjects later reads this object's IAPButton through Obj("IAPButton_RemoveAds"),
        // so the name must stay the same.
        var removeAds = Child(info, "IAPButton_RemoveAds");
        removeAds.AddComponent<UnityEngine.Purchasing.IAPButton>().productId = "remove_ads";
        Set(player, "objiAPButtonAdRemoveCheck", removeAds);

        // The in-game screen.
        var gameUI = Child(canvas, "MainGameUI");
        var ui = Child(canvas, "UIManager").AddComponent<UIManager>();
        Set(ui, "canvas", canvas.GetComponent<Canvas>());
        ui.starPool = Pool(gameUI, "StarPool", ReleaseEffectPrefab, 40);
        ui.scoreUpEffectPool = Pool(gameUI, "ScoreUpPool", () => { var g = new GameObject("ScoreUp"); g.AddComponent<Text>(); return g; }, 40);
        // There are five damage texts, each with a position tween and an alpha tween; the Text
        // component is what goes into the array.
        Set(ui, "targetUFOHpDamages", Enumerable.Range(0, 5).Select(i =>
        {
            var t = Child(gameUI, "UFOHpDamage" + i);
            t.AddComponent<TweenPosition>();
            t.AddComponent<TweenAlpha>();
            return t.AddComponent<Text>();
        }).ToArray());

        // The menu with the stage list.
        var menuUI = Child(canvas, "MainMenuUI");
        var menu = Child(canvas, "MenuManager").AddComponent<MenuManager>();
        Set(menu, "canvasScaler", scaler);
        Set(menu, "objCanvas", canvas);
        Set(menu, "objMainGameUI", gameUI);
        Set(menu, "objMainMenuUI", menuUI);
        Set(menu, "eventSystem", events);
        var list = Child(menuUI, "StageList");
        list.GetComponent<RectTransform>().sizeDelta = new Vector2(720f, 1280f);
        Set(menu, "scrollRect", list.AddComponent<StageScroll>());
        // StageSlots holds 4+8+8+7+11+11+1 = 50 entries, and entry i becomes slot index i. For
        // example, index 4 is stage 2 step 1, placed at y = 400.
        menu.slotStage = StageSlots.Select((s, i) => Slot(list, s.stage, s.step, i)).ToArray();
        // The special stages use stage 98, steps 1 to 4, with indices 0 to 3. They therefore sit
        // at the same y (0 to 300) as the first four normal slots.
        Set(menu, "slotSpecialStage", Enumerable.Range(1, 4).Select(step => Slot(list, 98, step, step - 1)).ToArray());
        Set(menu, "objRankGameFrame", Named(menuUI, "RankGameFrame", "Button_Start", "Button_Share", "Button_Rank", "Button_Achievement", "Button_More", "Text_RankMode", "Button_Tip"));
        // Named has just created RankGameFrame, so the lookup by name finds it.
        Obj("RankGameFrame").AddComponent<Image>();
        Obj("RankGameFrame").AddComponent<Button>();
        // One rank mode button for each special stage; the fifth mode (Over) has no game and stays hidden.
        Set(menu, "objRankGameButtons", Enumerable.Range(0, 5).Select(i => Child(menuUI, "RankGameButton" + i, i < 4)).ToArray());
        // There are seven daily reward days, and each mark, alpha tween and scale tween sits on
        // its own child.
        Set(menu, "objGetDailyRewardMarks", Enumerable.Range(0, 7).Select(i => Child(menuUI, "DailyRewardMark" + i)).ToArray());
        Set(menu, "tweenAlphaGetDailyRewards", Enumerable.Range(0, 7).Select(i => Child(menuUI, "DailyRewardAlpha" + i).AddComponent<TweenAlpha>()).ToArray());
        Set(menu, "tweenScaleGetDailyRewards", Enumerable.Range(0, 7).Select(i => Child(menuUI, "DailyRewardScale" + i).AddComponent<TweenScale>()).ToArray());
        // Vietnamese is 14, so there are 15 check marks; the alias Eng adds none.
        Set(menu, "imageLangCheckMarks", Images(menuUI, "LangCheckMark", (int)DataMaster.LanguageType.Vietnamese + 1));
        // The stage info popup: a goal slot for each of the five colours, and one more for "clear all".
        Set(menu, "transSlotGoalStars", Enumerable.Range(0, 6).Select(i => (RectTransform)Child(menuUI, "SlotGoalStars" + i).transform).ToArray());
        // MenuObjects needs menu and menuUI, and it looks up OptionPopup and PlayerInfo, so it
        // must come after both exist.
        MenuObjects(menuUI, menu);

        // The board: inactive until a stage starts.
        var mainGame = new GameObject("MainGame");
        Set(menu, "objMainGame", mainGame);
        var game = mainGame.AddComponent<GameMaster>();
        var objects = Child(mainGame, "Objects");
        Set(game, "objectsParent", objects);
        // The balls' pool sits under Objects, which the GameMaster holds as objectsParent.
        Set(game, "ballPool", Pool(objects, "BallPool", BallPrefab, 60));
        // The spark and coin-spark pools share one prefab and differ only in size (40 and 20).
        Set(game, "sparkPool", Pool(mainGame, "SparkPool", SparkPrefab, 40));
        Set(game, "sparkCoinPool", Pool(mainGame, "SparkCoinPool", SparkPrefab, 20));
        Set(game, "bombSPool", Pool(mainGame, "BombSPool", () => Effect("BombS"), 5));
        Set(game, "bombMPool", Pool(mainGame, "BombMPool", () => Effect("BombM"), 5));
        Set(game, "bombLPool", Pool(mainGame, "BombLPool", () => Effect("BombL"), 5));
        Set(game, "rockHitEffectPool", Pool(mainGame, "RockHitPool", () => { var g = new GameObject("RockHit"); g.AddComponent<Animator>(); return g; }, 10));
        // The blast areas of the three bomb sizes.
        Set(game, "bombSAreaPrefab", BombArea(mainGame, "BombSArea", 1.3f));
        Set(game, "bombMAreaPrefab", BombArea(mainGame, "BombMArea", 1.8f));
        Set(game, "bombLAreaPrefab", BombArea(mainGame, "BombLArea", 2.4f));
        Set(game, "objWall", Engine.BuildAsset(() => new GameObject("Wall")));
        Set(game, "objFlower", Engine.BuildAsset(() => new GameObject("Flower")));
        // GameObjects looks up ResourceManager by name, which was made near the start of this
        // method.
        GameObjects(mainGame, game, gameUI, ui);
        // ServiceObjects needs ChargePopup and IAPButton_RemoveAds, both made under PlayerInfo
        // above.
        ServiceObjects(player, menu);

        // Code that asks for "Prefabs/Ball" gets the same build as the ball pool.
        Engine.RegisterPrefab("Prefabs/Ball", BallPrefab);
    }

    static SlotStage Slot(GameObject list, int stage, int step, int index)
    {
        // The name follows Slot_stage_step, so the special stage 98 step 2 is "Slot_98_2".
        var slot = Child(list, string.Format("Slot_{0}_{1}", stage, step)).AddComponent<SlotStage>();
        Set(slot, "stageNum", stage);
        Set(slot, "stepNum", step);
        Set(slot, "slotIndex", index);
        // The slots are stacked 100 units apart by index.
        slot.transform.localPosition = new Vector3(0f, 100f * index, 0f);
        return slot;
    }

    /// <summary>A ball: its own collider on layer 8 (neighbour searches), the touch collider on a child on layer 10.</summary>
    static GameObject BallPrefab()
    {
        // Layer 8 is mask 256, the mask that Bomb.InitBomb and the floor's drop count test
        // against.
        var go = new GameObject("Ball") { layer = 8 };
        var ball = go.AddComponent<Ball>();
        var col = go.AddComponent<CircleCollider2D>();
        col.radius = 0.4f;
        Set(ball, "col", col);
        Set(ball, "rigid", go.AddComponent<Rigidbody2D>());
        var check = Child(go, "CheckCol");
        check.layer = 10;
        var checkCol = check.AddComponent<CircleCollider2D>();
        // The touch collider at 0.45 is a little larger than the body collider at 0.4.
        checkCol.radius = 0.45f;
        Set(ball, "checkCol", checkCol);
        return go;
    }

    /// <summary>
    /// Each star in UIManager's starPool is one of these, with a position tween, a scale tween and
    /// a ball image.
    /// </summary>
    static GameObject ReleaseEffectPrefab()
    {
        var go = new GameObject("ReleaseEffect");
        var effect = go.AddComponent<ReleaseEffect>();
        Set(effect, "tweenPos", go.AddComponent<TweenPosition>());
        Set(effect, "tweenScale", go.AddComponent<TweenScale>());
        Set(effect, "imageBall", go.AddComponent<Image>());
        return go;
    }

    static GameObject SparkPrefab()
    {
        var go = new GameObject("Spark");
        // BallDestroyEffect.StartDestroyEffect swaps the sprite of this renderer for the colour's
        // release sprite.
        Set(go.AddComponent<BallDestroyEffect>(), "spriteEffect", go.AddComponent<SpriteRenderer>());
        return go;
    }

    /// <summary>
    /// This is the prefab for the three bomb blast pools: an object with only an Animation.
    /// </summary>
    static GameObject Effect(string name)
    {
        var go = new GameObject(name);
        go.AddComponent<Animation>();
        return go;
    }

    static GameObject BombArea(GameObject parent, string name, float radius)
    {
        var go = Child(parent, name);
        var area = go.AddComponent<CircleCollider2D>();
        area.radius = radius;
        // As a trigger, the circle does not push the balls it covers. Bomb.InitBomb reads its
        // radius for the overlap search.
        area.isTrigger = true;
        Set(go.AddComponent<Bomb>(), "areaCollider", area);
        return go;
    }

    /// <summary>A pool of copies of a prefab, made when the pool starts.</summary>
    static GameObjectPool Pool(GameObject parent, string name, System.Func<GameObject> prefab, int count)
    {
        var pool = Child(parent, name).AddComponent<GameObjectPool>();
        Set(pool, "obj", Engine.BuildAsset(prefab));
        // The count is cast to short because FieldInfo.SetValue does not convert a boxed int to a
        // short field and would throw.
        Set(pool, "count", (short)count);
        return pool;
    }

    /// <summary>An object with the named children that the code finds by name.</summary>
    static GameObject Named(GameObject parent, string name, params string[] children)
    {
        // The children are empty objects that exist only so that code can find them by name.
        var go = Child(parent, name);
        foreach (string child in children) Child(go, child);
        return go;
    }

    static Image[] Images(GameObject parent, string name, int count)
    {
        // Names run from name0 to name(count-1); a count of 0 gives an empty array.
        return Enumerable.Range(0, count).Select(i => Child(parent, name + i).AddComponent<Image>()).ToArray();
    }

    static Text[] Texts(GameObject parent, string name, int count)
    {
        return Enumerable.Range(0, count).Select(i => Child(parent, name + i).AddComponent<Text>()).ToArray();
    }

    static Sprite[] Sprites(string name, int count)
    {
        // These sprites carry only a name, such as clearTypeTurn0, and no texture.
        return Enumerable.Range(0, count).Select(i => new Sprite { name = name + i }).ToArray();
    }

    /// <summary>
    /// This lookup goes by name, so it finds only objects made earlier in the scene.
    /// </summary>
    static GameObject Obj(string name) { return Engine.Find(name); }
}
