// The host: does Unity's part. It builds the title and in-game scenes, runs the loop and takes typed input from stdin:
// a Button's name clicks it, "key NAME" presses a key for a frame, "hold NAME" / "release NAME" keeps a key or mouse
// button down, "axis NAME VALUE" keeps an axis; after each line it prints what the screen shows. Quit ends it.
using System;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Program
{
    public static void Main(string[] args)
    {
        Engine.Reset();
        Engine.RegisterScene("Main", () =>
        {
            Mainmanager main = TitleScene.Build(args.Contains("--display"));
            // the intro animation (an asset) ends by showing the logo, the buttons and the music
            DG.Tweening.DOVirtual.DelayedCall(2f, () =>
            {
                if (!main.Black.activeSelf) return;
                main.Black.SetActive(false);
                main.logo.SetActive(true);
                main.btn.SetActive(true);
                main.bgm.GetComponent<AudioSource>().Play();
            });
        });
        Engine.RegisterScene("Ingame", () =>
        {
            IngameScene.Build(StartManager.Instance.stage, charmanager.Instance.charcount);
            IngameScene.Wake();
        });
        Engine.SetMouse(new Vector3(1700, 1000, 0));   // the cursor over the field, toward the spawn
        SceneManager.LoadScene("Main");
        string scene = null;
        for (string line = ""; line != null && !Engine.QuitRequested; line = Console.ReadLine())
        {
            line = line.Trim();
            string[] words = line.Split(' ');
            if (words.Length == 2 && (words[0] == "key" || words[0] == "hold" || words[0] == "release"))
            {
                if (!Enum.TryParse(words[1], true, out KeyCode key)) Console.WriteLine("no such key: " + words[1]);
                else if (words[0] == "key") Engine.Press(key);
                else Engine.Hold(key, words[0] == "hold");
            }
            else if (words.Length == 3 && words[0] == "axis" && float.TryParse(words[2], out float value))
                Engine.SetAxis(words[1], value);
            else if (line.Length > 0)
            {
                Button b = UnityEngine.Object.FindObjectsOfType<Button>().FirstOrDefault(x => x.name == line);
                if (b == null || !Engine.Click(b)) Console.WriteLine("no active, interactable button: " + line);
            }
            Engine.Run(3f);
            if (SceneManager.GetActiveScene().name != scene)
            {
                scene = SceneManager.GetActiveScene().name;
                Console.WriteLine("== scene " + scene);
            }
            Print();
        }
    }

    // The active texts, then the active buttons (those that can't be clicked in brackets).
    static void Print()
    {
        var texts = UnityEngine.Object.FindObjectsOfType<TextMeshProUGUI>().Where(t => t.text != "" && t.color.a > 0).Select(t => t.text);
        Console.WriteLine("texts: " + string.Join(" | ", texts));
        var buttons = UnityEngine.Object.FindObjectsOfType<Button>().Select(b => b.interactable ? b.name : "[" + b.name + "]");
        Console.WriteLine("buttons: " + string.Join(" ", buttons));
    }
}
