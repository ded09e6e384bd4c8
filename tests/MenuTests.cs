/*
 * Tests the menus, the controller set-up, the shops and the instructions card by scripting pad
 * input and stepping the engine, then checking PlayerPrefs, which objects are active, text,
 * colours and recorded one-shot sounds. The abstract MenuScene base holds the shared pieces:
 * builders for plain objects, components and a ready-made Menu, a writer for a player's pad prefs,
 * and Press and Step, which hold an input for one frame and release it for the next. Each test
 * class builds its scene through Make setup lambdas before it drives any input. The asserts read
 * state after an exact number of frames or seconds, so the order of presses and runs matters.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

// Menus, controller set-up, shops and the instructions card, driven through the pad as the player would.
public abstract class MenuScene : SceneTest
{
    /// <summary>
    /// Unhighlighted alpha: the asserts expect 0.5 on a row that is not highlighted and 1 on the
    /// highlighted one, so text starts at this value.
    /// </summary>
    protected static readonly Color Dim = new Color(1, 1, 1, 0.5f);

    /// <summary>
    /// Builds n GameObjects named "o0", "o1", … with the given active state. These fill highlight,
    /// lock, check, select, sticker and accessory arrays.
    /// </summary>
    protected static GameObject[] Objs(int n, bool active = true) =>
        Enumerable.Range(0, n).Select(i => { var o = new GameObject("o" + i); o.SetActive(active); return o; }).ToArray();

    /// <summary>
    /// Each component gets its own new GameObject, named "c0", "c1", …, so components never share
    /// an object.
    /// </summary>
    protected static T[] Many<T>(int n) where T : Component =>
        Enumerable.Range(0, n).Select(i => new GameObject("c" + i).AddComponent<T>()).ToArray();

    /// <summary>The prefs ControlMap writes for an xbox pad on pc, with the given type.</summary>
    protected static void Pad(int player, int pad, string type)
    {
        // Every key starts with the player number. Pad(1, 2, "xbox") writes "1ControllerId" = 2,
        // "1Start" = "Button7", "1A" = "Button0" and so on, then "1Type" = "xbox". The tests then
        // press names such as "2Button0": the pad number followed by a stored button name.
        PlayerPrefs.SetInt(player + "ControllerId", pad);
        // The two arrays pair by index and have the same length (seven), so "Start" maps to
        // "Button7", "A" to "Button0" and "R" to "Button5".
        var keys = new[] { "Start", "A", "B", "X", "Y", "L", "R" };
        var buttons = new[] { "Button7", "Button0", "Button1", "Button2", "Button3", "Button4", "Button5" };
        for (int i = 0; i < keys.Length; i++) PlayerPrefs.SetString(player + keys[i], buttons[i]);
        PlayerPrefs.SetString(player + "Type", type);
    }

    /// <summary>
    /// Every name is held for the same 0.02 s frame, so a chord such as L with R ("Button4" with
    /// "Button5") is seen together. The release frame that follows means the next Press starts from
    /// a released state.
    /// </summary>
    protected static void Press(params string[] names)
    {
        foreach (var n in names) Input.Set(n, true);
        Engine.Frame(0.02f);
        foreach (var n in names) Input.Set(n, false);
        Engine.Frame(0.02f);
    }

    /// <summary>From rest, pushes the stick one notch (a frame held, a frame released), times over.</summary>
    protected static void Step(string axis, float value, int times = 1)
    {
        // The rest frame comes first, so the first push counts as a new notch and not as part of
        // an earlier hold. Step("2StickY", -1, 2) takes five frames: rest, push, rest, push, rest.
        Input.SetAxis(axis, 0);
        Engine.Frame(0.02f);
        for (int i = 0; i < times; i++)
        {
            Input.SetAxis(axis, value);
            Engine.Frame(0.02f);
            Input.SetAxis(axis, 0);
            Engine.Frame(0.02f);
        }
    }

    /// <summary>
    /// Counts as played if any recorded one-shot on that source used the clip, however many times
    /// it played.
    /// </summary>
    protected static bool Played(AudioSource aud, AudioClip clip) => aud.oneShots.Any(s => s.clip == clip);

    /// <summary>
    /// The defaults are player 1, no scenes object, and buttons "Button0"… that each carry a
    /// MenuButton with gameStartAudio cleared and a dimmed text. setup runs last, so a caller can
    /// override any of these, for example wrap, quitMenu or buttonId.
    /// </summary>
    protected static Menu MakeMenu(int buttons, Action<Menu> setup = null) => Make<Menu>(setup: m =>
    {
        m.playerId = 1;
        m.scenes = null;
        m.buttons = Enumerable.Range(0, buttons).Select(i => Make<MenuButton>("Button" + i, b => b.gameStartAudio = null).gameObject).ToArray();
        m.buttonTexts = Many<Text>(buttons);
        foreach (var t in m.buttonTexts) t.color = Dim;
        setup?.Invoke(m);
    });
}

/// <summary>
/// Drives the three join panels: each player's pad joins with a chord, picks a pad type with the
/// stick, confirms, and the next panel appears.
/// </summary>
public class ControlMapTests : MenuScene
{
    /// <summary>
    /// Builds panels for players 1–3 on the given operating system. Each panel has four highlights
    /// and four texts, its controllers, main canvas and camera objects hidden, and a transparent
    /// fade.
    /// </summary>
    ControlMap[] Panels(string os)
    {
        var p = new ControlMap[3];
        for (int i = 0; i < 3; i++)
        {
            int id = i + 1;
            p[i] = Make<ControlMap>("ControlMap" + id, c =>
            {
                c.playerId = id;
                c.operatingSystem = os;
                c.controls = new string[9];
                c.highlights = Objs(4);
                // Only highlight 1 is left on as the starting choice. The first test calls it the
                // xbox pad; index 0 is reached by moving up and is the playstation pad.
                foreach (int h in new[] { 0, 2, 3 }) c.highlights[h].SetActive(false);
                c.texts = Many<Text>(4);
                // These start hidden so the tests can see the panel switch them on.
                c.controllers.SetActive(false);
                c.fade.color = new Color(0, 0, 0, 0);
                foreach (var go in new[] { c.main, c.canvasMain, c.camMain }) go.SetActive(false);
            });
        }
        // Every panel gets all three panel objects, so whichever panel finishes can switch on the
        // next one. Only panel 1 starts active; panel 2 shows after player 1 is ready and panel 3
        // after player 2.
        foreach (var c in p) { c.controlMap1 = p[0].gameObject; c.controlMap2 = p[1].gameObject; c.controlMap3 = p[2].gameObject; }
        p[1].gameObject.SetActive(false);
        p[2].gameObject.SetActive(false);
        return p;
    }

    [Fact]
    public void ThreePadsJoinChooseTheirTypesAndTheLastFadesInTheMenu()
    {
        var p = Panels("pc");
        // On pc, L and R pressed together on pad 2 join player 1 with that pad. The panel then
        // shows its controllers and join text but not the player model.
        Press("2Button4", "2Button5");
        Assert.Equal(2, p[0].controllerId);
        Assert.True(p[0].controllers.activeSelf && p[0].textJoin.activeSelf);
        Assert.False(p[0].playerModel.activeSelf);
        Assert.Equal("", p[0].textJoinText.text);

        // -1 on StickY moves the highlight up. Highlighted text goes to alpha 1 and the rest stay
        // at 0.5.
        Step("2StickY", -1);                            // up to the playstation pad
        Assert.True(p[0].highlights[0].activeSelf);
        Assert.False(p[0].highlights[1].activeSelf);
        Assert.Equal(1, p[0].texts[0].color.a);
        Assert.Equal(0.5f, p[0].texts[1].color.a);
        Step("2StickY", -1);                            // no wrap past the top
        Assert.True(p[0].highlights[0].activeSelf);
        // Button1 confirms the playstation choice here, while later Button0 confirms xbox. The
        // table below is what gets written for player 1: the id is read as an int and turned into
        // text, the sticks are stored under their own axis names, and the join text becomes
        // "READY!".
        Press("2Button1");
        var expected = new[] { ("ControllerId", "2"), ("Start", "Button9"), ("A", "Button1"), ("B", "Button2"), ("X", "Button0"),
            ("Y", "Button3"), ("L", "Button4"), ("R", "Button5"), ("StickX", "StickX"), ("StickY", "StickY"), ("Type", "playstation") };
        foreach (var (key, value) in expected)
            Assert.Equal(value, key == "ControllerId" ? "" + PlayerPrefs.GetInt("1" + key) : PlayerPrefs.GetString("1" + key));
        Assert.Equal("READY!", p[0].textJoinText.text);
        Assert.True(p[1].gameObject.activeSelf);

        // A pad that is already taken does not join another panel, so panel 2's controllerId stays
        // 0 until pad 3 joins.
        Press("2Button4", "2Button5");                  // pad 2 is player 1's
        Assert.Equal(0, p[1].controllerId);
        Press("3Button4", "3Button5");
        Press("3Button0");                              // xbox, highlighted from the start
        Assert.Equal("xbox", PlayerPrefs.GetString("2Type"));
        Assert.Equal("Button7", PlayerPrefs.GetString("2Start"));
        Assert.True(p[2].gameObject.activeSelf);
        Press("4Button4", "4Button5");
        Press("4Button0");
        Assert.Equal(4, PlayerPrefs.GetInt("3ControllerId"));

        // The last confirm starts a fade. After 0.5 s the main canvas is still off; by 1.1 s in
        // total the main canvas, menu and camera are on and the control-map objects are off.
        Engine.Run(0.5f);
        Assert.False(p[2].canvasMain.activeSelf);
        Engine.Run(0.6f);
        Assert.True(p[2].canvasMain.activeSelf && p[2].main.activeSelf && p[2].camMain.activeSelf);
        Assert.False(p[2].controlMap.activeSelf || p[2].canvasControlMap.activeSelf);
    }

    [Fact]
    public void OnMacStartAndSelectJoinAndTheXboxTableDiffers()
    {
        // On mac the join chord is Button7 with Button9, and pad 5 is recorded as player 1's.
        var p = Panels("mac");
        Press("5Button7", "5Button9");
        Assert.Equal(5, p[0].controllerId);
        Press("5Button0");                              // pc's xbox confirm does nothing on mac
        Assert.Equal("", p[0].textJoinText.text);
        // Button1 confirms the starting xbox choice on mac. The stored table differs from pc
        // (Start "Button12", X "Button4", R "Button9"), and the chosen type's text turns green.
        Press("5Button1");
        Assert.Equal("Button12", PlayerPrefs.GetString("1Start"));
        Assert.Equal("Button4", PlayerPrefs.GetString("1X"));
        Assert.Equal("Button9", PlayerPrefs.GetString("1R"));
        Assert.Equal(Color.green, p[0].texts[1].color);
    }
}

public class MenuTests : MenuScene
{
    [Fact]
    public void StickMovesTheHighlightRepeatingAndConfirmPressesAndBackReturns()
    {
        // Player 1 uses pad 2 as xbox, so "2Button0" confirms and "2Button1" goes back.
        Pad(1, 2, "xbox");
        var previous = Hidden("Previous");
        var menu = MakeMenu(3, m => m.previousMenu = new[] { previous });
        menu.currentMenu = new[] { menu.gameObject };
        var button = menu.buttons[2].GetComponent<MenuButton>();
        button.deactivateObjects = new[] { new GameObject("Off") };
        button.activateObjects = new[] { Hidden("On") };

        // The first notch highlights button 0. The highlighted text and the button's sibling text
        // both go to alpha 1, and both go back to 0.5 when the highlight leaves.
        Step("2StickY", -1);
        Assert.Equal(0, menu.buttonId);
        Assert.Equal(1, menu.buttonTexts[0].color.a);
        Assert.Equal(1, menu.buttons[0].GetComponent<MenuButton>().siblingText.color.a);
        // Holding the stick repeats the move: button 1 by 0.2 s, button 2 by 0.3 s. It then stays
        // on the last button for the rest of the hold because wrap is off.
        Input.SetAxis("2StickY", 1);
        Engine.Run(0.2f);
        Assert.Equal(1, menu.buttonId);
        Assert.Equal(0.5f, menu.buttonTexts[0].color.a);
        Assert.Equal(0.5f, menu.buttons[0].GetComponent<MenuButton>().siblingText.color.a);
        Engine.Run(0.1f);
        Assert.Equal(2, menu.buttonId);
        Engine.Run(0.5f);                               // no wrap
        Input.SetAxis("2StickY", 0);
        Assert.Equal(2, menu.buttonId);
        // Three browse sounds: one for each move to 0, 1 and 2. The blocked moves at the end play
        // nothing.
        Assert.Equal(3, menu.aud.oneShots.Count(s => s.clip == menu.audioBrowse));

        // Confirm turns off the button's deactivateObjects, turns on its activateObjects and plays
        // its select sound. No scene loads because no nextScene is set.
        Press("2Button0");
        Assert.False(button.deactivateObjects[0].activeSelf);
        Assert.True(button.activateObjects[0].activeSelf);
        Assert.True(Played(button.aud, button.audioSelect));
        Assert.Null(SceneManager.loadedScene);
        // Back shows the previous menu, hides this one and plays the back sound.
        Press("2Button1");
        Assert.True(previous.activeSelf);
        Assert.False(menu.gameObject.activeSelf);
        Assert.True(Played(menu.aud, menu.audioBack));
    }

    [Fact]
    public void OtherPadsConfirmWithBAndAWrappingMenuLoadsTheButtonsScene()
    {
        // On a joycon on pad 3, Button1 confirms and Button0 goes back, the other way round from
        // xbox.
        Pad(1, 3, "joycon");
        var menu = MakeMenu(3, m => m.wrap = true);
        menu.buttons[2].GetComponent<MenuButton>().nextScene = "Game";
        Press("3Button1");                              // nothing highlighted yet
        Assert.Null(SceneManager.loadedScene);
        // With wrap on, the first notch up highlights 0 and the second wraps to the last button,
        // 2.
        Step("3StickY", -1, 2);
        Assert.Equal(2, menu.buttonId);
        Press("3Button0");                              // A is back here
        Assert.Null(SceneManager.loadedScene);
        // Back has run on this menu, so it is switched on again before the confirm that should
        // load "Game".
        menu.gameObject.SetActive(true);
        Press("3Button1");
        Assert.Equal("Game", SceneManager.loadedScene);
    }

    [Fact]
    public void EachHighlightShowsItsSceneByDayOrNightWithBloomOnlyWhenGlowIsPretty()
    {
        // Two camera points, one for each highlighted button; dayNight marks button 0 as day and
        // button 1 as night.
        var scenes = Make<MenuScenes>(setup: s =>
        {
            s.camPoints = new[] { new GameObject("Day").transform, new GameObject("Night").transform };
            s.camPoints[1].position = new Vector3(5, 2, -3);
            s.dayNight = new[] { "day", "night" };
            s.camColorNight = Color.red;
            s.ambientColorNight = new Color(0.1f, 0.1f, 0.3f, 1);
            s.fogColorNight = new Color(0, 0, 0.2f, 1);
        });
        var bloom = scenes.gameObject.AddComponent<DayNightBloom>();
        // camScenes starts off. Enabling the menu turns camScenes and the mask on, and disabling
        // it turns both off again.
        var menu = MakeMenu(2, m => { m.scenes = scenes.gameObject; m.camScenes.SetActive(false); });
        Assert.True(menu.camScenes.activeSelf && menu.mask.activeSelf);

        // Up then down leaves button 1, the night entry, highlighted. The camera moves to its
        // point and the night sky colour, materials, ambient light and fog are used.
        Step("0StickY", -1);
        Step("0StickY", 1);
        Assert.Equal(new Vector3(5, 2, -3), scenes.camTrans.position);
        Assert.Equal(Color.red, scenes.skyCam.backgroundColor);
        Assert.Same(scenes.skyGradientNight, scenes.skyGradient.sharedMaterial);
        Assert.Same(scenes.skyCeilingNight, scenes.skyCeiling.sharedMaterial);
        // Night gives sun intensity 0.625 and shadow strength 0.3125; day gives intensity 0.875.
        Assert.Equal(0.625f, scenes.sun.intensity);
        Assert.Equal(0.3125f, scenes.sun.shadowStrength);
        Assert.Equal(scenes.ambientColorNight, RenderSettings.ambientLight);
        Assert.Equal(scenes.fogColorNight, RenderSettings.fogColor);
        Assert.Equal("night", bloom.time);

        // With GlowQuality at 0 the bloom stays "day" even on the night entry, while the sun
        // values still change with the highlight.
        PlayerPrefs.SetInt("GlowQuality", 0);
        Step("0StickY", -1);
        Assert.Equal("day", bloom.time);
        Assert.Equal(0.875f, scenes.sun.intensity);
        Step("0StickY", 1);
        Assert.Equal(0.625f, scenes.sun.intensity);
        Assert.Equal("day", bloom.time);

        menu.gameObject.SetActive(false);
        Assert.False(menu.camScenes.activeSelf || menu.mask.activeSelf);
    }

    [Fact]
    public void HeldFlipperAndSliderStepWhenHighlightedAndSaveTheirSettings()
    {
        // An sfx level of -20 shows as "75%"; after one step down, -21 shows as "73%".
        PlayerPrefs.SetInt("VolumeSfx", -20);
        // A "controls" flipper starts at "AT FIRST", then steps to "ALWAYS" and "NEVER", writing
        // ControlPrompts 1 and then 2.
        var flipper = Make<MenuFlipper>(setup: f => { f.flipperType = "controls"; f.textObject.color = Dim; });
        var slider = Make<MenuSlider>(setup: s => { s.volumeSfx = true; s.valueText.color = Dim; });
        // With a MenuOptions owning both rows, the flipper and the slider only react while their
        // own row is highlighted.
        Make<MenuOptions>(setup: o =>
        {
            o.buttons = new[] { flipper.gameObject, slider.gameObject };
            o.buttonTexts = new Text[] { flipper.textObject, slider.valueText };
        });
        Step("0StickX", 1);                             // nothing highlighted: both ignore it
        Assert.Equal("AT FIRST", flipper.textObject.text);
        Assert.Equal("75%", slider.valueText.text);

        // Highlights row 0, the flipper. Holding right steps it on the first frame and again
        // within 0.5 s, with one sound per step.
        Step("0StickY", -1);
        Input.SetAxis("0StickX", 1);
        Engine.Frame(0.02f);
        Assert.Equal("ALWAYS", flipper.textObject.text);
        Assert.Equal(1, PlayerPrefs.GetInt("ControlPrompts"));
        Engine.Run(0.5f);
        Assert.Equal("NEVER", flipper.textObject.text);
        Assert.Equal(2, PlayerPrefs.GetInt("ControlPrompts"));
        Assert.Equal(2, flipper.aud.oneShots.Count);
        Assert.Equal("75%", slider.valueText.text);

        Input.SetAxis("0StickX", 0);
        // Moves the highlight to the slider row. Holding left for 0.2 s gives one step down, saved
        // to prefs and set as "Volume" on mixer1.
        Step("0StickY", 1);
        Input.SetAxis("0StickX", -1);
        Engine.Run(0.2f);
        Assert.Equal("73%", slider.valueText.text);
        Assert.Equal(-21, PlayerPrefs.GetInt("VolumeSfx"));
        Assert.True(slider.mixer1.GetFloat("Volume", out float sfx));
        Assert.Equal(-21, sfx);
        Assert.Equal("NEVER", flipper.textObject.text);
    }

    [Fact]
    public void OptionsConfirmPressesAButtonRowByLateBindingAndBackLeaves()
    {
        Pad(1, 2, "playstation");
        // The options row is a MenuButton on its own object. Confirm presses whatever row the
        // highlight is on, so its activateObjects show and its select sound plays.
        var row = Make<MenuButton>("Back", b => { b.gameStartAudio = null; b.activateObjects = new[] { Hidden("Shown") }; });
        var previous = Hidden("Previous");
        var options = Make<MenuOptions>(setup: o =>
        {
            o.playerId = 1;
            o.buttons = new[] { row.gameObject };
            o.buttonTexts = Many<Text>(1);
            o.previousMenu = new[] { previous };
            o.currentMenu = new[] { o.gameObject };
        });
        Step("2StickY", -1);
        Press("2Button0");
        Assert.True(row.activateObjects[0].activeSelf);
        Assert.True(Played(row.aud, row.audioSelect));
        Press("2Button1");
        Assert.True(previous.activeSelf);
        Assert.False(options.gameObject.activeSelf);
    }

    [Fact]
    public void GlowAndShadowFlippersStopAtTheirEndsAndTheMusicSliderSetsBothMixers()
    {
        PlayerPrefs.SetInt("VolumeMusic", 0);
        // No MenuOptions is built here, and the first push right changes the shadow flipper and is
        // shown on the slider without any highlight.
        var glow = Make<MenuFlipper>(setup: f => f.flipperType = "glow");
        var shadow = Make<MenuFlipper>(setup: f => f.flipperType = "shadow");
        var music = Make<MenuSlider>(setup: s => s.volumeMusic = true);
        // Glow already shows "PRETTY" and stays silent. Shadow goes to "PRETTIER", saving
        // ShadowQuality 3 and setting quality level 3. Music at 0 shows "100%".
        Step("0StickX", 1);
        Assert.Equal("PRETTY", glow.textObject.text);
        Assert.Empty(glow.aud.oneShots);
        Assert.Equal("PRETTIER", shadow.textObject.text);
        Assert.Equal(3, PlayerPrefs.GetInt("ShadowQuality"));
        Assert.Equal(3, QualitySettings.GetQualityLevel());
        Assert.Equal("100%", music.valueText.text);

        // Two notches left bring glow to 0, shadow to "FAST" with quality level 1, and music to -1
        // on both prefs and mixer2. The sfx key is never written.
        Step("0StickX", -1, 2);
        Assert.Equal(0, PlayerPrefs.GetInt("GlowQuality"));
        Assert.Equal("FAST", shadow.textObject.text);
        Assert.Equal(1, QualitySettings.GetQualityLevel());
        Assert.Equal(-1, PlayerPrefs.GetInt("VolumeMusic"));
        music.mixer2.GetFloat("Volume", out float v);
        Assert.Equal(-1, v);
        Assert.False(PlayerPrefs.HasKey("VolumeSfx"));
    }

    [Fact]
    public void LAndRQuitAQuitMenuAndResetAllRestoresTheDefaults()
    {
        // The quit menu needs L and R held together: L alone does not quit, and adding R does.
        Pad(1, 2, "xbox");
        var quit = MakeMenu(0, m => m.quitMenu = true);
        Input.Set("2Button4", true);
        Engine.Frame(0.02f);
        Assert.False(Application.quitCalled);
        Input.Set("2Button5", true);
        Engine.Frame(0.02f);
        Assert.True(Application.quitCalled);
        Input.Set("2Button4", false); Input.Set("2Button5", false);
        // The quit menu is switched off so the L+R chord below reaches only the reset menu.
        quit.gameObject.SetActive(false);

        // Kept across loads; the reset destroys it, which Assert.False detects through Unity's
        // destroyed-object check.
        var music = new GameObject("Music");
        UnityEngine.Object.DontDestroyOnLoad(music);
        foreach (var key in new[] { "Skin23", "CarColor5", "CarSticker8", "CarAccessoryFront7" }) PlayerPrefs.SetInt(key, 1);
        foreach (var key in new[] { "Skin2", "CarColor", "CarAccessoryMiddle", "track", "previousTrack2" }) PlayerPrefs.SetInt(key, 5);
        PlayerPrefs.SetInt("souls", 40);
        // A reset-all menu with button 0 highlighted. Confirm does not press its button; only the
        // L+R chord resets.
        var reset = MakeMenu(1, m => { m.resetAllMenu = true; m.buttonId = 0; });
        var pressed = Hidden("Pressed");
        reset.buttons[0].GetComponent<MenuButton>().activateObjects = new[] { pressed };
        Press("2Button0");                              // confirm does not press on a reset menu
        Assert.False(pressed.activeSelf);
        Press("2Button4", "2Button5");
        Assert.Equal(6, PlayerPrefs.GetInt("souls"));
        // The -1 default tells a key that was written as 0 apart from one that was deleted. Other
        // keys get defaults instead: souls 6, CarAccessoryMiddle 3, CarColor0 1, previousTrackSlot
        // 1. The main menu then loads and a resetAudio clone is created.
        foreach (var key in new[] { "Skin23", "CarColor5", "CarSticker8", "CarAccessoryFront7", "Skin2", "CarColor", "track", "previousTrack2" })
            Assert.Equal(0, PlayerPrefs.GetInt(key, -1));
        Assert.Equal(3, PlayerPrefs.GetInt("CarAccessoryMiddle"));
        Assert.Equal(1, PlayerPrefs.GetInt("CarColor0"));
        Assert.Equal(1, PlayerPrefs.GetInt("previousTrackSlot"));
        Assert.False(music);
        Assert.Equal("MainMenu", SceneManager.loadedScene);
        Assert.NotNull(GameObject.Find("resetAudio(Clone)"));
    }

    [Fact]
    public void ConfirmOnResetControllersForgetsTheSetUpSoTheMainMenuAsksAgain()
    {
        Pad(1, 2, "xbox");
        // A marker kept across loads. Confirm on a reset-controllers menu removes it and loads
        // "MainMenu".
        UnityEngine.Object.DontDestroyOnLoad(new GameObject("SetupComplete"));
        MakeMenu(0, m => m.resetControllersMenu = true);
        Press("2Button0");
        Assert.Equal("MainMenu", SceneManager.loadedScene);
        Assert.Null(GameObject.Find("SetupComplete"));

        // Without the marker, one frame after the main menu starts it shows the control map and
        // its canvas and keeps the main canvas off.
        var main = Make<MainMenu>(setup: m =>
        {
            foreach (var go in new[] { m.canvasMain, m.main, m.camMain, m.canvasControlMap, m.controlMap }) go.SetActive(false);
            m.playerModels = new[] { Hidden("Player1"), Hidden("Player2"), Hidden("Player3") };
        });
        Engine.Frame(0.02f);
        Assert.True(main.controlMap.activeSelf && main.canvasControlMap.activeSelf);
        Assert.False(main.canvasMain.activeSelf);
    }
}

public class ShopTests : MenuScene
{
    /// <summary>
    /// A skins shop for player 1 with seven outfits, each set 50° further round the carousel, costs
    /// 0–5 and 10, and a lock for each.
    /// </summary>
    MenuCustomizeSkins Skins() => Make<MenuCustomizeSkins>(setup: s =>
    {
        s.titlePlayerId = 1;
        s.rotations = Enumerable.Range(0, 7).Select(i => new Vector3(0, i * 50, 0)).ToArray();
        s.names = Enumerable.Range(0, 7).Select(i => "Outfit" + i).ToArray();
        s.descriptions = new string[7];
        s.costs = new[] { 0, 1, 2, 3, 4, 5, 10 };
        s.locks = Objs(7);
    });

    [Fact]
    public void OutfitsWrapUnlockWithSoulsRefuseWhenShortAndTheEquippedOneIsWorn()
    {
        Pad(1, 2, "joycon");
        // "Skin1" plus an outfit index marks that outfit as owned, while "Skin1" on its own holds
        // the equipped index, as the asserts read them.
        PlayerPrefs.SetInt("Skin10", 1);
        PlayerPrefs.SetInt("souls", 2);
        var shop = Skins();
        // Outfit 0 is owned and equipped, so it shows "(equipped)" with no lock. Two souls show as
        // "2 SOULS"; after spending one, the text is singular: "1 SOUL".
        Assert.Equal("(equipped)", shop.costText.text);
        Assert.Equal("2 SOULS", shop.soulsText.text);
        Assert.True(shop.locks[1].activeSelf);
        Assert.False(shop.locks[0].activeSelf);

        Step("2StickX", 1);
        Assert.Equal("Outfit1", shop.nameText.text);
        // Buying outfit 1 spends its 1 soul, marks it owned, equips it and plays the unlock sound.
        Assert.Equal("cost: 1 soul", shop.costText.text);
        Press("2Button1");
        Assert.Equal(1, PlayerPrefs.GetInt("Skin11"));
        Assert.Equal(1, PlayerPrefs.GetInt("Skin1"));
        Assert.Equal("1 SOUL", shop.soulsText.text);
        Assert.Equal("(equipped)", shop.costText.text);
        Assert.True(shop.checkEquip.activeSelf);
        Assert.True(Played(shop.aud, shop.audioUnlock));

        // Two notches left go from 1 to 0, then wrap round to 6. Its cost of 10 is more than the 1
        // soul left, so the cost text turns red and confirm plays the invalid sound.
        Step("2StickX", -1, 2);                         // 1, 0, then round to 6
        Assert.Equal("cost: 10 souls", shop.costText.text);
        Assert.Equal(Color.red, shop.costText.color);
        Press("2Button1");
        Assert.True(Played(shop.aud, shop.audioInvalid));
        Assert.Equal(0, PlayerPrefs.GetInt("Skin16"));
        // After 2 s the carousel has turned to outfit 6's yaw of 6 × 50 = 300°, to within half a
        // degree.
        Engine.Run(2);
        Assert.True(Quaternion.Angle(Quaternion.Euler(0, 300, 0), shop.outfitsTrans.localRotation) < 0.5f);

        // Right from 6 wraps to 0. It is already owned, so confirm equips it and plays the equip
        // sound without spending souls.
        Step("2StickX", 1);                             // round to 0, owned: equip costs nothing
        Press("2Button1");
        Assert.Equal(0, PlayerPrefs.GetInt("Skin1", -1));
        Assert.Equal(1, PlayerPrefs.GetInt("souls"));
        Assert.True(Played(shop.aud, shop.audioEquip));

        PlayerPrefs.SetInt("Skin1", 1);
        var outfit = Make<Outfit>(setup: o =>
        {
            o.playerId = 1;
            // Reflection fills every public field whose name starts with "rends" with six objects.
            // The Outfit shows the equipped outfit's set and hides the others.
            foreach (var f in typeof(Outfit).GetFields().Where(f => f.Name.StartsWith("rends"))) f.SetValue(o, Objs(6));
        });
        Assert.All(outfit.rends1, r => Assert.True(r.activeSelf));
        Assert.All(outfit.rends0.Concat(outfit.rends6), r => Assert.False(r.activeSelf));
    }

    [Fact]
    public void EquipIconsFollowThePadType()
    {
        // Icons by pad type: xbox and switchpro get the A image, playstation gets X, joycon gets
        // no sprite. The unlock icon always matches the equip icon.
        foreach (var (type, icon) in new[] { ("xbox", "A"), ("switchpro", "A"), ("playstation", "X"), ("joycon", null) })
        {
            Engine.Reset();
            PlayerPrefs.SetString("1Type", type);
            var menu = MakeMenu(0);
            // The images are named so the assert can tell which sprite was chosen by its name.
            var equip = Make<MenuEquip>(setup: e => { e.menu = menu.gameObject; e.imageA.name = "A"; e.imageX.name = "X"; });
            Engine.Frame(0.02f);
            Assert.Equal(icon, equip.controlEquip.sprite?.name);
            Assert.Same(equip.controlEquip.sprite, equip.controlUnlock.sprite);
        }
    }

    /// <summary>
    /// Separate named materials, so Assert.Same can show exactly which one a renderer got.
    /// </summary>
    static Material[] Mats(int n) => Enumerable.Range(0, n).Select(i => new Material { name = "m" + i }).ToArray();

    /// <summary>
    /// Nine colours, stickers and accessories. Sticker slot 0 is empty, and so are accessory slots
    /// 0, 3 and 6, the first of each three-slot group.
    /// </summary>
    static CarFake Fake() => Make<CarFake>(setup: c =>
    {
        c.colors = Mats(9);
        c.stickers = Objs(9);
        c.stickers[0] = null;
        c.stickerRends1 = Many<Renderer>(9);
        c.stickerRends2 = Many<Renderer>(9);
        // Every public field whose name starts with "stickerColors" gets nine materials, so a
        // sticker can be drawn for each colour.
        foreach (var f in typeof(CarFake).GetFields().Where(f => f.Name.StartsWith("stickerColors"))) f.SetValue(c, Mats(9));
        c.accessories = Objs(9);
        c.accessories[0] = c.accessories[3] = c.accessories[6] = null;
    });

    static MenuCustomizeCar CarShop(string type, CarFake car) => Make<MenuCustomizeCar>(setup: s =>
    {
        s.customizeType = type;
        // Cost by item index, 0 for the first item and rising to 8.
        s.costs = new[] { 0, 4, 4, 5, 5, 6, 6, 8, 8 };
        s.selects = Objs(9); s.checks = Objs(9); s.locks = Objs(9);
        s.carObject = car.gameObject;
    });

    [Fact]
    public void ColoursUnlockAndEquipAndThePreviewKeepsTheEquippedSticker()
    {
        Pad(1, 2, "xbox");
        // Colour 0, sticker 3 and back accessory 2 are owned; sticker 3 and back 2 are equipped.
        // At the start the stat bars show acceleration 2 and 3 on and speed 2 off.
        foreach (var key in new[] { "CarColor0", "CarSticker3", "CarAccessoryBack2" }) PlayerPrefs.SetInt(key, 1);
        PlayerPrefs.SetInt("CarSticker", 3);
        PlayerPrefs.SetInt("CarAccessoryBack", 2);
        var car = Fake();
        var shop = CarShop("Color", car);
        Assert.Same(car.colors[0], car.rendMain.sharedMaterial);
        Assert.True(shop.checks[0].activeSelf && car.stickers[3].activeSelf);
        Assert.True(shop.barAcceleration2.activeSelf && shop.barAcceleration3.activeSelf);
        Assert.False(shop.barSpeed2.activeSelf);

        // Browsing colour 1 previews it on the body while the wheels keep their material. The
        // equipped sticker 3 is drawn with the material for the previewed colour.
        Step("2StickX", 1);
        Assert.Same(car.colors[1], car.rendMain.sharedMaterial);
        Assert.Same(car.colorWheel, car.rendWheel1.sharedMaterial);
        Assert.Same(car.stickerColorsRed1[3], car.stickerRends2[3].sharedMaterial);
        Assert.Equal("cost: 4 souls", shop.costText.text);
        Assert.True(shop.carLock.activeSelf);
        // Buying colour 1 for 4 souls unlocks and equips it, leaves "2 SOULS" and moves the check
        // from 0 to 1.
        Press("2Button0");
        Assert.Equal(1, PlayerPrefs.GetInt("CarColor1"));
        Assert.Equal(1, PlayerPrefs.GetInt("CarColor"));
        Assert.Equal("2 SOULS", shop.soulsText.text);
        Assert.True(shop.checks[1].activeSelf);
        Assert.False(shop.checks[0].activeSelf);

        Step("2StickX", 1);
        // Colour 2 also costs 4, more than the 2 left, so the cost is red, confirm plays the
        // invalid sound and nothing unlocks.
        Assert.Equal(Color.red, shop.costText.color);
        Press("2Button0");
        Assert.True(Played(shop.aud, shop.audioInvalid));
        Assert.Equal(0, PlayerPrefs.GetInt("CarColor2"));
    }

    [Fact]
    public void StickersPreviewOnTheEquippedColourAndTheStatBarsFollowTheBonuses()
    {
        Pad(1, 2, "xbox");
        // Colour 4 with back 1 and front 7 gives speed 2 and steering 2 bars, without speed 3 or
        // energy 2.
        PlayerPrefs.SetInt("CarColor", 4);
        PlayerPrefs.SetInt("CarAccessoryBack", 1);
        PlayerPrefs.SetInt("CarAccessoryFront", 7);
        var car = Fake();
        var shop = CarShop("Sticker", car);
        Assert.Same(car.colors[4], car.rendMain.sharedMaterial);
        Assert.True(shop.barSpeed2.activeSelf && shop.barSteering2.activeSelf);
        Assert.False(shop.barSpeed3.activeSelf || shop.barEnergy2.activeSelf);

        // Browsing sticker 1 shows it on the car in the material for the equipped colour 4 and
        // adds a speed 3 bar.
        Step("2StickX", 1);
        Assert.True(car.stickers[1].activeSelf);
        Assert.Same(car.stickerColorsGreen1[1], car.stickerRends2[1].sharedMaterial);
        Assert.True(shop.barSpeed3.activeSelf);
        // Four more notches reach sticker 5. Sticker 1 is hidden again, and the bars change to
        // steering 3 on and speed 3 off.
        Step("2StickX", 1, 4);
        Assert.False(car.stickers[1].activeSelf);
        Assert.True(car.stickers[5].activeSelf && shop.barSteering3.activeSelf);
        Assert.False(shop.barSpeed3.activeSelf);
    }

    [Fact]
    public void AccessoriesKeepOneCheckPerPositionAndThePreviewSwapsOnlyTheBrowsedOne()
    {
        Pad(1, 2, "xbox");
        foreach (var key in new[] { "CarColor0", "CarAccessoryBack0", "CarAccessoryMiddle3", "CarAccessoryFront6" }) PlayerPrefs.SetInt(key, 1);
        PlayerPrefs.SetInt("CarAccessoryMiddle", 3);
        PlayerPrefs.SetInt("CarAccessoryFront", 6);
        var car = Fake();
        // The accessory shop groups items in threes: back 0–2, middle 3–5, front 6–8.
        var shop = Make<MenuCustomizeCarAccessories>(setup: s =>
        {
            s.customizeType = "Accessory";
            s.costs = new[] { 0, 2, 3, 0, 2, 3, 0, 2, 3 };
            s.selects = Objs(9); s.checks = Objs(9); s.locks = Objs(9);
            s.carObject = car.gameObject;
        });
        // One check for each group: back 0, middle 3 and front 6 are equipped. Unowned 1 and 4
        // show locks.
        Assert.Equal(new[] { 0, 3, 6 }, Enumerable.Range(0, 9).Where(i => shop.checks[i].activeSelf));
        Assert.True(shop.locks[1].activeSelf && shop.locks[4].activeSelf);

        // Browsing back 1 shows it on the car. Buying it costs 2 souls, leaving 4, and moves only
        // the back group's check, from 0 to 1.
        Step("2StickX", 1);
        Assert.True(car.accessories[1].activeSelf);
        Press("2Button0");
        Assert.Equal(1, PlayerPrefs.GetInt("CarAccessoryBack1"));
        Assert.Equal(1, PlayerPrefs.GetInt("CarAccessoryBack"));
        Assert.Equal(4, PlayerPrefs.GetInt("souls"));
        Assert.Equal(new[] { 1, 3, 6 }, Enumerable.Range(0, 9).Where(i => shop.checks[i].activeSelf));
        Assert.True(shop.barSpeed2.activeSelf);

        // Three notches reach middle 4. The preview keeps equipped back 1 and shows 4 beside it;
        // buying it moves the middle check from 3 to 4.
        Step("2StickX", 1, 3);
        Assert.True(car.accessories[4].activeSelf && car.accessories[1].activeSelf);
        Press("2Button0");
        Assert.Equal(4, PlayerPrefs.GetInt("CarAccessoryMiddle"));
        Assert.Equal(new[] { 1, 4, 6 }, Enumerable.Range(0, 9).Where(i => shop.checks[i].activeSelf));

        // Item 7 shows together with the equipped 1 and 4. It is not owned, so the lock and "cost:
        // 2 souls" show.
        Step("2StickX", 1, 3);
        Assert.True(car.accessories[7].activeSelf && car.accessories[4].activeSelf && car.accessories[1].activeSelf);
        Assert.True(shop.carLock.activeSelf);
        Assert.Equal("cost: 2 souls", shop.costText.text);
    }
}

public class CardTests : MenuScene
{
    [Fact]
    public void PressStartBlinksUntilPlayerOneConfirmsThenTheGameRuns()
    {
        // Makes a hidden object with the given behaviours added and disabled, so the test can see
        // the card enable them.
        GameObject With(string name, params Type[] types)
        {
            var go = Hidden(name);
            foreach (var t in types) ((Behaviour)go.AddComponent(t)).enabled = false;
            return go;
        }
        var card = Make<Instructions>(setup: c =>
        {
            c.manager = With("Canvas", typeof(Manager), typeof(DayNight), typeof(MusicManager));
            c.player1 = With("Player1", typeof(PlayerMove), typeof(PlayerWeapons));
            c.player2 = With("Player2", typeof(PlayerMove), typeof(PlayerWeapons));
            c.player3 = With("Player3", typeof(PlayerMove), typeof(PlayerWeapons));
            c.car = With("Car", typeof(Car));
            foreach (var cam in new[] { c.player1Cam, c.player2Cam, c.player3Cam }) cam.enabled = false;
            // The start prompt begins transparent. Its alpha is near 0.5 at 0.5 s and again at 1.5
            // s on the way back down, and the image and text always share the same alpha.
            c.textStart.color = c.imageStart.color = new Color(1, 1, 1, 0);
        });
        Engine.Run(0.5f);
        Assert.InRange(card.textStart.color.a, 0.45f, 0.55f);
        Engine.Run(1f);
        Assert.InRange(card.textStart.color.a, 0.45f, 0.55f);   // back down again
        Assert.Equal(card.textStart.color.a, card.imageStart.color.a);

        // No pad prefs are written in this test, and player 1's confirm is pressed as "0Button0".
        Press("0Button0");
        // Confirm hides the prompt and enables the player, manager and car behaviours and all
        // three player cameras. It also hides the instructions camera and canvas and plays the
        // select sound.
        Assert.Equal(0, card.textStart.color.a);
        var players = new[] { card.player1, card.player2, card.player3 };
        Assert.All(players.SelectMany(p => new Behaviour[] { p.GetComponent<PlayerMove>(), p.GetComponent<PlayerWeapons>() })
            .Concat(new Behaviour[] { card.manager.GetComponent<Manager>(), card.manager.GetComponent<DayNight>(),
                card.manager.GetComponent<MusicManager>(), card.car.GetComponent<Car>() }), b => Assert.True(b.enabled));
        Assert.True(card.player1Cam.enabled && card.player2Cam.enabled && card.player3Cam.enabled);
        Assert.False(card.cameraInstructions.activeSelf || card.canvasInstructions.activeSelf);
        Assert.True(Played(card.aud, card.audioSelect));
    }
}

public class AmbienceTests : MenuScene
{
    [Fact]
    public void SceneryScrollsAndWrapsTrailsSwingOutfitsFaceForwardAndTheCursorHides()
    {
        // The cursor starts visible and unlocked so the test can see it hidden and locked.
        Cursor.visible = true;
        Cursor.lockState = CursorLockMode.None;
        Make<First>();
        var scroller = Make<MenuScroller>();
        // Makes a transform turned to the given yaw; the trail and wiggler get limits of +30° and
        // -30°.
        Transform Ref(float yaw) { var t = new GameObject("ref").transform; t.rotation = Quaternion.Euler(0, yaw, 0); return t; }
        var trail = Make<MenuTrail>(setup: t => { t.ref1 = Ref(30); t.ref2 = Ref(-30); });
        var wiggler = Make<MenuWiggler>(setup: w => { w.ref1 = Ref(30); w.ref2 = Ref(-30); });
        // The marker is present, so this main menu does not ask for controllers again.
        new GameObject("SetupComplete");
        var main = Make<MainMenu>(setup: m =>
        {
            m.outfitsFaceForward = true;
            // 21 outfits. With outfitsFaceForward set, each takes the parent's rotation.
            m.outfitsTrans = Enumerable.Range(0, 21).Select(i => new GameObject("outfit" + i).transform).ToArray();
            m.outfitsParent.rotation = Quaternion.Euler(0, 90, 0);
            m.playerModels = new[] { Hidden("Player1"), Hidden("Player2"), Hidden("Player3") };
        });
        // Heading in degrees from the forward vector: atan2 of x over z, with 0 along +z.
        float Yaw(Transform t) => Mathf.Atan2(t.forward.x, t.forward.z) * Mathf.Rad2Deg;

        // After 0.4 s the cursor is hidden and locked and the scenery is at z -80, which is 80 /
        // 0.4 = 200 units a second toward -z.
        Engine.Run(0.4f);
        Assert.False(Cursor.visible);
        Assert.Equal(CursorLockMode.Locked, Cursor.lockState);
        Assert.Equal(-80, scroller.objects.localPosition.z, 3);
        Assert.All(main.outfitsTrans, t => Assert.True(t.rotation == main.outfitsParent.rotation));
        // Both swing objects read 11.46° at 0.4 s, and by 0.9 s they have swung back to between 0
        // and 8°.
        Assert.Equal(11.46f, Yaw(trail.trans), 1);
        Assert.Equal(11.46f, Yaw(wiggler.trans), 1);
        Engine.Run(0.5f);
        Assert.InRange(Yaw(trail.trans), 0, 8);         // swung back toward ref2
        Assert.InRange(Yaw(wiggler.trans), 0, 8);

        // From -399, one 0.02 s frame moves 200 × 0.02 = 4 units to -403. The next frame jumps to
        // 400 instead of moving another 4.
        scroller.objects.localPosition = new Vector3(0, 0, -399);
        Engine.Frame(0.02f);
        Assert.Equal(-403, scroller.objects.localPosition.z, 3);
        Engine.Frame(0.02f);
        Assert.Equal(400, scroller.objects.localPosition.z);
    }
}
