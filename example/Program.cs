// The console host: loads the Menu scene and runs frames at 60 a second, playing the commands read
// from standard input, one a line: tap X Y, wait S, click close|nextLevel|home.
using System;
using System.Globalization;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Object = UnityEngine.Object;

// Top-level statements drive the engine's frame loop by hand. A sceneLoaded handler prints each
// loaded scene and the screen point of every active block, so a user knows where to tap. Each
// non-blank input line then becomes a tap, a timed run or a win-panel click. A status line built
// from GameManager, tips and the win panel follows each of these lines.
const float step = 1f / 60;

SceneManager.sceneLoaded += (scene, mode) =>
{
    Console.WriteLine("scene " + scene.name + " loaded");
    foreach (block piece in Object.FindObjectsOfType<block>())
    {
        Vector3 point = Camera.main.WorldToScreenPoint(piece.transform.position);
        Console.WriteLine($"piece {piece.name} tag {piece.tag} at {point.x:0} {point.y:0}");
    }
};
SceneManager.LoadScene("Menu");
// LoadScene only records the scene; this frame completes the load, building Menu and firing the
// handler, before any command is read.
Engine.Frame(step);
for (string line; (line = Console.ReadLine()) != null;)
{
    string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
    if (words.Length == 0)
    {
        continue;
    }

    Console.WriteLine("> " + line);
    if (words[0] == "tap")
    {
        Engine.Tap(number(words[1]), number(words[2]));
        Engine.Frame(step);
        // Input.mousePosition still holds the tapped point after the frame, so this ray reports
        // what the tap could have hit.
        if (Physics.Raycast(Camera.main.ScreenPointToRay(Input.mousePosition), out RaycastHit hit))
        {
            Console.WriteLine($"hit {hit.collider.name}, rotation {hit.collider.transform.rotation}");
        }
    }
    else if (words[0] == "wait")
    {
        Engine.Run(number(words[1]), step);
    }
    else if (words[0] == "click")
    {
        // The event system's part: only a button that is shown takes a click.
        Transform button = winPanel()?.Find(words[1] == "close" ? "Image/close" : words[1]);
        if (button != null && button.gameObject.activeInHierarchy)
        {
            button.GetComponent<Button>().onClick.Invoke();
            Engine.Frame(step);
        }
        else
        {
            Console.WriteLine("no " + words[1] + " button is shown");
        }
    }
    else
    {
        Console.WriteLine("unknown command");
    }

    GameManager manager = GameManager.instance;
    string hint = tips.instance == null ? "-" : tips.instance.tipsBg.sprite.name;
    Transform panel = winPanel();
    bool open = panel != null && panel.gameObject.activeSelf;
    Console.WriteLine($"[{SceneManager.GetActiveScene().name}] level {(GameManager.Wan) manager.curLevel}, Index {manager.Index}, "
        + $"game over {manager.isGameOver}, hint {hint}, win panel {(open ? "open" : "closed")}");
}

// Menu has no Canvas, so there this gives null and the status reads closed.
static Transform winPanel() => GameObject.Find("Canvas")?.transform.Find("gameWin");

static float number(string word) => float.Parse(word, CultureInfo.InvariantCulture);
