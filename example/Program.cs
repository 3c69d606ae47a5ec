using System;
using System.Globalization;
using System.Linq;
using System.Reflection;

using UnityEngine;

using Object = UnityEngine.Object;

/// <summary>
/// Does the host's part, which Unity does in the game: builds the level read from standard input, runs
/// frames with the keys and mouse of each run line, and prints what the screen would show.
/// </summary>
public static class Program
{
    // The example's own tuning of PlayerMovement's serialized fields.
    private static readonly (string, object)[] Tuning =
    {
        ("_lateralAccelerationCurve", AnimationCurve.Linear(0f, 0f, 1f, 1f)),
        ("_lateralAcceleration", 40f),
        ("_laterelDeceleration", 40f),
        ("_airControlAccelerationMulitplier", 0.5f),
        ("_airControlDecelerationMulitplier", 0.25f),
        ("_turningAccelerationMultiplier", 1f),
        ("_maxLateralVelocity", 8f),
        ("_gravityMultiplier", 2f),
        ("_terminalVelocity", 30f),
        ("_jumpCurve", AnimationCurve.Linear(0f, 0f, 1f, 1f)),
        ("_jumpDuration", 0.3f),
        ("_jumpAcceleration", 60f),
        ("_groundedGracePeriod", 0.1f),
        ("_climbingVelocity", 4f),
        ("_wallJumpDecelerationGracePeriod", 0.3f)
    };

    public static void Main()
    {
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        string[] lines = Console.In.ReadToEnd().Split('\n', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries);
        Load(lines.Where(line => !line.StartsWith("run")).ToArray());
        foreach (Block block in Object.FindObjectsOfType<Block>())
        {
            Console.WriteLine("block at " + block.transform.position + " scale " + block.transform.localScale);
        }

        foreach (string line in lines.Where(line => line.StartsWith("run")))
        {
            Run(line);
            Console.WriteLine(Status());
        }
    }

    /// <summary>
    /// Registers the level as the scene that Water reloads, and loads it.
    /// </summary>
    public static void Load(string[] level)
    {
        Engine.Load("Level", () => Build(level));
    }

    private static void Build(string[] level)
    {
        foreach (string[] words in level.Select(line => line.Split(' ', StringSplitOptions.RemoveEmptyEntries)))
        {
            float[] n = words.Skip(1).Select(word => float.Parse(word, CultureInfo.InvariantCulture)).ToArray();
            GameObject item = new GameObject();
            // Water gives only its height.
            item.transform.position = n.Length > 2 ? new Vector3(n[0], n[1], n[2]) : new Vector3(0f, n[0], 0f);
            BoxCollider box = item.AddComponent<BoxCollider>();
            if (words[0] == "block")
            {
                item.layer = (int)Layer.Block;
                item.transform.localScale = new Vector3(n[3], n[4], n[5]);
                item.AddComponent<Block>();
                // As the editor does for a selected block.
                item.SendMessage("OnDrawGizmosSelected");
            }
            else if (words[0] == "water")
            {
                item.layer = (int)Layer.Water;
                box.isTrigger = true;
                box.center = new Vector3(0f, -50f, 0f);
                box.size = new Vector3(1000f, 100f, 1000f);
                Set(item.AddComponent<Water>(), "_riseSpeed", n[1]);
            }
            else if (words[0] == "goal")
            {
                box.isTrigger = true;
                item.AddComponent<Goal>();
            }
            else if (words[0] == "player")
            {
                item.layer = (int)Layer.Player;
                box.center = new Vector3(0f, 1f, 0f);
                box.size = new Vector3(1f, 2f, 1f);
                item.AddComponent<Rigidbody>();
                PlayerMovement movement = item.AddComponent<PlayerMovement>();
                foreach ((string field, object value) in Tuning)
                {
                    Set(movement, field, value);
                }

                item.AddComponent<PlayerInput>();
                new GameObject().AddComponent<MouseLook>().characterRoot = item.transform;
            }
        }

        GameObject timer = new GameObject();
        TextMesh display = timer.AddComponent<TextMesh>();
        display.text = LevelTimer.GetTimeString(0f);
        Set(timer.AddComponent<LevelTimer>(), "_timeDisplay", display);
    }

    // As Unity fills a serialized field.
    private static void Set(object component, string field, object value)
    {
        component.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(component, value);
    }

    /// <summary>
    /// "run N [W] [A] [S] [D] [Space] [click] [esc] [mouse DX DY]": N frames with those keys held and the mouse
    /// moving DX, DY each frame; click and esc press in the first of them.
    /// </summary>
    public static void Run(string line)
    {
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        int mouse = Array.IndexOf(words, "mouse");
        Vector2 delta = mouse < 0 ? new Vector2(0f, 0f) : new Vector2(
            float.Parse(words[mouse + 1], CultureInfo.InvariantCulture), float.Parse(words[mouse + 2], CultureInfo.InvariantCulture));
        KeyCode[] keys = Enum.GetValues<KeyCode>().Where(key => words.Contains(key.ToString())).ToArray();
        for (int i = 0; i < int.Parse(words[1]); i++)
        {
            bool first = i == 0;
            Engine.Step(first && words.Contains("esc") ? keys.Append(KeyCode.Escape).ToArray() : keys, first && words.Contains("click"), delta);
        }
    }

    public static string Status()
    {
        Transform player = Object.FindObjectsOfType<PlayerMovement>()[0].transform;
        float pitch = Object.FindObjectsOfType<MouseLook>()[0].transform.localRotation.eulerAngles.x;
        return
            $"time {Time.time:0.00} position {player.position} velocity {player.GetComponent<Rigidbody>().velocity} " +
            $"yaw {player.rotation.eulerAngles.y:0.0} pitch {(pitch > 180f ? pitch - 360f : pitch):0.0} cursor {Cursor.lockState} " +
            $"water {SingletonBehaviour<Water>.Instance.transform.position.y:0.00} timer {SingletonBehaviour<LevelTimer>.Instance.GetComponent<TextMesh>().text} " +
            $"goal {(Object.FindObjectsOfType<Goal>().Length > 0 ? "stands" : "gone")}";
    }
}
