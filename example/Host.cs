// The start: does the part that Unity does for these scripts and no more. It builds each scene's
// objects as the scene loads (blank placeholders for art and sound), calls Awake, Start and Update,
// and turns each typed line into the button click it names.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Object = UnityEngine.Object;

public static class Host
{
    static readonly string[] Panels = { "gameStartPopUp", "mainMenu", "modePanel", "charSelection", "pausePanel", "wonPanel", "losePanel", "gamePlayControls", "gamePlayHud", "LvlSelection" };

    static Host()
    {
        SceneManager.sceneLoaded += BuildScene;
    }

    public static void Main()
    {
        bool quit = false;
        Application.quitting += () => quit = true;
        Start();
        Print();
        string line;
        while (!quit && (line = Console.ReadLine()) != null)
        {
            try
            {
                if (!Click(line))
                    Console.WriteLine("No button named " + line);
            }
            catch (Exception e)
            {
                Console.WriteLine(e.GetBaseException().Message);
            }
            Print();
        }
    }

    public static void Start()
    {
        SceneManager.LoadSceneAsync("MainMenu");
        Frame();
    }

    /// <summary>
    /// Calls the controller's method that the line names, with its argument, as its button does,
    /// then runs a frame. False when the line names no button.
    /// </summary>
    public static bool Click(string line)
    {
        string[] words = line.Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
        var method = words.Length == 0 ? null : typeof(UIController).GetMethod(words[0]);
        if (method == null || method.DeclaringType != typeof(UIController) || method.GetParameters().Length != words.Length - 1)
            return false;
        method.Invoke(Object.FindObjectOfType<UIController>(), method.GetParameters().Select(p => Convert.ChangeType(words[1], p.ParameterType)).ToArray());
        Frame();
        return true;
    }

    static void Frame()
    {
        foreach (GameObject go in Object.sceneObjects.Where(go => go.activeSelf).ToList())
            go.SendMessage("Update");
    }

    /// <summary>
    /// Creates the objects of the scene that has just loaded, as its scene file would, and wakes
    /// and starts them. A menu is made only when no controller is alive.
    /// </summary>
    static void BuildScene(Scene scene)
    {
        int before = Object.sceneObjects.Count;
        if (scene.name == "MainMenu" && Object.FindObjectOfType<UIController>() == null)
        {
            UIController ui = new GameObject("UI").AddComponent<UIController>();
            foreach (string panel in Panels)
                typeof(UIController).GetField(panel).SetValue(ui, Child(ui.transform, panel, panel == "mainMenu"));
            ui.lockImages = new Image[8];
            ui.levelBtns = new Button[8];
            for (int i = 0; i < 8; i++)
            {
                ui.lockImages[i] = Child(ui.LvlSelection.transform, "Lock" + (i + 1), true).AddComponent<Image>();
                ui.levelBtns[i] = Child(ui.LvlSelection.transform, "LevelButton" + (i + 1), true).AddComponent<Button>();
                ui.levelBtns[i].interactable = false;
            }
            if (Object.FindObjectOfType<GlobalAudioPlayer>() == null)
            {
                GlobalAudioPlayer audio = new GameObject("Audio").AddComponent<GlobalAudioPlayer>();
                audio.audioSource = audio.gameObject.AddComponent<AudioSource>();
                audio.sfx = new[] { new AudioClip { name = "ItemPickup" } };
            }
        }
        else if (scene.name == "GamePlay")
        {
            GameManager_Controller gM = new GameObject("GameManager").AddComponent<GameManager_Controller>();
            gM.player = new GameObject("Player");
            new GameObject("Camera").AddComponent<CameraFollow>();
            gM.levels = Placeholders("Level");
            gM.enemies = Placeholders("Enemy");
        }
        List<GameObject> made = Object.sceneObjects.Skip(before).ToList();
        made.ForEach(go => go.SendMessage("Awake"));
        made.ForEach(go => go.SendMessage("Start"));
    }

    static GameObject Child(Transform parent, string name, bool shown)
    {
        GameObject child = new GameObject(name);
        child.transform.parent = parent;
        child.SetActive(shown);
        return child;
    }

    /// <summary>
    /// One hidden placeholder for each of the 8 levels, standing in for its prefab.
    /// </summary>
    static GameObject[] Placeholders(string kind)
    {
        return Enumerable.Range(1, 8).Select(i => Child(null, kind + i, false)).ToArray();
    }

    /// <summary>
    /// Prints what the screen shows.
    /// </summary>
    static void Print()
    {
        UIController ui = Object.FindObjectOfType<UIController>();
        Console.WriteLine($"scene {SceneManager.GetActiveScene().name}, timeScale {Time.timeScale}");
        if (ui != null)
        {
            Console.WriteLine("panels shown: " + string.Join(", ", Object.sceneObjects.Where(go => go.activeSelf && go.transform.parent == ui.transform).Select(go => go.name)));
            Console.WriteLine("level buttons open: " + string.Join(", ", ui.levelBtns.Where(b => b.interactable).Select(b => b.gameObject.name)));
        }
        GameManager_Controller gM = Object.FindObjectOfType<GameManager_Controller>();
        if (gM != null)
        {
            Console.WriteLine("level and enemies: " + string.Join(", ", Object.sceneObjects.Where(go => go.name.EndsWith("(Clone)")).Select(go => go.name)));
            Console.WriteLine($"player at {gM.player.transform.position}, camera target: {Object.FindObjectOfType<CameraFollow>().target?.gameObject.name ?? "none"}");
        }
    }
}
