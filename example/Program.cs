// The host's part: scene "Main" as Unity's scene file and inspector would hold it, and one run
// played as a player would, printing what the game shows.
using System;
using System.Reflection;
using GooglePlayGames;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.SocialPlatforms;
using UnityEngine.UI;

/// <summary>
/// Builds scene "Main" for the stub engine and gives the host its controls. Launch starts a fresh
/// run, Hold and Click stand in for the player's input, and Field and Text read back what the
/// rocket's Control and the UI show. The tests reuse these helpers, so every Find in Main and in
/// the tests depends on the object names used here.
/// </summary>
public static class Program
{
    /// <summary>
    /// Sets the tag and a world position at z 0 on the new object. A null parent leaves
    /// transform.parent null, so the object becomes a root. Creating the object also registers it
    /// with the engine, so from then on it takes part in frames and in Find.
    /// </summary>
    static GameObject Obj(string name, GameObject parent = null, string tag = "Untagged", float x = 0, float y = 0)
    {
        var o = new GameObject(name) { tag = tag };
        o.transform.parent = parent?.transform;
        o.transform.position = new Vector3(x, y, 0);
        return o;
    }

    /// <summary>
    /// Runs on each LoadScene("Main"), including on Restart, after the engine's objects and
    /// coroutines are cleared. Each load therefore gets new behaviours that have not started yet.
    /// </summary>
    public static void BuildMain()
    {
        var canvas = Obj("Canvas");
        canvas.AddComponent<RocketUpdate>();
        canvas.AddComponent<Reklam>();
        Obj("Skor", canvas).AddComponent<Text>();
        Obj("Mtext", canvas).AddComponent<Text>();
        Obj("Gasoline_Meter", canvas).AddComponent<Image>();
        var ucu = Obj("GasolineUcu", canvas, y: -4);
        var yandin = Obj("YandinPanel", canvas);
        // The panel is inactive here, so Find misses it and its children, and their behaviours get
        // no Start or Update until the panel is activated.
        yandin.SetActive(false);
        Obj("Restart", yandin).AddComponent<Button>();
        Obj("highScore", yandin).AddComponent<Text>();
        Obj("CrScore", yandin).AddComponent<Text>();
        var htp = Obj("HowtoPlayPAnel", canvas);
        htp.SetActive(false);
        Obj("HTPAciklama", htp).AddComponent<Text>();
        var eng = Obj("ENG", htp);
        eng.AddComponent<Button>();
        eng.AddComponent<AciklamaENG>();
        var tr = Obj("TR", htp);
        tr.AddComponent<Button>();
        tr.AddComponent<AciklamaTR>();
        var kapat = Obj("Close", htp);
        kapat.AddComponent<Button>();
        kapat.AddComponent<CloseHTP>();

        // A gravity scale of 0 stops the engine's fall of 9.81 × scale / 60 per frame from moving
        // this body.
        var gasoline = Obj("gasoline", tag: "Gasoline", y: 100);
        gasoline.AddComponent<Rigidbody2D>().gravityScale = 0;
        gasoline.AddComponent<BoxCollider2D>();
        Obj("Donus", tag: "donus", x: 2, y: 6).AddComponent<BoxCollider2D>();
        Obj("Meteor", tag: "meteor", y: 20).AddComponent<BoxCollider2D>();
        var camera = Obj("Main Camera");
        camera.transform.position = new Vector3(0, 0, -10);
        camera.AddComponent<Camera>();

        var rocket = Obj("Rocket");
        rocket.AddComponent<Rigidbody2D>().gravityScale = 0;
        rocket.AddComponent<BoxCollider2D>();
        rocket.AddComponent<ParticleSystem>();
        rocket.AddComponent<AudioSource>();
        rocket.AddComponent<SpriteRenderer>().sprite = new Sprite();
        rocket.AddComponent<AchUnlock>();
        Obj("Exp", rocket).AddComponent<Animator>();
        // These links stand in for the inspector. Control itself is reached later through
        // Find("Rocket").
        var control = rocket.AddComponent<Control>();
        control.Mcamera = camera.GetComponent<Camera>();
        control.yandinpanel = yandin;
        control.gasolineucu = ucu;
        control.HTPpanel = htp;
    }

    /// <summary>A new launch: nothing saved, scene "Main" loaded.</summary>
    public static void Launch()
    {
        // PlayerPrefs is static and outlives scene loads. Clearing it makes this a first launch,
        // with no saved capacity, high score or coins.
        PlayerPrefs.DeleteAll();
        SceneManager.builders["Main"] = BuildMain;
        SceneManager.LoadScene("Main");
    }

    /// <summary>Holds one touch at height y for the given frames, from Began to Ended.</summary>
    public static void Hold(float y, int frames)
    {
        for (int i = 0; i < frames; i++)
        {
            // With frames == 1, the only frame is Began and no Ended is ever sent, because the
            // first test wins. With 2 frames, the touch goes Began, then Ended.
            var phase = i == 0 ? TouchPhase.Began : i == frames - 1 ? TouchPhase.Ended : TouchPhase.Stationary;
            Input.touches = new[] { new Touch { position = new Vector2(500, y), phase = phase } };
            Engine.Frames(1);
        }
        Input.touches = new Touch[0];
    }

    /// <summary>
    /// Find skips inactive objects, so clicking a button on a hidden panel throws a
    /// NullReferenceException.
    /// </summary>
    public static void Click(string button) => GameObject.Find(button).GetComponent<Button>().onClick.Invoke();

    /// <summary>Reads one of the rocket's private fields, which the game shows only through its effects.</summary>
    public static object Field(string name) => typeof(Control).GetField(name, BindingFlags.Instance | BindingFlags.NonPublic)
        .GetValue(GameObject.Find("Rocket").GetComponent<Control>());

    public static string Text(string name) => GameObject.Find(name).GetComponent<Text>().text;
    static Vector3 At(string name) => GameObject.Find(name).transform.position;

    static void Achievements() => Console.WriteLine("   achievements: " + string.Join(", ", Social.reported.Keys)
        + "; steps: " + string.Join(", ", PlayGamesPlatform.Instance.steps));

    public static void Main()
    {
        Launch();
        Engine.Frames(2);
        // The null-conditional prints an empty value while the panel is inactive, because Find
        // then returns null.
        Console.WriteLine("1. how-to-play panel open: " + GameObject.Find("HowtoPlayPAnel")?.activeSelf);
        Click("ENG");
        Console.WriteLine("   ENG: " + Text("HTPAciklama"));
        Click("TR");
        Console.WriteLine("   TR: " + Text("HTPAciklama"));
        Click("Close");
        Console.WriteLine("   after close, open: " + (GameObject.Find("HowtoPlayPAnel") != null));

        // y 500 is below the middle of the stub's 1920-pixel screen. The tests expect such a touch
        // to thrust and burn fuel.
        Hold(500, 60);
        Console.WriteLine($"2. {Text("Skor")}, fuel {Field("benzin")}, meter {GameObject.Find("Gasoline_Meter").GetComponent<Image>().fillAmount}, pointer x {At("GasolineUcu").x}");

        var donus = GameObject.Find("Donus");
        // The stub detects no contacts, so the trigger is delivered straight to the rocket's
        // handler through SendMessage.
        GameObject.Find("Rocket").SendMessage("OnTriggerEnter2D", donus.GetComponent<Collider2D>());
        Engine.Frames(30);
        Console.WriteLine($"3. direction {Field("yon")}, angle {GameObject.Find("Rocket").transform.eulerAngles.z}, turn point at ({At("Donus").x}, {At("Donus").y})");
        Achievements();

        Hold(500, 60);
        GameObject.Find("Rocket").SendMessage("OnTriggerEnter2D", GameObject.Find("gasoline").GetComponent<Collider2D>());
        Console.WriteLine($"4. fuel {Field("benzin")}, pickup at ({At("gasoline").x}, {At("gasoline").y})");

        GameObject.Find("Rocket").SendMessage("OnCollisionEnter2D", new Collision2D { gameObject = GameObject.Find("Meteor") });
        // The tests find the crash panel still hidden 60 frames after a meteor hit and shown at
        // 62, so 62 frames is enough for its texts to be printed.
        Engine.Frames(62);
        Console.WriteLine($"5. {Text("highScore")}; {Text("CrScore")}; coins {PlayerPrefs.GetInt("para")}, ads shown {GameObject.Find("Canvas").GetComponent<Reklam>().shown}");
        Achievements();

        Click("Restart");
        Engine.Frames(1);
        Console.WriteLine($"6. crash panel open: {GameObject.Find("YandinPanel") != null}, how-to-play open: {GameObject.Find("HowtoPlayPAnel") != null}, high score kept: {PlayerPrefs.GetInt("HighScore")}");
    }
}
