// Plays the Unity engine's part for the robot scene: builds the objects that the scripts of src/ expect,
// sends them Awake, Start and Update, and turns a user's typing and button clicks into calls.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class RobotScene
{
    public readonly GameObject robot = new GameObject();
    public readonly MovementController movement;
    public readonly Settings settings;
    public readonly StatisticUpdater statistics;
    public readonly ButtonClicked buttons;
    public readonly WorldTransform world;
    public readonly List<GameObject> objects;
    public readonly Dictionary<string, InputField> inputs;
    public readonly Dictionary<string, Action> clicks;
    /// <summary>
    /// What the screen shows, by the name of its field.
    /// </summary>
    public readonly Dictionary<string, Func<object>> screen = new Dictionary<string, Func<object>>();

    public RobotScene()
    {
        movement = robot.AddComponent<MovementController>();
        settings = robot.AddComponent<Settings>();
        statistics = robot.AddComponent<StatisticUpdater>();
        var buttonObject = new GameObject();
        buttons = buttonObject.AddComponent<ButtonClicked>();
        buttons.robot = robot;
        objects = new List<GameObject> { robot, buttonObject, (movement.axis1 = new GameObject()), (movement.axis2 = new GameObject()),
            (movement.axis3 = new GameObject()), (movement.axis4 = new GameObject()), (movement.axis5 = new GameObject()),
            (movement.axis6 = new GameObject()), (movement.tcp = new GameObject()) };
        world = movement.axis6.AddComponent<WorldTransform>();
        foreach (MonoBehaviour script in new MonoBehaviour[] { settings, statistics, world })
        {
            foreach (var field in script.GetType().GetFields())
            {
                if (field.FieldType == typeof(Text) || field.FieldType == typeof(InputField) || field.FieldType == typeof(Image))
                {
                    field.SetValue(script, Activator.CreateInstance(field.FieldType));
                }
                var part = field.GetValue(script);
                if (part is Text text)
                {
                    screen[field.Name] = () => text.text;
                }
                else if (part is Image image)
                {
                    screen[field.Name] = () => image.color;
                }
                else if (script == world)
                {
                    screen[field.Name] = () => field.GetValue(world);
                }
            }
        }
        inputs = new Dictionary<string, InputField> { ["dataSet"] = settings.dataSetInput, ["cycle"] = settings.cycleInput,
            ["speed"] = settings.animationSpeedMultiplierInput, ["timePerStep"] = settings.animationTimePerStepInput,
            ["errorMultiplier"] = settings.errorMultiplierInput };
        clicks = new Dictionary<string, Action> { ["start"] = buttons.startNewCycle, ["pause"] = buttons.pauseCurrentCycle,
            ["reset"] = buttons.resetCurrentCycle, ["mean"] = buttons.resetMean };
        Time.time = 0f;
        send("Awake");
        send("Start");
    }

    public void send(string message)
    {
        foreach (var gameObject in objects)
        {
            gameObject.SendMessage(message);
        }
    }

    /// <summary>
    /// Runs one frame at the given scene time.
    /// </summary>
    public void frame(float time)
    {
        Time.deltaTime = time - Time.time;
        Time.time = time;
        send("Update");
    }

    /// <summary>
    /// One user action: an input field's name and the text typed into it (none empties it), or a
    /// button's name.
    /// </summary>
    public void act(string line)
    {
        var words = line.Trim().Split(' ', 2);
        if (inputs.TryGetValue(words[0], out var input))
        {
            input.text = words.Length > 1 ? words[1] : "";
        }
        else if (clicks.TryGetValue(words[0], out var click))
        {
            click();
        }
        else
        {
            Debug.Log("unknown action: " + line);
        }
    }
}
