/*
 * Builds a playable scene in code. It creates GameObjects, usually under one Canvas, adds their
 * components, fills their non-public serialized fields by name through EngineHost.SetField, and
 * wires button and toggle listeners. Program looks a builder up in All by name and calls it
 * between EngineHost.NewScene and EngineHost.Play. Inside Game, the order of steps matters.
 * Objects are made active, their fields and listeners are set, the letter prefabs are
 * instantiated, and only then are the panels that start hidden switched off. Animator.AddEvent
 * attaches a timed callback, with an optional trigger name, that sends a message or toggles an
 * object.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Facebook.Unity.Example;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// Builds each scene as its scene file would: the objects that the scripts' fields point at, in the
/// shape that the scripts walk, their serialized fields set and their buttons wired as in the
/// inspector. Call one on a new scene, then EngineHost.Play().
/// </summary>
public static class Scenes
{
    /// <summary>
    /// The keys are the values accepted as the program's first argument. When the name is unknown,
    /// Program prints these keys.
    /// </summary>
    public static readonly Dictionary<string, Action> All = new Dictionary<string, Action>
    {
        { "game", Game }, { "prototype", Prototype }, { "letters", Letters }, { "ads-test", AdsTest }, { "facebook-menus", FacebookMenus }
    };

    public static void Game()
    {
        // The managers sit at the root, outside the Canvas, so hiding panels later never
        // deactivates them.
        Make("MainScript", null, typeof(MainScript));
        Make("GameAnalyticsManager", null, typeof(GameAnalyticsManager));
        // Set takes alternating field names and values. Here it fills the share caption,
        // description, link and image link.
        Set(Make("FacebookManager", null, typeof(FacebookManager)).GetComponent<FacebookManager>(), "shareCaption", "Guess the dish",
            "shareDescription", "Four ingredients, one dish.", "shareLink", "https://example.com/recipe-game", "shareImageLink", "https://example.com/recipe-game.png");
        Set(Make("UnityAdsManager", null, typeof(UnityAdsManager)).GetComponent<UnityAdsManager>(), "gameId", "1234567", "testMode", true);
        Make("TimeGetScript", null, typeof(TimeGetScript));
        // The AudioSource shares an object with SFXManager, and MenuScript later receives that
        // AudioSource as its SFXSource.
        SFXManager sfx = Make("SFXManager", null, typeof(AudioSource), typeof(SFXManager)).GetComponent<SFXManager>();
        // Each clip is a one-sample, one-channel, 44100 Hz clip. Only the name tells the four
        // apart.
        Set(sfx, "buttonSFX", Clip("Button"), "sparkleSFX", Clip("Sparkle"), "powerRemoveSFX", Clip("PowerRemove"), "powerAddSFX", Clip("PowerAdd"));
        AudioSource bgmSource = Make("BGM Source", null, typeof(AudioSource)).GetComponent<AudioSource>();

        // The cast works because Make gives every object a RectTransform.
        Transform canvas = Make("Canvas", null).transform;
        ((RectTransform)canvas).sizeDelta = new Vector2(Screen.width, Screen.height);
        Set(Make("ScreenshotScript", null, typeof(ScreenshotScript)).GetComponent<ScreenshotScript>(), "screen", canvas);
        Animator cameraAnimator = Make("Main Camera", null, typeof(Animator)).GetComponent<Animator>();
        GameObject environment = Make("Environment", null, typeof(Animator));
        GameObject lid = Make("Lid", environment.transform, typeof(Animator));
        GameObject confetti = Make("Confetti", null, typeof(Renderer), typeof(SetSortingLayer));
        Set(confetti.GetComponent<SetSortingLayer>(), "sortingLayerName", "Foreground", "sortingOrder", 5);
        // Index 0 is "blank" and indices 1 to 26 are A to Z, so letter n of the alphabet sits at
        // index n. For example, 'C' is at index 3. InGameScript gets this array as letterImage.
        Sprite[] letters = new[] { "blank" }.Concat(Enumerable.Range(0, 26).Select(i => ((char)('A' + i)).ToString())).Select(Blank).ToArray();

        // Children are created in this order under the Canvas. That order is their sibling order,
        // which is also the order in which Commands.All walks them and Commands.Show prints them.
        GameObject transitionPanel = Make("Transition", canvas, typeof(Animator), typeof(Transition));
        Transition transition = transitionPanel.GetComponent<Transition>();
        GameObject opening = Make("Opening", canvas, typeof(Opening));
        GameObject loading = Make("Loading", opening.transform);
        GameObject menu = Make("Menu", canvas, typeof(MenuScript));
        GameObject logo = Make("Logo", canvas, typeof(Animator), typeof(GameLogoTweenController));
        GameObject gameLogo = Make("GameLogo", logo.transform, typeof(Animator));
        GameObject inGame = Make("InGame", canvas, typeof(Animator), typeof(InGameScript));
        GameObject stageClear = Make("StageClear", canvas, typeof(StageClearScript));
        GameObject complete = Make("GameComplete", canvas, typeof(GameCompleteScript));
        GameObject cookbook = Make("CookbookPanel", canvas);
        GameObject credits = Make("CreditsPanel", canvas);
        GameObject spin = Make("SpinPanel", canvas);
        // labels is filled in the card loop, one per card.
        GameObject[] labels = new GameObject[4];

        Set(opening.GetComponent<Opening>(), "transitionPanel", transitionPanel);
        Button(opening.transform, "Start", opening.GetComponent<Opening>().ToTransitionMenu);

        MenuScript menuScript = menu.GetComponent<MenuScript>();
        // The menu buttons share one parent that carries an Animator. MenuScript receives it as
        // menuButtonsAnimator.
        GameObject menuButtons = Make("MenuButtons", menu.transform, typeof(Animator));
        Button(menuButtons.transform, "Play", menuScript.ToTransitionInGame);
        Button(menuButtons.transform, "Leaderboard", menuScript.LeaderboardOnClick);
        Button(menuButtons.transform, "Cookbook", menuScript.CookbookOnClick);
        GameObject creditsButton = Button(menuButtons.transform, "Credits", menuScript.CreditsOnClick);
        GameObject spinButton = Button(menuButtons.transform, "Spin", menuScript.SpinOnClick);
        foreach (GameObject panelButton in new[] { creditsButton, spinButton })
        {
            // The inspector's second listener shows the transition panel, whose state was just set.
            panelButton.GetComponent<Button>().onClick.AddListener(() => transitionPanel.SetActive(true));
        }
        Button(menuButtons.transform, "Reset", menuScript.ResetSaveFile);
        // The timer label starts empty and sits under the Spin button, next to SpinNotif.
        Text timer = Text(Make("TimerHolder", spinButton.transform).transform, "Timer", string.Empty);
        Toggle bgm = Make("BGM", menu.transform, typeof(Toggle)).GetComponent<Toggle>();
        Toggle sfxSwitch = Make("SFX", menu.transform, typeof(Toggle)).GetComponent<Toggle>();
        // The toggle's new value is dropped. Each change only calls the MenuScript method, with no
        // argument.
        bgm.onValueChanged.AddListener(on => menuScript.SwitchBGM());
        sfxSwitch.onValueChanged.AddListener(on => menuScript.SwitchSFX());
        // Each name has to match a field of MenuScript exactly, including case, because SetField
        // looks the field up by that string.
        Set(menuScript, "transitionPanel", transitionPanel, "cookbookPanel", cookbook, "creditsPanel", credits, "spinPanel", spin,
            "spinNotif", Make("SpinNotif", spinButton.transform), "BGMSource", bgmSource, "SFXSource", sfx.GetComponent<AudioSource>(),
            "BGMSwitch", bgm, "SFXSwitch", sfxSwitch, "gameLogoTweenController", logo.GetComponent<GameLogoTweenController>(),
            "menuButtonsAnimator", menuButtons.GetComponent<Animator>(), "transition", transition, "timer", timer);
        Set(logo.GetComponent<GameLogoTweenController>(), "animatedLogo", gameLogo.GetComponent<Animator>(), "transition", transition);

        InGameScript inGameScript = inGame.GetComponent<InGameScript>();
        // The one Coins text is shared by InGameScript and both power scripts.
        Text coins = Text(inGame.transform, "Coins", string.Empty);
        GameObject cards = Make("Ingredients", inGame.transform, typeof(IngredientHolderScript));
        GameObject[] card = new GameObject[4];
        Text[] names = new Text[4];
        for (int i = 0; i < 4; i++)
        {
            // Each card carries its image, animator, script and button. Its Label child holds the
            // Name text.
            card[i] = Make("Ingredient " + (i + 1), cards.transform, typeof(Image), typeof(Animator), typeof(ControllerIngrScript), typeof(Button));
            labels[i] = Make("Label " + (i + 1), card[i].transform);
            names[i] = Text(labels[i].transform, "Name " + (i + 1), string.Empty);
            // ControllerIngrScript's name field gets the Label object, not the Text under it.
            Set(card[i].GetComponent<ControllerIngrScript>(), "name", labels[i]);
            card[i].GetComponent<Button>().onClick.AddListener(card[i].GetComponent<ControllerIngrScript>().OnClick);
        }
        // iHolder receives the four cards in order, Ingredient 1 to Ingredient 4.
        Set(cards.GetComponent<IngredientHolderScript>(), "iHolder", card);
        GameObject rows = Make("Rows", inGame.transform, typeof(VerticalLayoutGroup));
        GameObject row1 = Make("MRow (1)", rows.transform, typeof(HorizontalLayoutGroup));
        GameObject row2 = Make("MRow (2)", rows.transform, typeof(HorizontalLayoutGroup));
        ((RectTransform)row1.transform).sizeDelta = ((RectTransform)row2.transform).sizeDelta = new Vector2(650, 50);
        ((RectTransform)Make("BankLettersHolder", inGame.transform).transform).sizeDelta = new Vector2(800, 200);
        // These three pop-ups start hidden. The times are how long after showing their clip calls
        // Disable.
        GameObject minusCoins = Disabling("MinusCoins", inGame.transform, typeof(MinusCoinsScript), 0.5f);
        GameObject notEnough = Disabling("NotEnough", inGame.transform, typeof(PopUpScript), 1f);
        GameObject noneToDo = Disabling("NoneToDo", inGame.transform, typeof(PopUpScript), 1f);
        // Bank Puff is switched on again at once, so unlike the other three it starts shown. It is
        // still hidden at first, because InGame itself is switched off at the end of Game.
        Disabling("Bank Puff", inGame.transform, typeof(BankPuffScript), 0.5f).SetActive(true);
        // The click listener is added after Button returns, because the power script exists only
        // once Button has created the object with that component.
        GameObject hint = Button(inGame.transform, "Hint", null, typeof(Animator), typeof(PowerAddScript));
        GameObject remove = Button(inGame.transform, "Remove", null, typeof(Animator), typeof(PowerRemoveScript));
        hint.GetComponent<Button>().onClick.AddListener(hint.GetComponent<PowerAddScript>().AddMysteryLetters);
        remove.GetComponent<Button>().onClick.AddListener(remove.GetComponent<PowerRemoveScript>().RemoveBankLetters);
        // Each power gets a hidden child named after its object, HintCast or RemoveCast. Both get
        // the same coin text, MinusCoins, NotEnough and NoneToDo.
        foreach (MonoBehaviour power in new MonoBehaviour[] { hint.GetComponent<PowerAddScript>(), remove.GetComponent<PowerRemoveScript>() })
        {
            GameObject cast = Make(power.name + "Cast", power.transform);
            cast.SetActive(false);
            Set(power, "coinHolder", coins, "minusCoin", minusCoins, "cast", cast, "notEnough", notEnough, "noneToDo", noneToDo);
        }
        GameObject mysteryBlock = Make("MysteryBlock", inGame.transform);
        mysteryBlock.SetActive(false);
        Button(inGame.transform, "Back", inGameScript.ToTransitionMenu);
        Button(inGame.transform, "Free Coins", inGameScript.OnClickRewardedAd);
        Button(inGame.transform, "Share", inGameScript.FBShareButton);
        // ingredientPictures are the cards' Image components, in card order, so they line up with
        // names.
        Set(inGameScript, "transitionPanel", transitionPanel, "stageClearPanel", stageClear, "mRow1", row1, "mRow2", row2,
            "powerRemove", remove, "powerAdd", hint, "mysteryBlock", mysteryBlock, "coinHolder", coins,
            "levelHolder", Text(inGame.transform, "Level", string.Empty), "letterImage", letters,
            "ingredientPictures", card.Select(c => c.GetComponent<Image>()).ToArray(), "ingredientNames", names, "sfxManager", sfx);
        // The callback runs 0.5 s into the clip started by the "Clear" trigger. SendMessage
        // reaches ToStageClear on any component of InGame.
        inGame.GetComponent<Animator>().AddEvent("Clear", 0.5f, () => inGame.SendMessage("ToStageClear"));

        StageClearScript stageClearScript = stageClear.GetComponent<StageClearScript>();
        GameObject starBurst = Make("StarBurst", stageClear.transform);
        starBurst.SetActive(false);
        Button(stageClear.transform, "Next", stageClearScript.LevelUp);
        // StageClearScript gets this button's transform as cookbookButton.
        GameObject stageCookbook = Button(stageClear.transform, "Cookbook", stageClearScript.CookbookOnClick);
        GameObject share = Button(stageClear.transform, "Share", null, typeof(FBShareButton));
        // This uses the same pattern as Hint: the listener is added once the FBShareButton
        // component exists.
        share.GetComponent<Button>().onClick.AddListener(share.GetComponent<FBShareButton>().ShareButtonOnClick);
        Set(stageClearScript, "transitionPanel", transitionPanel, "starBurst", starBurst, "cookbookPanel", cookbook,
            "cookbookButton", stageCookbook.transform, "cuisineImage", Make("Dish", stageClear.transform, typeof(Image)).GetComponent<Image>(),
            "cuisineName", Text(stageClear.transform, "DishName", string.Empty), "coinsAdded", Text(stageClear.transform, "CoinsAdded", string.Empty), "sfxManager", sfx);

        GameCompleteScript completeScript = complete.GetComponent<GameCompleteScript>();
        // backToMain gets the Button component of the new button, and that button's click returns
        // to the menu.
        Set(completeScript, "transitionPanel", transitionPanel, "_logo", Make("CompleteLogo", complete.transform, typeof(Animator)).GetComponent<Animator>(),
            "backToMain", Button(complete.transform, "Back To Menu", completeScript.ToTransitionMenu).GetComponent<Button>());

        Button(cookbook.transform, "Cookbook Close", () => cookbook.SetActive(false));
        // Credits and Spin go back through the transition panel with a state, not by hiding
        // themselves.
        Button(credits.transform, "Credits Back", () => Change(transitionPanel, Transition.ChangeOverTo.CreditsToMenu));
        Button(spin.transform, "Spin Back", () => Change(transitionPanel, Transition.ChangeOverTo.SpinToMenu));
        Make("Pointer", spin.transform, typeof(PointerScript), typeof(Collider2D));
        GameObject wheel = Make("Wheel", spin.transform);
        // The wheel has four prize children, each with a Collider2D and named by its amount.
        foreach (string prize in new[] { "10", "20", "50", "100" })
        {
            Make(prize, wheel.transform, typeof(Collider2D));
        }

        GameObject leaderboard = Make("LeaderboardManager", null, typeof(LeaderboardManager));
        GameObject holder = Make("LeaderboardPanel", canvas);
        GameObject content = Make("Content", holder.transform);
        // One Score Entry with Name, Score and Picture children is built under Content and set as
        // scoreEntry.
        GameObject entry = Make("Score Entry", content.transform);
        Text(entry.transform, "Name", string.Empty);
        Text(entry.transform, "Score", string.Empty);
        Make("Picture", entry.transform, typeof(Image));
        Button(holder.transform, "Leaderboard Close", leaderboard.GetComponent<LeaderboardManager>().Hide);
        Set(leaderboard.GetComponent<LeaderboardManager>(), "holder", holder, "scoreContent", content, "scoreEntry", entry);

        // Field names are matched as spelled, environementAnimator included. ingredientNames here
        // gets the GameObjects of the card name texts, not the Text components.
        Set(transition, "openingPanel", opening, "menuPanel", menu, "inGamePanel", inGame, "stageClearPanel", stageClear,
            "completeStagePanel", complete, "spinPanel", spin, "creditsPanel", credits, "logo", logo,
            "shelf", Make("Shelf", environment.transform), "stove", Make("Stove", environment.transform), "particleConfetti", confetti,
            "ingredientNames", names.Select(n => n.gameObject).ToArray(), "cameraAnimator", cameraAnimator, "environementAnimator", environment.GetComponent<Animator>(),
            "lidAnimator", lid.GetComponent<Animator>(), "gameLogo", gameLogo, "lidParticleLeft", Make("LidParticleLeft", lid.transform, typeof(ParticleSystem)),
            "lidParticleRight", Make("LidParticleRight", lid.transform, typeof(ParticleSystem)), "loadingGameobject", loading);
        // The transition clip swaps the panels, later plays its way out, then hides the panel,
        // after Transition's coroutines (at most 1.5 s) have run.
        Animator transitionClip = transitionPanel.GetComponent<Animator>();
        // The swap comes 0.3 s into the clip. DisableTransition follows at 1.85 s, which is 1.55 s
        // after the swap and so past the 1.5 s allowed for the coroutines.
        transitionClip.AddEvent(null, 0.3f, () => transitionPanel.SendMessage("TransitionTo"));
        transitionClip.AddEvent(null, 1.85f, () => transitionPanel.SendMessage("DisableTransition"));
        // Hiding the panel waits until 0.05 s after TransitionTrigger is set.
        transitionClip.AddEvent("TransitionTrigger", 0.05f, () => transitionPanel.SetActive(false));

        // The letters are built by MagicScript's own editor methods from the two prefabs.
        GameObject prefabs = Make("Prefabs", null);
        // The bank letter prefab is 80 × 80. Its Image serves as textImage, and its Button calls
        // BankLetterScript.OnClick.
        GameObject bankLetter = Make("Bank Letter", prefabs.transform, typeof(Image), typeof(Button), typeof(Animator), typeof(BankLetterScript), typeof(Anchorer));
        ((RectTransform)bankLetter.transform).sizeDelta = new Vector2(80, 80);
        Set(bankLetter.GetComponent<BankLetterScript>(), "textImage", bankLetter.GetComponent<Image>());
        bankLetter.GetComponent<Button>().onClick.AddListener(bankLetter.GetComponent<BankLetterScript>().OnClick);
        GameObject mysteryLetter = Make("Mystery Letter", prefabs.transform);
        // For the mystery letter, the script, button and image sit on a child named "Button", not
        // on the prefab root.
        GameObject box = Make("Button", mysteryLetter.transform, typeof(Button), typeof(MysteryLetterScript), typeof(Animator), typeof(Image));
        Set(box.GetComponent<MysteryLetterScript>(), "textImage", box.GetComponent<Image>());
        box.GetComponent<Button>().onClick.AddListener(box.GetComponent<MysteryLetterScript>().OnClick);
        MagicScript magic = Make("MagicScript", null, typeof(MagicScript)).GetComponent<MagicScript>();
        Set(magic, "inGamePanel", inGame, "bankLetterPrefab", bankLetter, "mysteryLetterPrefab", mysteryLetter);
        // Both instantiate calls run after Set, so inGamePanel and the two prefab fields are
        // already filled when they start.
        magic.InstantiateBankLetters();
        magic.InstantiateMysteryLetters();

        // This runs last, after all wiring and instantiation. Prefabs stays inactive as well. Of
        // the Canvas panels, only Opening is still shown when Play starts.
        foreach (GameObject hidden in new[] { prefabs, menu, logo, inGame, stageClear, complete, cookbook, credits, spin, holder, transitionPanel, confetti })
        {
            hidden.SetActive(false);
        }
    }

    public static void Prototype()
    {
        GameObject main = Make("Main", null, typeof(AudioSource), typeof(TheLists), typeof(Main));
        Main script = main.GetComponent<Main>();
        TheLists lists = main.GetComponent<TheLists>();
        // Both lists start with a "blank" sprite, so letter n of the alphabet is at index n.
        lists.bankLetters = new[] { "blank" }.Concat(Enumerable.Range(0, 26).Select(i => "Bank " + (char)('A' + i))).Select(Blank).ToList();
        lists.mysteryLetters = new[] { "blank" }.Concat(Enumerable.Range(0, 26).Select(i => "Box " + (char)('A' + i))).Select(Blank).ToList();
        lists.ingredient = IngredientList.Instance.ingredientList;
        // Food takes a recipe id and its ingredients. The number of ingredients varies, and
        // SHISH-KEBAB has five.
        lists.food = new List<Recipe>
        {
            Food("PIZZA", "dough", "tomato", "cheese", "basil"),
            Food("SHISH-KEBAB", "lamb", "onion", "pepper", "skewer", "tomato"),
            Food("PANCAKE", "flour", "egg", "milk", "butter")
        };
        // sfx is set through Set. The public fields below are assigned directly.
        Set(script, "sfx", Clip("Pop"));
        Transform canvas = Make("Canvas", null).transform;
        GameObject inGame = Make("InGame", canvas);
        script.inGamePanel = inGame;
        script.levelHolder = Text(inGame.transform, "Level", string.Empty).gameObject;
        script.lifeBars = Enumerable.Range(1, 3).Select(i => Make("Life " + i, inGame.transform)).ToArray();
        script.imageIngr = Enumerable.Range(1, 4).Select(i => Make("Ingredient " + i, inGame.transform, typeof(Image))).ToArray();
        // Twelve boxes and twelve bank tiles are built. Each is a button with a Letter component.
        script.mysteryLetters = Enumerable.Range(1, 12).Select(i => Button(inGame.transform, "Box " + i, null, typeof(Letter))).ToArray();
        script.bankLetters = Enumerable.Range(1, 12).Select(i => Button(inGame.transform, "Bank " + i, null, typeof(Letter))).ToArray();
        foreach (GameObject box in script.mysteryLetters)
        {
            // A C# foreach variable is new on each pass, so each listener captures its own box.
            // The same holds for tile below.
            box.GetComponent<Button>().onClick.AddListener(() => script.RemoveLetter(box));
        }
        foreach (GameObject tile in script.bankLetters)
        {
            tile.GetComponent<Button>().onClick.AddListener(() => script.AddLetter(tile));
            // A bank tile click runs AddLetter first and PlaySFX second.
            tile.GetComponent<Button>().onClick.AddListener(script.PlaySFX);
        }
        Button(canvas, "Start", script.StartGame);
        script.skipButton = Button(inGame.transform, "Skip", script.Skip);
        script.addButton = Button(inGame.transform, "Add", script.Add);
        script.deleteButton = Button(inGame.transform, "Delete", script.Delete);
        Button(canvas, "Music", script.OpenMusic);
        script.BGMSwtch = Make("BGM", canvas, typeof(Toggle));
        script.SFXSwtch = Make("SFX", canvas, typeof(Toggle));
        foreach (GameObject toggle in new[] { script.BGMSwtch, script.SFXSwtch })
        {
            // isOn is set before the listener is added, so this first value does not call
            // MusicSwitch.
            toggle.GetComponent<Toggle>().isOn = true;
            toggle.GetComponent<Toggle>().onValueChanged.AddListener(on => script.MusicSwitch());
            toggle.SetActive(false);
        }
        script.SFXSource = Make("SFX Source", null, typeof(AudioSource));
        script.stageClearPanel = Make("StageClear", canvas);
        script.cuisineImage = Make("Cuisine", script.stageClearPanel.transform, typeof(Image));
        script.stageFailPanel = Make("StageFail", canvas);
        // Both result panels start hidden. The Cuisine image lives under StageClear.
        script.stageClearPanel.SetActive(false);
        script.stageFailPanel.SetActive(false);
    }

    public static void Letters()
    {
        Make("MainExample", null, typeof(MainExample));
        LetterExample letter = Button(null, "Letter A", null, typeof(LetterExample)).GetComponent<LetterExample>();
        letter.letter = "A";
        letter.GetComponent<Button>().onClick.AddListener(letter.OnLetterClick);
    }

    public static void AdsTest()
    {
        Set(Make("UnityAdsManager", null, typeof(UnityAdsManager)).GetComponent<UnityAdsManager>(), "gameId", "1234567", "testMode", true);
        UnityAdsTest test = Make("UnityAdsTest", null, typeof(UnityAdsTest)).GetComponent<UnityAdsTest>();
        // GUIButtons is a non-public nested type, so its list is built by reflection as a List of
        // that type.
        Type buttonType = typeof(UnityAdsTest).GetNestedType("GUIButtons", System.Reflection.BindingFlags.NonPublic);
        IList buttons = (IList)Activator.CreateInstance(typeof(List<>).MakeGenericType(buttonType));
        foreach (UnityAction call in new UnityAction[] { test.ShowAd, test.ShowRewardedAd })
        {
            object button = Activator.CreateInstance(buttonType);
            UnityEvent buttonEvent = new UnityEvent();
            buttonEvent.AddListener(call);
            // The rectangles stack 60 px apart, using the count before each Add: y is 10 for
            // ShowAd and 70 for ShowRewardedAd. Each label is the method's name.
            Set(button, "buttonLabel", call.Method.Name, "buttonRect", new Rect(10, 10 + 60 * buttons.Count, 200, 50), "buttonEvent", buttonEvent);
            buttons.Add(button);
        }
        Set(test, "showAdKeyCode", KeyCode.I, "showRewardedAdKeyCode", KeyCode.R, "guiColor", new Color(1, 1, 1, 1), "testMode", true, "guiButtons", buttons);
    }

    public static void FacebookMenus()
    {
        Make("FacebookManager", null, typeof(FacebookManager));
        Make("AccessTokenMenu", null, typeof(AccessTokenMenu));
        Make("AppLinks", null, typeof(AppLinks));
    }

    private static GameObject Make(string name, Transform parent, params Type[] components)
    {
        // RectTransform always comes first, which is why any of these transforms can be cast to
        // RectTransform. A null parent leaves the object at the root.
        GameObject g = new GameObject(name, new[] { typeof(RectTransform) }.Concat(components).ToArray());
        g.transform.SetParent(parent);
        return g;
    }

    private static GameObject Button(Transform parent, string name, UnityAction onClick, params Type[] components)
    {
        // Image and Button are added before any extra components. A null onClick lets the caller
        // wire the click once those components exist.
        GameObject g = Make(name, parent, new[] { typeof(Image), typeof(Button) }.Concat(components).ToArray());
        if (onClick != null)
        {
            g.GetComponent<Button>().onClick.AddListener(onClick);
        }
        return g;
    }

    private static Text Text(Transform parent, string name, string text)
    {
        Text label = Make(name, parent, typeof(Text)).GetComponent<Text>();
        label.text = text;
        return label;
    }

    /// <summary>An inactive object whose clip, when it is shown, calls its script's Disable.</summary>
    private static GameObject Disabling(string name, Transform parent, Type script, float time)
    {
        GameObject g = Make(name, parent, typeof(Animator), script);
        // The event is added before SetActive(false), so the object starts hidden with its clip
        // already able to call Disable.
        g.GetComponent<Animator>().AddEvent(null, time, () => g.SendMessage("Disable"));
        g.SetActive(false);
        return g;
    }

    private static void Change(GameObject transitionPanel, Transition.ChangeOverTo state)
    {
        // The panel is shown before its state is written, the same order the menu's Credits and
        // Spin buttons use.
        transitionPanel.SetActive(true);
        transitionPanel.GetComponent<Transition>().state = state;
    }

    private static void Set(object target, params object[] fields)
    {
        // fields alternates a name and a value. Each pair goes to EngineHost.SetField, so each
        // name has to match a field of target's type.
        for (int i = 0; i < fields.Length; i += 2)
        {
            EngineHost.SetField(target, (string)fields[i], fields[i + 1]);
        }
    }

    private static AudioClip Clip(string name) { return AudioClip.Create(name, 1, 1, 44100, false); }

    private static Sprite Blank(string name)
    {
        // The sprite is a 1 × 1 texture with its pivot at zero. Its name is the only thing that
        // identifies it, and Commands.Show prints that name.
        Sprite sprite = Sprite.Create(new Texture2D(1, 1), new Rect(0, 0, 1, 1), Vector2.zero);
        sprite.name = name;
        return sprite;
    }

    private static Recipe Food(string id, params string[] ingredients)
    {
        // The sprite path is the id in lower case with '-' replaced by '_'. For example,
        // "SHISH-KEBAB" loads "Sprites/Recipes/shish_kebab".
        Recipe food = new Recipe(id, Resources.Load<Sprite>("Sprites/Recipes/" + id.ToLower().Replace('-', '_')));
        food.ingredients.AddRange(ingredients);
        return food;
    }
}
