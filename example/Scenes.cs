/*
 * Builds the Boot and Game scenes in code: Register gives SceneManager a builder for each name,
 * and BuildGame creates the camera with GameController and lets Fill create, recursing through
 * Make and Add, an object or blank asset for each null public UnityEngine.Object field of every
 * game script. The static tables steer that with array lengths, extra components, objects that
 * start inactive, nesting and bar sizes, and Player reads Buttons to find which button a scripted
 * press goes through. _Canvas and _Prefabs must exist before the first Fill, as Make parents
 * objects under them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

// The game's two scenes, as the editor would have saved them: every object that a script's public field names,
// named after the field, with the components the code asks for; blank placeholders for art and sound.
public static class Scenes
{
    // Array sizes, as the code indexes the arrays.
    static readonly Dictionary<string, Func<int>> Sizes = new Dictionary<string, Func<int>>
    {
        { "AudioManager.AudioClips", () => AudioManager.SFX_REEL_SPIN + 1 },
        { "GameController.ItemSprites", () => ItemsManager.MAX_ITEMS },
        { "GameController.ModSprites", () => ModsManager.GetMaxMods() },
        { "GameController.PowerupSprites", () => PowerupsManager.GetMaxPowerups() },
        { "GameController.ShopItemSprites", () => ShopItemsManager.GetMaxShopItems() },
        { "GameController.TextMaterials", () => 2 },
        { "GameController.EvoBars", () => 6 },
        { "GameController.AmountButtonImages", () => 4 },
        { "ItemController.EventSprites", () => 4 },
        { "ItemInfoDialogController.EventSprites", () => 4 },
        { "RandomEventEffectController.Sprites", () => 4 },
        { "AchievementItemController.Sprites", () => Enum.GetValues(typeof(eAchievementType)).Length },
        { "SettingsDialogController.ToggleSprites", () => 2 },
        { "CardGameController.CardSprites", () => 2 },
        { "CardGameController.Cards", () => 3 },
        { "HiLoGameController.Cards", () => 6 },
        { "HiLoGameController.Fronts", () => 6 },
        { "MemoryGameController.Cards", () => 24 },
        { "MunchGameController.Cookies", () => 32 },
        { "PoleGameController.Grannies", () => 6 },
        { "ReelsGameController.ReelImages", () => 15 },
        { "NarratorController.MouthSprites", () => 3 },
    };

    // Components that the code fetches with GetComponent from what a field names.
    static readonly Dictionary<string, Type[]> Extras = new Dictionary<string, Type[]>
    {
        { "GameController.ItemPrefab", new[] { typeof(ItemController) } },
        { "GameController.StickerPrefab", new[] { typeof(SpriteRenderer) } },
        { "GameController.FloaterPrefab", new[] { typeof(TextMeshProUGUI), typeof(FloaterController) } },
        { "GameController.CookiePrefab", new[] { typeof(CookieShowerController) } },
        { "GameController.Earth", new[] { typeof(MeshRenderer) } },
        { "GameController.Moon", new[] { typeof(SpinnerController) } },
        { "GameController.UFOEvent", new[] { typeof(UfoController) } },
        { "GameController.NotEnoughCookies", new[] { typeof(HideAfterTimerController) } },
        { "GameController.EvolveEffect", new[] { typeof(HideAfterTimerController) } },
        { "GameController.RandomEventEffect", new[] { typeof(Image) } },
        { "AchievementsDialogController.Prefab", new[] { typeof(Image), typeof(AchievementItemController) } },
        { "LeaderboardDialogController.Prefab", new[] { typeof(LeaderboardItemController) } },
        { "RequestsDialogController.Prefab", new[] { typeof(RequestController) } },
        { "ModsDialogController.UpgradePrefab", new[] { typeof(ModController) } },
        { "UpgradesDialogController.UpgradePrefab", new[] { typeof(UpgradeController) } },
        { "PowerupsDialogController.PowerupPrefab", new[] { typeof(PowerupController) } },
        { "ShopItemsDialogController.ShopItemPrefab", new[] { typeof(ShopItemController) } },
        { "CardGameController.Cards", new[] { typeof(Image), typeof(CardController), typeof(Animator) } },
        { "HiLoGameController.Cards", new[] { typeof(CardController), typeof(Animator) } },
        { "MemoryGameController.Cards", new[] { typeof(Animator) } },
    };

    // Objects the game shows when their time comes.
    static readonly HashSet<string> Hidden = new HashSet<string>
    {
        "UpgradesAvailableCountBG", "ModsAvailableCountBG", "GiftsAvailableCountBG[0]", "UpgradeButtonPulse",
        "ModButtonPulse", "EvolveButtonPulse", "PowerupButtonPulse", "ShopButtonPulse", "SocialButtonPulse",
        "FacebookAvatar", "NotEnoughCookies", "LeftArrow", "EvoBars[4]", "EvoBars[5]", "EvolveEffect",
        "RandomEventEffect", "CardButton", "HiLoButton", "ReelsButton", "MemoryGameButton", "MunchGameButton",
        "PoleGameButton", "UIBlockerPanel", "UFOEvent", "EventIcon", "EventTimeLeft", "AchievementPopup",
        "NotificationDialog", "ExtraNotificationDialog",
    };

    // Objects that sit inside another of their owner's objects (element i inside element i).
    static readonly Dictionary<string, string> Inside = new Dictionary<string, string>
    {
        { "UpgradesAvailableCount", "UpgradesAvailableCountBG" }, { "ModsAvailableCount", "ModsAvailableCountBG" },
        { "GiftsAvailableCount", "GiftsAvailableCountBG" }, { "Timer", "TimerBG" }, { "TimerBar", "TimerBG" },
        { "RestoredText", "Restored" }, { "Title", "TurnedPanel" }, { "Description", "TurnedPanel" },
        { "Icon", "TurnedPanel" }, { "Cards", "Fronts" },
    };

    // Bars whose rect the game reads and resizes.
    static readonly Dictionary<string, Vector2> Sizedeltas = new Dictionary<string, Vector2>
    {
        { "LoadingBar", new Vector2(600, 40) }, { "EvoBars", new Vector2(40, 300) }, { "TimerBar", new Vector2(300, 30) },
    };

    // The onClick of the buttons that the game hides or switches off, or that open a hidden object: the method each
    // calls, and the button, a field of that method's script (in an array, the element the argument names) or an object.
    public static readonly Dictionary<string, string> Buttons = new Dictionary<string, string>
    {
        { "GameController.StartCardGame", "CardButton" }, { "GameController.StartHiLoGame", "HiLoButton" },
        { "GameController.ShowReelsGame", "ReelsButton" }, { "GameController.StartMemoryGame", "MemoryGameButton" },
        { "GameController.StartMunchGame", "MunchGameButton" }, { "GameController.StartPoleGame", "PoleGameButton" },
        { "GameController.SocialButtonPressed", "SocialButton" }, { "GameController.ShowCoinShopDialog", "CoinShopButton" },
        { "HelpDialogController.RatePressed", "RateButton" }, { "AchievementPopup.SharePressed", "ShareButton" },
        { "PowerupInfoDialogController.GetMoreCoinsPressed", "ShopButton" }, { "PoleGameController.ButtonPressed", "StopButton" },
        { "ReelsGameController.Spin", "SpinButton" }, { "ReelsGameController.Show", "BackButton" },
        { "HiLoGameController.HigherPressed", "HigherButton" }, { "HiLoGameController.LowerPressed", "LowerButton" },
        { "ItemController.ShowInfo", "InfoButton" }, { "CardGameController.CardPressed", "Cards" },
        { "EvolveDialogController.EvolvePressed", "EvolveButton" }, { "EvolveDialogController.PowerupButtonPressed", "PowerupButton" },
        { "PowerupController.ShowInfo", "Button" }, { "RequestsDialogController.SendBoostPressed", "GiftButton" },
        { "DebugPanelController.Show", "DebugButton" },
    };

    /// <summary>
    /// GameController's own objects go under this root rather than under the camera.
    /// </summary>
    static Transform _Canvas;
    /// <summary>
    /// Inactive root holding the objects whose names end in Prefab, so active-only walks skip them.
    /// </summary>
    static Transform _Prefabs;

    /// <summary>
    /// Must run before Player.Start loads "Boot" by name.
    /// </summary>
    public static void Register()
    {
        SceneManager.RegisterScene("Boot", BuildBoot);
        SceneManager.RegisterScene("Game", BuildGame);
        Animator.RegisterClip("dialog_close", PlayerLoop.FrameTime, "Deaciveate");
    }

    static void BuildBoot()
    {
        Add(null, "BootManager", typeof(BootManager));
        Add(null, "Archon", typeof(Archon));
        Add(null, "AudioManager", typeof(AudioManager));
        Add(null, "AdsManager", typeof(AdsController));
    }

    static void BuildGame()
    {
        // Switched off before anything is parented to it.
        _Prefabs = new GameObject("Prefabs").transform;
        _Prefabs.gameObject.SetActive(false);
        _Canvas = new GameObject("Canvas").transform;
        GameObject camera = new GameObject("Main Camera");
        camera.AddComponent<Camera>();
        GameController game = camera.AddComponent<GameController>();
        // Set before Fill, which keeps fields that already hold a value, so Canvas stays this
        // root.
        game.Canvas = _Canvas;
        Fill(game);
        // Narrator is no field, so it is added by hand under the intro dialog object that Fill has
        // just made.
        Add(game.IntroDialog.transform, "Narrator", typeof(NarratorController));
        Add(_Canvas, "DebugPanel", typeof(DebugPanelController)).SetActive(false);
        // No field holds this button; Player finds it by name for DebugPanelController.Show
        // through Scenes.Buttons.
        Add(_Canvas, "DebugButton", typeof(Button));
        foreach (Image card in game.HiLoGame.Cards)
        {
            // Runs after Fill, which gave these cards a CardController through Extras.
            card.GetComponent<CardController>().StartHidden = false;
        }
        // The timers on these two effects get durations of 2 and 3 seconds.
        game.NotEnoughCookies.GetComponent<HideAfterTimerController>().Duration = 2f;
        game.EvolveEffect.GetComponent<HideAfterTimerController>().Duration = 3f;
    }

    static GameObject Add(Transform parent, string name, params Type[] types)
    {
        GameObject go = new GameObject(name);
        if (parent != null)
        {
            // worldPositionStays false keeps the new object's local transform as created.
            go.transform.SetParent(parent, false);
        }
        foreach (Type t in types)
        {
            // Each new script is filled at once, so one object can pull in, recursively, the
            // objects its own fields name.
            Fill(go.AddComponent(t));
        }
        return go;
    }

    // Gives each empty public field of a game script what it names.
    static void Fill(Component c)
    {
        // Engine components such as Image or Animator are left alone.
        if (c.GetType().Assembly != typeof(GameController).Assembly)
        {
            return;
        }
        // Outer objects named in Inside come first, so HiLoGameController.Fronts exists before
        // Cards[i] looks for Fronts[i]; OrderBy is stable, so other fields keep their order.
        foreach (FieldInfo f in c.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance).OrderBy(f => Inside.ContainsValue(f.Name) ? 0 : 1))
        {
            bool array = f.FieldType.IsArray;
            Type t = array ? f.FieldType.GetElementType() : f.FieldType;
            // Plain data fields and fields already set are skipped.
            if (!typeof(UnityEngine.Object).IsAssignableFrom(t) || f.GetValue(c) != null)
            {
                continue;
            }
            string key = c.GetType().Name + "." + f.Name;
            Func<int> size;
            // Length comes from Sizes, else 1; a single field is built as a one-element array and
            // unwrapped below. GameController.EvoBars gets EvoBars[0] to EvoBars[5].
            Array a = Array.CreateInstance(t, array && Sizes.TryGetValue(key, out size) ? size() : 1);
            for (int i = 0; i < a.Length; i++)
            {
                // Index -1 marks a field that is not an array, so its object gets no [i] suffix.
                a.SetValue(Make(c, f.Name, array ? i : -1, t, key), i);
            }
            f.SetValue(c, array ? a : a.GetValue(0));
        }
    }

    static object Make(Component owner, string field, int index, Type t, string key)
    {
        // Element names take the form Field[i], which the Hidden and Inside lookups use, e.g.
        // EvoBars[4].
        string name = index < 0 ? field : field + "[" + index + "]";
        if (t == typeof(Sprite))
        {
            // Art and sound become blank named assets, so a sprite's name is what Player prints
            // for an image.
            Sprite s = Sprite.Create(new Texture2D(1, 1), new Rect(0, 0, 1, 1), new Vector2(0.5f, 0.5f));
            s.name = name;
            return s;
        }
        if (t == typeof(Material))
        {
            return new Material { name = name };
        }
        if (t == typeof(AudioClip))
        {
            return AudioClip.Create(name, 0, 1, 44100, false);
        }
        // A field named after its own engine type, such as Animator of type Animator, is the
        // owner's own component, reused or added, not a new child.
        if (field == t.Name && t.Assembly == typeof(Animator).Assembly)
        {
            return owner.GetComponent(t) ?? owner.gameObject.AddComponent(t);
        }
        // GameController sits on the camera, so its objects go under the canvas; other scripts'
        // objects become children of their own object.
        Transform parent = owner is GameController ? _Canvas : owner.transform;
        string outer;
        if (Inside.TryGetValue(field, out outer))
        {
            // Element i goes into outer element i, else into the unindexed outer object, else
            // stays put; Title, index -1, finds no TurnedPanel[-1] and lands in TurnedPanel.
            parent = parent.Find(outer + "[" + index + "]") ?? parent.Find(outer) ?? parent;
        }
        // Array element names end in ], so they never move to Prefabs.
        if (name.EndsWith("Prefab"))
        {
            parent = _Prefabs;
        }
        List<Type> types = new List<Type>();
        Type[] extras;
        if (Extras.TryGetValue(key, out extras))
        {
            types.AddRange(extras);
        }
        // The field's own type goes first; Transform types are left out, as every GameObject
        // already has one.
        if (typeof(Component).IsAssignableFrom(t) && !typeof(Transform).IsAssignableFrom(t) && !types.Contains(t))
        {
            types.Insert(0, t);
        }
        GameObject go = Add(parent, name, types.ToArray());
        Vector2 sizeDelta;
        if (Sizedeltas.TryGetValue(field, out sizeDelta))
        {
            // Keyed by field, so every EvoBars element gets 40 by 300.
            go.GetComponent<RectTransform>().sizeDelta = sizeDelta;
        }
        // All dialogs start inactive, so Player reports one as opened only when the game activates
        // it.
        if (Hidden.Contains(name) || go.GetComponent<DialogController>() != null)
        {
            go.SetActive(false);
        }
        // For component fields the types list above ensures the object carries the field's type,
        // or it is the Transform every object has.
        return t == typeof(GameObject) ? go : (object)go.GetComponent(t);
    }
}
