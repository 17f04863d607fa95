using System.IO;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The engine stand-in is static state: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// The game through the example's own scenes and commands, from an empty save.
public class GameTests
{
    /// <summary>
    /// xUnit makes a new instance for each test, so each gets a fresh writer; SetOut sends every
    /// later console line into it, the stubs' lines too.
    /// </summary>
    readonly StringWriter console = new StringWriter();

    public GameTests()
    {
        // Clears the keys and rewrites the save file, so a missing key gives 0 from GetFloat and
        // the default from GetInt.
        PlayerPrefs.DeleteAll();
        System.Console.SetOut(console);
    }

    static void Run(params string[] commands)
    {
        foreach (string command in commands)
        {
            Example.Run(command);
        }
    }

    static T Get<T>(string name) => Example.Find(name).GetComponent<T>();
    static string Text(string name) => Get<TextMeshProUGUI>(name).text;
    static Vector3 Position(string name) => Example.Find(name).transform.position;
    static bool Exists(string name) => Engine.objects.Any(o => o.name == name);
    /// <summary>
    /// Gives pairs like "gold=0"; GetFloat also parses the whole numbers SetInt stored, so 350
    /// reads as 350.
    /// </summary>
    static string Saved(params string[] keys) => string.Join(" ", keys.Select(key => key + "=" + PlayerPrefs.GetFloat(key)));
    /// <summary>
    /// The trailing newline keeps "lose" from matching a "loseTheme" line.
    /// </summary>
    bool Played(string clip) => console.ToString().Contains("Sound: " + clip + "\n");
    /// <summary>
    /// The name from the last "Scene: " line that SceneManager.Load printed; Substring(7) drops
    /// that prefix.
    /// </summary>
    string Scene() => console.ToString().Split('\n').Last(line => line.StartsWith("Scene: ")).Substring(7);

    [Fact]
    public void TitleMenuContinuesWithASaveAndNewGameWipesIt()
    {
        PlayerPrefs.SetInt("level", 1);
        Example.Open("TitleScene");
        Run("click Continue");
        Assert.Equal("LevelSelect", Scene());
        Example.Open("TitleScene");
        Run("click Credits");
        // Build knows no "Credit" scene, but Load prints the name before building, so the load
        // still shows.
        Assert.Equal("Credit", Scene());
        bool quit = false;
        Application.quitting += () => quit = true;
        Example.Open("TitleScene");
        Run("click Quit");
        Assert.True(quit);
        Run("click New Game");
        Assert.Equal("LevelSelect", Scene());
        // -1 comes back only if the "level" key is gone.
        Assert.Equal(-1, PlayerPrefs.GetInt("level", -1));
    }

    [Fact]
    public void AtLevelZeroContinueAndLevelsTwoToFourAreLocked()
    {
        Example.Open("TitleScene");
        Run("click Continue");
        // With no save, GetInt gives level 0, and Continue is expected to stay on the title.
        Assert.Equal("TitleScene", Scene());
        Example.Open("LevelSelect");
        Run("click Level 2", "click Level 3", "click Level 4");
        Assert.Equal("LevelSelect", Scene());
    }

    [Fact]
    public void LevelButtonsUnlockBySavedLevelAndLoadTheirCutscenes()
    {
        PlayerPrefs.SetInt("level", 2);
        Example.Open("LevelSelect");
        Assert.True(Get<Button>("Level 3").interactable);
        Assert.False(Get<Button>("Level 4").interactable);
        PlayerPrefs.SetInt("level", 3);
        foreach ((string button, string cutscene) in new[] { ("1", ""), ("2", "1"), ("3", "2"), ("4", "3") })
        {
            Example.Open("LevelSelect");
            Run("click Level " + button);
            Assert.Equal("Cutscene" + cutscene, Scene());
        }
    }

    [Fact]
    public void ShopShowsGoldRerollsTheQuipAndSellsUpgrades()
    {
        PlayerPrefs.SetInt("gold", 350);
        Example.Open("Shop");
        Run("wait 0.1");
        Assert.Equal("Gold:350", Text("Gold"));
        string quip = Text("Quip");
        // The quip is picked at random and can repeat, so clicks go on, up to 100, until it
        // changes.
        for (int click = 0; click < 100 && Text("Quip") == quip; click++)
        {
            Run("click Quip");
        }
        Assert.NotEqual(quip, Text("Quip"));
        Run("click Damage", "click Health", "click Mana", "click Regen");
        Assert.True(Played("kaching"));
        // With the next test, where 99 and 49 fall short, spending exactly 350 pins the prices at
        // 100, 100, 100 and 50.
        Assert.Equal("Damage=5 health=50 mana=1 manaRegen=0.5 gold=0", Saved("Damage", "health", "mana", "manaRegen", "gold"));
        Assert.Equal("Gold:0", Text("Gold"));
        Run("click Back");
        Assert.Equal("TitleScene", Scene());
    }

    [Fact]
    public void AnUpgradeWithoutEnoughGoldBuzzesAndStoresNothing()
    {
        PlayerPrefs.SetInt("gold", 99);
        Example.Open("Shop");
        Run("click Damage", "click Health", "click Mana");
        PlayerPrefs.SetInt("gold", 49);
        Run("click Regen");
        Assert.True(Played("buzzer") && !Played("kaching"));
        Assert.Equal("Damage=0 health=0 mana=0 manaRegen=0 gold=49", Saved("Damage", "health", "mana", "manaRegen", "gold"));
    }

    [Fact]
    public void BattleStartsWithSavedBonusesSkillIconsAndNoControlDuringTheEntrance()
    {
        PlayerPrefs.SetInt("health", 100);
        PlayerPrefs.SetInt("mana", 2);
        PlayerPrefs.SetFloat("manaRegen", 2);
        PlayerPrefs.SetInt("level", 1);
        Example.Open("Battle");
        // An empty save gives 500 (see NoDamageAfterEndGame), so the saved 100 makes 600; likewise
        // "/6" is the empty save's 4 plus mana 2.
        Assert.Equal("600", Text("HP"));
        Assert.True(Played("entrance"));
        Assert.Equal(new Color(1, 1, 1), Get<RawImage>("Kick Icon").color);
        Assert.Equal(Color.gray, Get<RawImage>("Push Icon").color);
        Assert.Equal(Color.gray, Get<RawImage>("Mine Icon").color);
        // 1.7 s is 85 frames; the player is expected to stay put during the entrance and to move
        // once it is over.
        Run("wait 1.7", "RightArrow", "wait 0.5");
        Assert.Equal(-4.5f, Position("Player").x);
        Run("RightArrow", "wait 0.9");
        Assert.Equal(-1.5f, Position("Player").x);
        Assert.Equal("2/6", Text("MP"));
    }

    [Fact]
    public void RegenIntervalNeverDropsUnderAFifthOfASecond()
    {
        PlayerPrefs.SetFloat("manaRegen", 3.9f);
        PlayerPrefs.SetInt("mana", 10);
        Example.Open("Battle");
        Run("wait 1.5");
        Assert.Equal("3/14", Text("MP"));
    }

    [Fact]
    public void ArrowsStepTheTargetWithinBoundsAndThePlayerGlides()
    {
        Example.Open("Battle");
        // From -4.5, the first RightArrow reaches the -1.5 bound and the second stays there; Up
        // and Down in one frame are expected to cancel.
        Run("wait 2", "RightArrow", "wait 0.5", "RightArrow", "wait 0.5");
        Assert.Equal(-1.5f, Position("Player").x);
        Run("UpArrow DownArrow", "wait 0.5");
        Assert.Equal(-1.5f, Position("Player").y);
        Run("UpArrow", "wait 0.5", "UpArrow", "wait 0.5");
        Assert.Equal(0.5f, Position("Player").y);
        Run("LeftArrow", "wait 0.1");
        // At speed 10, 0.1 s (5 frames) covers 1 of the 3 units, so the glide is caught at -2.5.
        Assert.Equal(-2.5f, Position("Player").x, 3);
    }

    [Fact]
    public void ManaGrowsByOnePerIntervalUpToTheMaximum()
    {
        Example.Open("Battle");
        Run("wait 1.1");
        Assert.Equal("1/4", Text("MP"));
        Assert.Equal(1 / 7f, Get<Image>("MP Gauge").fillAmount);
        Run("wait 20");
        Assert.Equal("4/4", Text("MP"));
    }

    [Fact]
    public void AttackHitsTheEnemyWithTheSavedDamageAndShotsExpire()
    {
        PlayerPrefs.SetInt("Damage", 5);
        Example.Open("Battle");
        Run("wait 2", "A", "wait 1");
        // 100 - 75 = 25, the saved Damage 5 on top of the shot's own 20.
        Assert.Equal(75, Get<Enemy>("Enemy").health);
        Assert.False(Exists("Projectile(Clone)"));
        // On the -3.5 row the shot misses the enemy on -1.5 and lives out its lifeTime of 1 s.
        Run("DownArrow", "wait 0.5", "A", "wait 0.5");
        Assert.True(Exists("Projectile(Clone)"));
        Run("wait 0.6");
        Assert.False(Exists("Projectile(Clone)"));
    }

    [Fact]
    public void KickHitsEnemiesInItsBoxForManaAndBuzzesWithoutIt()
    {
        PlayerPrefs.SetInt("level", 1);
        Example.Open("Battle");
        Run("wait 2", "RightArrow", "wait 0.5", "Q", "wait 0.1");
        // From the right lane the kick area is at x 1, on the enemy: 100 - 70 = 30, and the one
        // mana point is spent.
        Assert.Equal(30, Get<Enemy>("Enemy").health);
        Assert.Equal("0/4", Text("MP"));
        Run("Q");
        Assert.True(Played("buzzer"));
        Assert.Equal(30, Get<Enemy>("Enemy").health);
    }

    [Fact]
    public void SkillsDoNothingBelowTheirLevel()
    {
        Example.Open("Battle");
        // With no save the level is 0, so no skill spends mana or buzzes.
        Run("wait 2", "RightArrow", "wait 0.5", "Q", "W", "E", "wait 0.1");
        Assert.Equal("1/4", Text("MP"));
        Assert.Equal(100, Get<Enemy>("Enemy").health);
        Assert.False(Played("buzzer"));
    }

    [Fact]
    public void PushShotDamagesAndPushesBackThenGoes()
    {
        PlayerPrefs.SetInt("level", 2);
        Example.Open("Battle");
        Run("wait 2", "W", "wait 1");
        // 90 after 10 damage, and x is 1 + knockback 3 = 4, from Damageable.PushDmg.
        Assert.Equal((90, 4f), (Get<Enemy>("Enemy").health, Position("Enemy").x));
        Assert.False(Exists("Push Bullet(Clone)"));
        Assert.Equal("0/4", Text("MP"));
        Run("W");
        Assert.True(Played("buzzer"));
    }

    [Fact]
    public void LandMineLandsAheadAndBelowAndTurnsIntoItsBomb()
    {
        PlayerPrefs.SetInt("level", 3);
        Example.Open("Battle");
        Run("wait 5.1", "E", "wait 0.1");
        Assert.Equal(new Vector3(4.5f, -2.9f, 0), Position("Land Mine(Clone)"));
        Assert.Equal("0/4", Text("MP"));
        Run("wait 2");
        Assert.False(Exists("Land Mine(Clone)"));
        Assert.Equal(new Vector3(4.5f, -2.9f, 0), Position("Bomb(Clone)"));
        Run("E");
        Assert.True(Played("buzzer"));
    }

    [Fact]
    public void EnemyShotHitsThePlayerForFortyWithARedFlash()
    {
        Example.Open("Battle");
        Run("wait 1");
        // 500 - 40: the enemy shot at (0, -1.5) meets the player on that row.
        Assert.Equal("460", Text("HP"));
        Assert.True(Played("hurt1"));
        Assert.Equal(Color.red, Get<SpriteRenderer>("Player").color);
        Assert.False(Exists("Enemy Shot"));
        Run("wait 0.5");
        Assert.Equal(new Color(1, 1, 1), Get<SpriteRenderer>("Player").color);
    }

    [Fact]
    public void AHitGivesHalfASecondOfInvulnerabilityThatPushAndPullIgnore()
    {
        Example.Open("Battle");
        Run("wait 1");
        PlayerScript player = Get<PlayerScript>("Player");
        // This hit falls within half a second of the enemy shot's, so it is expected to do
        // nothing; PushDmg and PullDmg still land.
        player.TakeDmg(40);
        Assert.Equal("460", Text("HP"));
        player.PushDmg(10);
        Run("wait 0.5");
        Assert.Equal(("450", -7.5f), (Text("HP"), Position("Player").x));
        player.PullDmg(10);
        Run("wait 0.7");
        Assert.Equal(("440", -1.5f), (Text("HP"), Position("Player").x));
        player.TakeDmg(40);
        Assert.Equal("400", Text("HP"));
    }

    [Fact]
    public void DeathShowsLostPlaysTheLoseSoundsAndEndsInGameOver()
    {
        // 500 - 460 leaves 40, so the enemy shot's 40 is lethal.
        PlayerPrefs.SetInt("health", -460);
        Example.Open("Battle");
        Run("wait 1");
        Assert.Equal("0", Text("HP"));
        Assert.True(Get<RawImage>("Lost").enabled);
        Assert.False(Get<SpriteRenderer>("Player").enabled);
        Assert.True(Played("lose") && Played("loseTheme"));
        // GameManager's gameOverDelay of 3 s then loads GameOver.
        Run("wait 3");
        Assert.Equal("GameOver", Scene());
    }

    [Fact]
    public void NoDamageAfterEndGame()
    {
        Example.Open("Battle");
        Get<GameManager>("GameManager").EndGame();
        Run("wait 1");
        Get<PlayerScript>("Player").PushDmg(10);
        Get<PlayerScript>("Player").PullDmg(10);
        Assert.Equal("500", Text("HP"));
    }

    [Fact]
    public void EnterOnGameOverReturnsToTheTitleAfterAPause()
    {
        Example.Open("GameOver");
        Run("Return", "wait 0.7");
        Assert.Equal("GameOver", Scene());
        Run("wait 0.2");
        Assert.Equal("TitleScene", Scene());
        Example.Open("GameOver");
        Run("KeypadEnter", "wait 1");
        Assert.Equal("TitleScene", Scene());
    }

    [Fact]
    public void EnemyAndBossTakeDamageArePushedBackAndDieAtZero()
    {
        PlayerPrefs.SetInt("level", 2);
        Example.Open("Battle");
        Run("wait 2", "UpArrow", "wait 0.5", "A", "wait 0.5", "W", "wait 1");
        // 500 - 20 - 10 = 470 from the shot and the push shot, and x is 6 + 3 = 9.
        Assert.Equal((470, 9f), (Get<Boss>("Boss").health, Position("Boss").x));
        Get<Boss>("Boss").TakeDmg(470);
        Get<Enemy>("Enemy").TakeDmg(100);
        // Destroy with no delay takes effect at the frame's end, so one frame removes both.
        Run("wait 0.02");
        Assert.False(Exists("Boss") || Exists("Enemy"));
    }

    [Fact]
    public void BackgroundWrapsCameraSortsOrthographicallyAndWarningsGo()
    {
        PlayerPrefs.SetInt("level", 1);
        Example.Open("Battle");
        Assert.Equal(TransparencySortMode.Orthographic, Get<Camera>("Main Camera").transparencySortMode);
        Run("wait 2", "Q", "Q");
        Assert.True(Exists("No Mana(Clone)"));
        Run("wait 1.1");
        Assert.False(Exists("No Mana(Clone)"));
        float previous = Position("Background").x;
        bool wrapped = false;
        for (int step = 0; step < 11; step++)
        {
            Run("wait 0.5");
            float x = Position("Background").x;
            Assert.InRange(x, -10f, 0f);
            // A rise in x is the wrap back; 11 steps of 0.5 s cover 5.5 s.
            wrapped |= x > previous;
            previous = x;
        }
        Assert.True(wrapped);
    }
}
