// Stand-in for the Unity player (Unity cannot be had here): lays out scene 0 in code, as no engine scene
// can be written, hands Combiner its serialized fields, sends Awake and Start, then one Update a frame.
// Each console line is one frame: a tile's name (A1..D4) clicks that tile, R clicks the restart button.
using System;
using System.Diagnostics;
using System.Reflection;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Player
{
    public static string[] tiles = { "A1", "A2", "A3", "A4", "B1", "B2", "B3", "B4", "C1", "C2", "C3", "C4", "D1", "D2", "D3", "D4" };

    static void Main()
    {
        LoadGame();
        Print();
        Stopwatch clock = Stopwatch.StartNew();
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            float deltaTime = (float)clock.Elapsed.TotalSeconds;
            clock.Restart();
            Frame(line, deltaTime);
            Print();
        }
    }

    //Registers the build's one scene and loads it
    public static void LoadGame()
    {
        SceneManager.scenesInBuild = new Action[] { LayOutScene };
        SceneManager.LoadScene(0);
    }

    //Scene 0: the objects Combiner looks up by name, its serialized fields, and the Combiner itself
    static void LayOutScene()
    {
        foreach (string tile in tiles)
        {
            GameObject button = new GameObject(tile);
            button.AddComponent(typeof(Button));
            button.AddComponent(typeof(Image));
            new GameObject(tile + "Text").AddComponent(typeof(TMP_Text));
        }

        Component combiner = new GameObject("Combiner").AddComponent(typeof(Combiner));
        foreach (FieldInfo field in typeof(Combiner).GetFields(BindingFlags.Instance | BindingFlags.NonPublic))
        {
            if (field.IsDefined(typeof(SerializeField)))
            {
                field.SetValue(combiner, new GameObject(field.Name).AddComponent(field.FieldType));
            }
        }
        combiner.SendMessage("Awake");
        combiner.SendMessage("Start");
    }

    //One frame: the line's click, if its button is enabled, then Update
    public static void Frame(string line, float deltaTime)
    {
        string name = line.Trim().ToUpper();
        if (name == "R")
        {
            name = "restartbutton";
        }
        GameObject clicked = GameObject.Find(name);
        Button button = clicked == null ? null : clicked.GetComponent<Button>();
        if (button != null && button.enabled)
        {
            button.onClick.Invoke();
        }

        Time.deltaTime = deltaTime;
        GameObject.Find("Combiner").GetComponent<Combiner>().SendMessage("Update");
    }

    public static string Text(string name)
    {
        return GameObject.Find(name).GetComponent<TMP_Text>().text;
    }

    static string ColorName(Color color)
    {
        return color.Equals(Color.red) ? "red" : color.Equals(Color.green) ? "green" : color.Equals(Color.blue) ? "blue" : "?";
    }

    static void Print()
    {
        Console.WriteLine("Time: {0}  Points: {1}  {2}", Text("timetext"), Text("pointstext"), Text("highscoretext"));
        Console.WriteLine(Text("selectiontext"));
        for (int i = 0; i < tiles.Length; i++)
        {
            Console.Write("{0}:{1} {2,-6}", tiles[i], Text(tiles[i] + "Text"), ColorName(GameObject.Find(tiles[i]).GetComponent<Image>().color));
            if (i % 4 == 3)
            {
                Console.WriteLine();
            }
        }
        if (GameObject.Find("gameovertext").GetComponent<Canvas>().enabled)
        {
            Console.WriteLine("GAME OVER");
        }
        Console.WriteLine();
    }
}
