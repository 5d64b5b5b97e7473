// The host: does Unity's part for the title scene. It builds the scene, runs the loop and takes typed input from stdin:
// a Button's name clicks it, "key NAME" presses a key for a frame; after each line it prints what the screen shows.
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
        SceneManager.LoadScene("Main");
        string scene = null;
        for (string line = ""; line != null; line = Console.ReadLine())
        {
            line = line.Trim();
            if (line.StartsWith("key "))
            {
                if (Enum.TryParse(line.Substring(4), true, out KeyCode key)) Engine.Press(key);
                else Console.WriteLine("no such key: " + line.Substring(4));
            }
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
