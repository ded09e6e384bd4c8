/*
 * Drives the title screen and main menu through simulated frames, key input and stored
 * preferences, then checks the scene state each one produces. Each test builds its component with
 * Make, so engine-typed fields are filled and the setup callback runs before Awake/OnEnable, while
 * the base constructor resets the engine for every test.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class TitleTests : SceneTest
{
    /// <summary>
    /// Setup runs before activation, giving both audio sources a one-second clip and the start text
    /// zero alpha, so the later checks on audio2 and on full alpha show a change from this starting
    /// state.
    /// </summary>
    Title MakeTitle() => Make<Title>(setup: t =>
    {
        t.audio1.clip = new AudioClip { length = 1 };
        t.audio2.clip = new AudioClip { length = 1 };
        t.textStart.color = new Color(1, 1, 1, 0);
    });

    [Fact]
    public void FirstRunSeedsUnlocksAndVolumesThenStartLoadsMainMenu()
    {
        PlayerPrefs.SetInt("VolumeSfx", -20);
        PlayerPrefs.SetInt("VolumeMusic", -40);
        var title = MakeTitle();

        Engine.Frame(0.1f);
        foreach (var key in new[] { "Skin10", "Skin20", "Skin30", "CarColor0", "CarSticker0", "CarAccessoryBack0", "CarAccessoryMiddle3", "CarAccessoryFront6" })
            Assert.Equal(1, PlayerPrefs.GetInt(key));
        Assert.Equal(3, PlayerPrefs.GetInt("CarAccessoryMiddle"));
        Assert.Equal(6, PlayerPrefs.GetInt("CarAccessoryFront"));
        Assert.True(title.mixerSfx.GetFloat("Volume", out float sfx));
        Assert.Equal(-20, sfx);
        title.mixerMusic2.GetFloat("Volume", out float music);
        Assert.Equal(-40, music);
        Assert.True(title.audio1.isPlaying);

        Input.Set("joystick button 0", true);   // a key before "press start" does nothing
        Engine.Run(0.5f);
        Assert.Null(SceneManager.loadedScene);
        // Released before the ready point so the press below starts from an up state.
        Input.Set("joystick button 0", false);

        // Elapsed time is now 0.1 + 0.5 + 0.6 = 1.2 s, the same span the escape test waits before
        // quitting works.
        Engine.Run(0.6f);
        Assert.True(title.audio2.isPlaying);
        Assert.Equal(1, title.textStart.color.a);
        Input.Set("joystick button 0", true);
        Engine.Frame(0.1f);
        Assert.Equal("MainMenu", SceneManager.loadedScene);
        Assert.True(title.audio2);                // kept across the load
        Assert.False(title.textStart);
    }

    [Fact]
    public void EarlierUnlocksStayAndEscapeQuitsOnceReady()
    {
        // A stored unlock and a chosen middle accessory of 5 stand for an earlier run; the check
        // below shows first-run seeding leaves that choice instead of setting it to 3.
        PlayerPrefs.SetInt("CarAccessoryMiddle3", 1);
        PlayerPrefs.SetInt("CarAccessoryMiddle", 5);
        var title = MakeTitle();
        Engine.Run(1.2f);
        Assert.Equal(5, PlayerPrefs.GetInt("CarAccessoryMiddle"));
        Input.Set("escape", true);
        Engine.Frame(0.1f);
        Assert.True(Application.quitCalled);
    }
}

public class MainMenuTests : SceneTest
{
    MainMenu MakeMenu() => Make<MainMenu>(setup: m =>
    {
        // Every menu object starts inactive so each assertion shows only what the menu itself
        // switched on.
        foreach (var go in new[] { m.canvasMain, m.main, m.camMain, m.canvasControlMap, m.controlMap }) go.SetActive(false);
        m.playerModels = new[] { Hidden("Player1"), Hidden("Player2"), Hidden("Player3") };
    });

    [Fact]
    public void FirstStartShowsControllerSetUpAndKeepsSetupAcrossLoads()
    {
        var menu = MakeMenu();
        Engine.Frame(0.1f);
        Assert.True(menu.canvasControlMap.activeSelf && menu.controlMap.activeSelf);
        Assert.False(menu.canvasMain.activeSelf);
        Assert.Equal("SetupComplete", menu.setup.name);
        Assert.Single(menu.playerModels, p => p.activeSelf);
        Assert.Single(menu.aud.oneShots);

        // Reloading destroys the menu, but the SetupComplete object survives, which is the state
        // the next test starts from.
        SceneManager.LoadScene("MainMenu");
        Engine.Frame(0.1f);
        Assert.False(menu);
        Assert.NotNull(GameObject.Find("SetupComplete"));
    }

    [Fact]
    public void WithSetupCompleteTheMenuShows()
    {
        // An object with this name marks setup as already done, as the first test leaves behind.
        new GameObject("SetupComplete");
        var menu = MakeMenu();
        Engine.Frame(0.1f);
        Assert.True(menu.canvasMain.activeSelf && menu.main.activeSelf && menu.camMain.activeSelf);
        Assert.False(menu.controlMap.activeSelf);
        Assert.Single(menu.playerModels, p => p.activeSelf);
    }
}
