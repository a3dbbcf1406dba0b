/*
 * Runs the game in the stub engine and checks its rules through what they change: component state,
 * UI text, PlayerPrefs, the achievement recorders and, by reflection, the rocket's private fields.
 * Each test steps frames with Engine.Frames and Program.Hold, and delivers contacts with
 * SendMessage because the stub detects none. The assembly attribute turns off parallel runs,
 * because the engine's objects, PlayerPrefs and the recorders are static and shared by all tests.
 */
using GooglePlayGames;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class GameTests
{
    /// <summary>
    /// xUnit creates a new instance for each test, so this runs before every one. Launch clears
    /// PlayerPrefs, objects and coroutines, but the achievement recorders keep their entries unless
    /// they are cleared here.
    /// </summary>
    public GameTests()
    {
        Program.Launch();
        Social.reported.Clear();
        PlayGamesPlatform.Instance.steps.Clear();
    }

    static GameObject Rocket => GameObject.Find("Rocket");
    static Rigidbody2D Rb => Rocket.GetComponent<Rigidbody2D>();
    static float Meter => GameObject.Find("Gasoline_Meter").GetComponent<Image>().fillAmount;
    static void Trigger(string name) => Rocket.SendMessage("OnTriggerEnter2D", GameObject.Find(name).GetComponent<Collider2D>());
    static void Hit(string name) => Rocket.SendMessage("OnCollisionEnter2D", new Collision2D { gameObject = GameObject.Find(name) });

    /// <summary>
    /// The tests expect one frame at x 3.4 to end the run. Since score is height plus 5, y 0 gives
    /// a score of 5.
    /// </summary>
    static void LeaveRoute(float y = 0)
    {
        Rocket.transform.position = new Vector3(3.4f, y, 0);
        Engine.Frames(1);
    }

    [Fact]
    public void FirstLaunchSavesCapacityOpensHowToPlayAndZeroHighScore()
    {
        Engine.Frames(1);
        Assert.Equal(100, PlayerPrefs.GetInt("benzin"));
        Assert.Equal(0, PlayerPrefs.GetInt("HighScore"));
        Assert.NotNull(GameObject.Find("HowtoPlayPAnel"));
        Program.Hold(500, 1);
        // One held frame burns 0.1 of 100, so 99.9 / 100 = 0.999, compared to 4 decimals.
        Assert.Equal(0.999f, Meter, 4);
    }

    [Fact]
    public void LaterLaunchUsesSavedCapacityAndKeepsPanelClosed()
    {
        // These are set after Launch but before the first frame, so they are already saved when
        // Start runs.
        PlayerPrefs.SetInt("benzin", 200);
        PlayerPrefs.SetInt("HTP", 1);
        PlayerPrefs.SetInt("HighScore", 42);
        Engine.Frames(1);
        Assert.Null(GameObject.Find("HowtoPlayPAnel"));
        Assert.Equal(42, PlayerPrefs.GetInt("HighScore"));
        Program.Hold(500, 1);
        // The same 0.1 burn against a saved capacity of 200 gives 199.9 / 200 = 0.9995.
        Assert.Equal(199.9f / 200, Meter, 4);
    }

    [Fact]
    public void HowToPlayButtonsWriteTheirTextAndCloseHidesPanel()
    {
        Engine.Frames(2);
        Program.Click("ENG");
        Assert.StartsWith("You are a captain", Program.Text("HTPAciklama"));
        Program.Click("TR");
        Assert.StartsWith("Aşağıdaki roketin", Program.Text("HTPAciklama"));
        Program.Click("Close");
        Assert.Null(GameObject.Find("HowtoPlayPAnel"));
    }

    [Fact]
    public void LowerHalfTouchThrustsBurnsFuelAndTiltsOnce()
    {
        Engine.Frames(1);
        Program.Hold(500, 2);
        Assert.Equal(2, Rb.gravityScale);
        Assert.Equal(1.5f, Rb.velocity.x);
        Assert.Equal(5f, Rb.velocity.y);
        // Two held frames take the meter to 0.998. The pointer's expected x of -0.006 is three
        // times the 0.002 lost.
        Assert.Equal(0.998f, Meter, 4);
        Assert.Equal(-0.006f, GameObject.Find("GasolineUcu").transform.position.x, 4);
        Assert.Null(GameObject.Find("Mtext"));
        Assert.False(Rocket.GetComponent<ParticleSystem>().isPlaying);
        Program.Hold(500, 40);
        // After 42 held frames the tilt is still -15, which shows it is applied once. The stub
        // does not wrap angles.
        Assert.Equal(-15, Rocket.transform.eulerAngles.z);
    }

    [Fact]
    public void UpperHalfTouchPlaysExhaustWithoutThrust()
    {
        Engine.Frames(1);
        // 1500 is above the middle of the 1920-pixel screen, unlike the 500 used elsewhere.
        Program.Hold(1500, 1);
        Assert.True(Rocket.GetComponent<ParticleSystem>().isPlaying);
        Assert.Equal(0, Rb.gravityScale);
        Assert.Equal(0, Rb.velocity.x);
        Assert.NotNull(GameObject.Find("Mtext"));
    }

    [Fact]
    public void NoTouchThrustsOnceFuelIsBelowZero()
    {
        PlayerPrefs.SetInt("benzin", 1);
        Engine.Frames(1);
        // With a capacity of 1 and a burn of 0.1 per held frame, eleven frames take the fuel to
        // about -0.1.
        Program.Hold(500, 11);
        Rb.velocity = new Vector2(0, 0);
        Program.Hold(500, 2);
        Assert.Equal(0, Rb.velocity.x);
        Assert.False(Rocket.GetComponent<ParticleSystem>().isPlaying);
        Program.Hold(500, 1);
        Assert.False(Rocket.GetComponent<ParticleSystem>().isPlaying);
    }

    [Fact]
    public void ScoreShowsBestHeightAndCameraFollowsUpwardOnly()
    {
        Engine.Frames(1);
        Program.Hold(500, 60);
        float top = 0, last = 0;
        // The camera must match the rocket's height on every frame while the rocket is above 0,
        // then stay at the last of those heights.
        while (Rocket.transform.position.y > 0)
        {
            last = Rocket.transform.position.y;
            top = System.Math.Max(top, last);
            Assert.Equal(last, GameObject.Find("Main Camera").transform.position.y);
            Engine.Frames(1);
        }
        Engine.Frames(10);
        Assert.Equal(last, GameObject.Find("Main Camera").transform.position.y);
        // Convert.ToInt32 rounds half to even, so a best height of 37.5 expects "Score :42".
        Assert.Equal("Score :" + System.Convert.ToInt32(top + 5), Program.Text("Skor"));
    }

    [Fact]
    public void TurnPointFlipsDirectionTurnsRocketAndMovesUp()
    {
        Engine.Frames(1);
        Trigger("Donus");
        Engine.Frames(30);
        var donus = GameObject.Find("Donus").transform;
        Assert.Equal(-1, Program.Field("yon"));
        // Thirty frames after the turn, the angle reads 30. The turn point has flipped its x scale
        // and moved from (2, 6) to x -2, at a height of 9 to 15.
        Assert.Equal(30, Rocket.transform.eulerAngles.z);
        Assert.Equal(-1, donus.localScale.x);
        Assert.Equal(-2, donus.position.x);
        Assert.InRange(donus.position.y, 9, 15);
        Assert.Equal(100, Social.reported["ACHIEVEMENT_ID_PLACEHOLDER_1"]);
    }

    [Fact]
    public void SecondTurnWithinASecondKeepsDirection()
    {
        Engine.Frames(1);
        Trigger("Donus");
        Engine.Frames(30);
        // This turn comes 30 frames after the first and is ignored. The next one, 30 frames later
        // again, is taken, so an ignored turn does not restart the wait.
        Trigger("Donus");
        Assert.Equal(-1, Program.Field("yon"));
        Engine.Frames(30);
        Trigger("Donus");
        Assert.Equal(1, Program.Field("yon"));
    }

    [Fact]
    public void FuelPickupAddsHundredAndMovesHigher()
    {
        Engine.Frames(1);
        Trigger("gasoline");
        var at = GameObject.Find("gasoline").transform.position;
        Assert.Equal(200f, Program.Field("benzin"));
        Assert.InRange(at.x, -1.5f, 1.5f);
        // The pickup starts at y 100, so it lands 75 to 129 higher. The second pickup repeats that
        // step from the new height.
        Assert.InRange(at.y, 175, 229);
        Trigger("gasoline");
        Assert.InRange(GameObject.Find("gasoline").transform.position.y, at.y + 75, at.y + 129);
    }

    [Fact]
    public void LeavingRouteEndsRunAndPaysOnce()
    {
        Engine.Frames(1);
        LeaveRoute();
        // The extra frames and touch check that the end pays out once: coins equal the score of 5,
        // and one ad is counted.
        Engine.Frames(5);
        Program.Hold(500, 1);
        Assert.Equal(0, Rb.gravityScale);
        Assert.Equal("High Score : 5", Program.Text("highScore"));
        Assert.Equal("Score : 5", Program.Text("CrScore"));
        Assert.Equal(5, PlayerPrefs.GetInt("HighScore"));
        Assert.Equal(5, PlayerPrefs.GetInt("para"));
        Assert.Equal(1, GameObject.Find("Canvas").GetComponent<Reklam>().shown);
    }

    /// <summary>
    /// Height 95 scores 100 and earns nothing. Height 300 scores 305 and earns ids 4 and 5. Height
    /// 600 scores 605 and earns 4, 5 and 6.
    /// </summary>
    [Theory]
    [InlineData(95, "")]
    [InlineData(300, "45")]
    [InlineData(600, "456")]
    public void ScoreAchievementsAreNestedOverHundred(float y, string ids)
    {
        Engine.Frames(1);
        LeaveRoute(y);
        Assert.Equal(ids.Length, Social.reported.Count);
        foreach (char id in ids)
            Assert.True(Social.reported.ContainsKey("ACHIEVEMENT_ID_PLACEHOLDER_" + id));
    }

    [Fact]
    public void HighScoreIsKeptWhenNotBeaten()
    {
        PlayerPrefs.SetInt("HighScore", 50);
        Engine.Frames(1);
        LeaveRoute();
        Assert.Equal("High Score : 50", Program.Text("highScore"));
        Assert.Equal("Score : 5", Program.Text("CrScore"));
        Assert.Equal(50, PlayerPrefs.GetInt("HighScore"));
    }

    [Fact]
    public void MeteorExplodesReportsAchievementsAndEndsRunAfterAnimation()
    {
        Engine.Frames(1);
        Hit("Meteor");
        var anim = Rocket.GetComponentInChildren<Animator>();
        Assert.True(anim.GetBool("ExpGecis2"));
        Assert.False(anim.GetBool("ExpGecis"));
        Assert.True(Social.reported.ContainsKey("ACHIEVEMENT_ID_PLACEHOLDER_2"));
        Assert.Equal(1, PlayGamesPlatform.Instance.steps["ACHIEVEMENT_ID_PLACEHOLDER_3"]);
        Assert.False(Rocket.GetComponent<AudioSource>().isPlaying);
        // Counting from the hit: the sprite is gone by frame 12, and the panel is hidden at frame
        // 60 but shown at 62, with the meteor flag reset.
        Program.Hold(500, 1);
        Assert.Equal(0, Rb.gravityScale);
        Engine.Frames(11);
        Assert.Null(Rocket.GetComponent<SpriteRenderer>().sprite);
        Engine.Frames(48);
        Assert.Null(GameObject.Find("YandinPanel"));
        Engine.Frames(2);
        Assert.NotNull(GameObject.Find("YandinPanel"));
        Assert.False(anim.GetBool("ExpGecis2"));
    }

    [Fact]
    public void OtherHitPlaysPlainExplosionAndSoundWhenOn()
    {
        // Sound depends on this saved value. In the meteor test, which does not set it, the audio
        // stays silent.
        PlayerPrefs.SetInt("ses", 1);
        Engine.Frames(1);
        Hit("Donus");
        var anim = Rocket.GetComponentInChildren<Animator>();
        Assert.True(anim.GetBool("ExpGecis"));
        Assert.False(anim.GetBool("ExpGecis2"));
        Assert.Empty(Social.reported);
        Assert.True(Rocket.GetComponent<AudioSource>().isPlaying);
    }

    [Fact]
    public void RestartKeepsHighScoreAndCoinsWithoutHowToPlay()
    {
        Engine.Frames(1);
        LeaveRoute();
        Program.Click("Restart");
        Engine.Frames(2);
        Assert.Null(GameObject.Find("YandinPanel"));
        Assert.Null(GameObject.Find("HowtoPlayPAnel"));
        Assert.NotNull(GameObject.Find("Mtext"));
        Assert.Equal(5, PlayerPrefs.GetInt("HighScore"));
        Assert.Equal(5, PlayerPrefs.GetInt("para"));
    }
}
