// The host's part: puts the game's start in a scene and runs frames of 1/60 s on the engine
// stand-in, taking one typed command a line from standard input.
using System;
using System.Globalization;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

// Each simulated frame advances 1/60 s, and wait turns seconds into a count of these frames.
const float FrameTime = 1f / 60f;

// Nothing else is put in the scene here, so the game only sets itself up from GameStart once a
// command runs frames.
new GameObject("GameStart").AddComponent<GameStart>();
Console.WriteLine("commands: frames N | wait SECONDS | click NAME | key KEY | mouse | trigger A B | collide A B | exit A B | move NAME X Y Z | show | show NAME | quit");

string line;
// The loop ends at the end of input, when ReadLine gives null, or on quit.
while ((line = Console.ReadLine()) != null)
{
    // RemoveEmptyEntries lets words be separated by any number of spaces, and a blank line gives
    // no words and is skipped.
    string[] words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
    if (words.Length == 0)
    {
        continue;
    }
    try
    {
        switch (words[0])
        {
            case "frames":
                RunFrames(int.Parse(words[1]));
                break;
            case "wait":
                // For 0.5 s, 0.5 / (1/60) is 30, less 0.001 is 29.999, and Ceiling gives 30
                // frames. The 0.001 stops float error just above a whole number, such as 60.000004
                // for one second, from adding a frame.
                RunFrames((int)Math.Ceiling(Number(words[1]) / FrameTime - 0.001f));
                break;
            case "click":
                // One frame runs whether or not the click found its object, so the effects of a
                // click show before the next command.
                Console.WriteLine(EventSystem.current.Click(words[1]) ? "clicked " + words[1] : "no active object " + words[1]);
                RunFrames(1);
                break;
            // A press is read in Update and acted on in a later FixedUpdate. A physics step is
            // longer than a frame, so the frames after the press must add up to one step.
            case "key":
                // Parsing ignores case, so "space" matches KeyCode.Space, and an unknown key name
                // throws ArgumentException, which the catch below reports.
                EngineLoop.PressKey(Enum.Parse<KeyCode>(words[1], true));
                RunFrames(PressFrames());
                break;
            case "mouse":
                EngineLoop.PressMouse(0);
                RunFrames(PressFrames());
                break;
            case "trigger":
                // The contact commands, like move, run no frame, so their effects appear only
                // after a later frames, wait, click, key or mouse command.
                EngineLoop.Contact(Find(words[1]), Find(words[2]), "OnTriggerEnter");
                break;
            case "collide":
                EngineLoop.Contact(Find(words[1]), Find(words[2]), "OnCollisionEnter");
                break;
            case "exit":
                EngineLoop.Contact(Find(words[1]), Find(words[2]), "OnTriggerExit");
                break;
            case "move":
                // The position is set directly, with no physics step between.
                Find(words[1]).transform.position = new Vector3(Number(words[2]), Number(words[3]), Number(words[4]));
                break;
            case "show":
                if (words.Length > 1)
                {
                    ShowObject(Find(words[1]));
                }
                else
                {
                    ShowScreen();
                }
                break;
            case "quit":
                // Returning from the top-level statements ends the program.
                return;
            default:
                Console.WriteLine("unknown command: " + words[0]);
                break;
        }
    }
    catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException || e is ArgumentException)
    {
        // A missing word gives IndexOutOfRangeException, a bad number FormatException and an
        // unknown object or key ArgumentException. Other exceptions are not caught here and end
        // the loop.
        Console.WriteLine("bad command: " + e.Message);
    }
}

static float Number(string text)
{
    // The invariant culture makes "1.5" parse with a dot whatever the machine's locale.
    return float.Parse(text, CultureInfo.InvariantCulture);
}

static void RunFrames(int count)
{
    for (int i = 0; i < count; i++)
    {
        EngineLoop.Frame(FrameTime);
    }
}

// If Time.fixedDeltaTime is 0.02, 0.02 / (1/60) is 1.2, Ceiling gives 2 and the press runs 3
// frames: the frame that reads it plus two that cover a physics step.
static int PressFrames() => 1 + (int)Math.Ceiling(Time.fixedDeltaTime / FrameTime);

static GameObject Find(string name)
{
    // GameObject.Find returns only active objects, and throwing here sends a missing name to the
    // catch as "bad command: no active object NAME".
    GameObject go = GameObject.Find(name);
    if (go == null)
    {
        throw new ArgumentException("no active object " + name);
    }
    return go;
}

// Each active panel under the UI canvas with its active texts, then the sounds playing.
static void ShowScreen()
{
    // Only direct children of the canvas count as panels, and activeSelf looks at each panel's own
    // flag, not at its parents'.
    Transform canvas = GameObject.Find("UICamera/Canvas").transform;
    for (int i = 0; i < canvas.childCount; i++)
    {
        Transform panel = canvas.GetChild(i);
        if (panel.gameObject.activeSelf)
        {
            Console.WriteLine(panel.name);
            ShowTexts(panel, "");
        }
    }
    // This is the object that ZALTARIOAudioManager creates on first use, so before any sound has
    // played there is nothing to list.
    GameObject audio = GameObject.Find("AudioManager");
    if (audio != null)
    {
        foreach (AudioSource source in audio.GetComponents<AudioSource>())
        {
            if (source.isPlaying && source.clip != null)
            {
                Console.WriteLine("sound " + source.clip.name + (source.loop ? " (loop)" : ""));
            }
        }
    }
    // A timeScale of 0 shows that scaled time is stopped.
    Console.WriteLine("timeScale " + Time.timeScale);
}

// The path gathers names with "/", so a Text on "Score" under "Top" prints as "  Top/Score: ...".
// An inactive child is skipped together with everything under it.
static void ShowTexts(Transform parent, string path)
{
    for (int i = 0; i < parent.childCount; i++)
    {
        Transform child = parent.GetChild(i);
        if (!child.gameObject.activeSelf)
        {
            continue;
        }
        Text text = child.GetComponent<Text>();
        if (text != null)
        {
            Console.WriteLine("  " + path + child.name + ": " + text.text);
        }
        ShowTexts(child, path + child.name + "/");
    }
}

static void ShowObject(GameObject go)
{
    Console.WriteLine(go.name + " position " + go.transform.position);
    Rigidbody body = go.GetComponent<Rigidbody>();
    if (body != null)
    {
        Console.WriteLine("  velocity " + body.velocity);
    }
    Animator animator = go.GetComponent<Animator>();
    // When the object has no Animator of its own, only its first child is searched.
    if (animator == null && go.transform.childCount > 0)
    {
        animator = go.transform.GetChild(0).GetComponent<Animator>();
    }
    if (animator != null)
    {
        Console.WriteLine("  animator " + animator.GetCurrentAnimatorStateInfo(0));
    }
}
