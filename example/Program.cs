// The start: does what Unity does at launch for the game's first screens. It builds the title screen's
// objects, runs frames, presses a key once "press start" shows, and when Title asks for "MainMenu",
// builds the main menu's objects and runs MainMenu, printing what the player would see at each step.
using System;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

static class Program
{
    /// <summary>
    /// Frame length of 1/30 s, so 30 frames make one second of game time.
    /// </summary>
    const float Dt = 1f / 30;

    static int Main()
    {
        Engine.Reset();
        var title = BuildTitle();
        Console.WriteLine("Title screen: loaded");
        bool jingleShown = false, startShown = false;
        // Stops after 600 frames (20 seconds at Dt), or as soon as a Frame has applied a pending
        // scene load and set loadedScene.
        for (int frame = 0; frame < 30 * 20 && SceneManager.loadedScene == null; frame++)
        {
            Engine.Frame(Dt);
            // The flags make each line print only once; the length shown is the 2.5 s set in
            // BuildTitle.
            if (!jingleShown && title.audio1.isPlaying) { jingleShown = true; Console.WriteLine($"Title screen: jingle playing ({title.audio1.clip.length} s)"); }
            // Alpha starts at 0 in BuildTitle, so this fires only after something has raised it to
            // full.
            if (!startShown && title.textStart.color.a >= 1)
            {
                startShown = true;
                Console.WriteLine($"Title screen: \"{title.textStart.text}\" shown, title track {(title.audio2.isPlaying ? "playing" : "silent")}");
                Console.WriteLine("Player: presses a key");
                // The button stays held for every later frame of the loop and is released once the
                // loop ends.
                Input.Set("joystick button 0", true);
            }
        }
        Input.Set("joystick button 0", false);
        // Exit code 1 covers both a loop that ran out of frames and a load of some other scene.
        if (SceneManager.loadedScene != "MainMenu") { Console.WriteLine("Title screen: no scene was loaded"); return 1; }
        // True only if the track's object survived the load, since Engine destroys each root
        // object in the scene that is not marked to be kept.
        Console.WriteLine($"Scene loaded: {SceneManager.loadedScene} (title track kept: {title.audio2 == true})");

        var menu = BuildMainMenu();
        // One frame is needed so the menu's Start runs, because Engine calls Start from Frame and
        // not on activation.
        Engine.Frame(Dt);
        Console.WriteLine(menu.controlMap.activeSelf
            ? $"Main menu: controller set-up shown (\"{menu.setup.name}\" kept for the next scenes)"
            : "Main menu: menu shown");
        for (int i = 0; i < menu.playerModels.Length; i++)
            if (menu.playerModels[i].activeSelf) Console.WriteLine($"Main menu: player model {i + 1} standing");
        // About 30 frames: Run steps t by 1/30, and its 1e-4 margin keeps float drift from adding
        // one more.
        Engine.Run(1, Dt);
        Console.WriteLine("Main menu: running");
        return 0;
    }

    static Title BuildTitle()
    {
        var go = new GameObject("Title");
        // Built inactive and activated last, so that activation is what wakes Title, with every
        // field below already set.
        go.SetActive(false);
        var title = go.AddComponent<Title>();
        title.audio1 = new GameObject("Jingle").AddComponent<AudioSource>();
        title.audio1.clip = new AudioClip { name = "jingle", length = 2.5f };
        title.audio2 = new GameObject("TitleTrack").AddComponent<AudioSource>();
        title.audio2.clip = new AudioClip { name = "title", length = 1.5f };
        title.textStart = new GameObject("PressStart").AddComponent<Text>();
        title.textStart.text = "PRESS START";
        title.textStart.color = new Color(1, 1, 1, 0);
        title.mixerSfx = new AudioMixer { name = "Sfx" };
        title.mixerMusic1 = new AudioMixer { name = "Music1" };
        title.mixerMusic2 = new AudioMixer { name = "Music2" };
        go.SetActive(true);
        return title;
    }

    static MainMenu BuildMainMenu()
    {
        var go = new GameObject("MainMenu");
        go.SetActive(false);
        var menu = go.AddComponent<MainMenu>();
        menu.setup = new GameObject("Setup");
        menu.canvasMain = Hidden("CanvasMain");
        menu.main = Hidden("Main");
        menu.camMain = Hidden("CamMain");
        menu.canvasControlMap = Hidden("CanvasControlMap");
        menu.controlMap = Hidden("ControlMap");
        menu.playerModels = new[] { Hidden("Player1"), Hidden("Player2"), Hidden("Player3") };
        menu.aud = go.AddComponent<AudioSource>();
        menu.audioSelect = new AudioClip { name = "select", length = 0.2f };
        go.SetActive(true);
        return menu;
    }

    static GameObject Hidden(string name)
    {
        var go = new GameObject(name);
        go.SetActive(false);
        return go;
    }
}
