// The start: does Unity's part for the scripts in src/, on the stand-in in stubs/. It builds the scenes with
// their inspector values, then reads commands from standard input, one a line: key names pressed in one
// frame ("UpArrow", "Q W"), "wait SECONDS", "click NAME" and "show". Frames are 1/50 s.
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// True while the run goes on: Open sets it; Application.quitting and Build, on a scene it does not
/// know, clear it, and Main's loop checks it before each read.
/// </summary>
public static class Example
{
    static bool running;

    static Example()
    {
        // An array position is a build index: LoadScene(2) loads "LevelSelect", and GetActiveScene
        // reports the active name's position here.
        SceneManager.buildOrder = new[] { "TitleScene", "Shop", "LevelSelect", "Battle", "GameOver" };
        SceneManager.build = Build;
    }

    public static void Main(string[] args)
    {
        // Quit only raises this event, so the run stops when the loop next checks running, after
        // the current command.
        Application.quitting += () => running = false;
        Open(args.Length > 0 ? args[0] : "TitleScene");
        string line;
        while (running && (line = Console.ReadLine()) != null)
        {
            Run(line);
        }
    }

    /// <summary>
    /// running is set before the load because Build may clear it. Load applies the queued name at
    /// once: the old objects go, Build makes the new ones and their Start runs, so the scene is
    /// ready before the first command.
    /// </summary>
    public static void Open(string scene)
    {
        running = true;
        SceneManager.LoadScene(scene);
        SceneManager.Load();
    }

    public static void Run(string command)
    {
        // A blank line gives no words, so FirstOrDefault is null and no frame passes.
        string[] words = command.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        switch (words.FirstOrDefault())
        {
            case null:
                break;
            case "wait":
                // Seconds become whole frames: "wait 0.5" is 0.5 / 0.02 = 25 frames and "wait 1.7"
                // is 85. The number is read with the invariant culture, so "0.5" works in any
                // locale; without a number, words[1] throws.
                for (int frames = (int)Math.Round(float.Parse(words[1], CultureInfo.InvariantCulture) / Time.deltaTime); frames > 0; frames--)
                {
                    Engine.Frame();
                }
                break;
            case "click":
                // The rest of the line, rejoined with single spaces, is the name, so "click New
                // Game" finds "New Game"; the frame after it lets a scene load the click queued
                // take effect.
                Click(Find(string.Join(" ", words.Skip(1))));
                Engine.Frame();
                break;
            case "show":
                Show();
                break;
            default:
                // Any other line is key names held together for one frame, as "Q W"; Enum.Parse is
                // case-sensitive here and throws on an unknown name.
                Engine.Frame(words.Select(Enum.Parse<KeyCode>).ToArray());
                break;
        }
    }

    /// <summary>
    /// Only scene objects are searched, not prefabs; First throws when no name matches and takes
    /// the earliest added when several do.
    /// </summary>
    public static GameObject Find(string name) => Engine.objects.First(o => o.name == name);

    /// <summary>A button does what the inspector wired it to while interactable; elsewhere the click handlers hear of it.</summary>
    static void Click(GameObject target)
    {
        Button button = target.GetComponent<Button>();
        // An object without a Button, such as the shop's "Quip", passes a new PointerEventData to
        // each of its click handlers; a locked button ignores the click.
        if (button == null)
        {
            foreach (IPointerClickHandler handler in target.components.OfType<IPointerClickHandler>())
            {
                handler.OnPointerClick(new PointerEventData());
            }
        }
        else if (button.interactable)
        {
            button.onClick();
        }
    }

    static void Show()
    {
        // One line per scene object: its name, its position to at most two decimals, then a piece
        // for each component kind it knows, as "Enemy (1, -1.5) health 100"; other components add
        // nothing.
        foreach (GameObject o in Engine.objects)
        {
            Vector3 p = o.transform.position;
            string line = $"{o.name} ({p.x:0.##}, {p.y:0.##})";
            foreach (Component c in o.components)
            {
                line += c switch
                {
                    TextMeshProUGUI text => " \"" + text.text + "\"",
                    RawImage icon => (icon.enabled ? " shown " : " hidden ") + icon.color,
                    SpriteRenderer sprite => (sprite.enabled ? " shown " : " hidden ") + sprite.color,
                    Image gauge => " filled " + gauge.fillAmount.ToString("0.##"),
                    Button button => button.interactable ? " enabled" : " locked",
                    Damageable target => " health " + target.health,
                    _ => ""
                };
            }
            Console.WriteLine(line);
        }
    }

    /// <summary>
    /// SceneManager.Load calls this after the old scene is cleared. Each AddComponent on a scene
    /// object runs Awake at once, before the values below are set; Start runs only after Build
    /// returns, so by then the wiring is in place.
    /// </summary>
    static void Build(string scene)
    {
        switch (scene)
        {
            case "TitleScene":
                MenuScript menu = Add<MenuScript>("Menu");
                AddButton("New Game", menu.newGame);
                menu.conButton = AddButton("Continue", menu.ContinueGame);
                AddButton("Credits", menu.CreditScene);
                AddButton("Quit", menu.QuitApp);
                break;
            case "Shop":
                // The quip has no Button, so "click Quip" reaches its pointer-click handlers; its
                // text and sound sit on the same object.
                IdealButtonsScript shop = Add<IdealButtonsScript>("Quip");
                shop.gameObject.AddComponent<AudioSource>();
                shop.starText = shop.gameObject.AddComponent<TextMeshProUGUI>();
                shop.goldText = Add<TextMeshProUGUI>("Gold");
                shop.exDmg = 5;
                shop.exHP = 50;
                shop.exMP = 1;
                shop.exMPR = 0.5f;
                shop.buzzer = Clip("buzzer");
                shop.kaching = Clip("kaching");
                AddButton("Damage", shop.damageUP);
                AddButton("Health", shop.healthUP);
                AddButton("Mana", shop.manaUP);
                AddButton("Regen", shop.manaRegenUP);
                AddButton("Back", shop.backMainMenu);
                break;
            case "LevelSelect":
                LevelSelectScript levels = Add<LevelSelectScript>("Level Select");
                AddButton("Level 1", levels.Level1);
                levels.buttons = new[] { AddButton("Level 2", levels.Level2), AddButton("Level 3", levels.Level3), AddButton("Level 4", levels.Level4) };
                break;
            case "Battle":
                Battle();
                break;
            case "GameOver":
                Add<GameOverScript>("Game Over");
                break;
            default:
                Console.WriteLine(scene + " has no scripts here: the run ends.");
                running = false;
                break;
        }
    }

    /// <summary>Lanes x -7.5, -4.5, -1.5 and rows y -3.5, -1.5, 0.5; the player starts at (-4.5, -1.5).</summary>
    static void Battle()
    {
        Add<Camera>("Main Camera").gameObject.AddComponent<Perspective2DSortMode>();
        Done_BGScroller background = Add<Done_BGScroller>("Background");
        background.scrollSpeed = 2;
        background.tileWidth = 10;

        PlayerScript player = Add<PlayerScript>("Player", -4.5f, -1.5f);
        GameObject body = player.gameObject;
        player.renderer = body.AddComponent<SpriteRenderer>();
        player.anim = body.AddComponent<Animator>();
        body.AddComponent<AudioSource>();
        body.AddComponent<Collider2D>();
        GameManager manager = Add<GameManager>("GameManager");
        manager.player = player;
        Set(player, "gameManager", manager.gameObject);
        Set(player, "speed", 10f);
        // The bounds are the outer lanes and rows, so steps of Xincrement 3 and Yincrement 2 go
        // lane to lane: from -4.5, one step right is -1.5 and a second stays there.
        Set(player, "minXAxis", -7.5f);
        Set(player, "maxXAxis", -1.5f);
        Set(player, "minYAxis", -3.5f);
        Set(player, "maxYAxis", 0.5f);
        player.Xincrement = 3;
        player.Yincrement = 2;

        // The fire point sits past the player's own box, so its shots don't meet the player.
        FirePoint firePoint = Child("Fire Point", body, 1.2f).AddComponent<FirePoint>();
        // Both shots are prefabs kept out of the scene; FirePoint copies them at its own position,
        // which starts at (-4.5 + 1.2, -1.5) = (-3.3, -1.5).
        firePoint.bullet = Shot<Projectile>("Projectile", 20, 1);
        firePoint.pushBullet = Shot<PushBullet>("Push Bullet", 15, 1);
        Set(player, "spawnArea", firePoint);
        // From the right lane the kick area sits at -1.5 + 2.5 = 1, the enemy's x.
        player.kickArea = Child("Kick Area", body, 2.5f).transform;
        player.kickX = 2;
        player.kickY = 1;
        player.landMine = new GameObject("Land Mine", true);
        player.landMine.AddComponent<SpawnMine>().bomb = new GameObject("Bomb", true);
        player.floatingText = new GameObject("No Mana", true);
        player.floatingText.AddComponent<WarningScript>().deleteTime = 1;
        player.meleeMP = 1;
        player.pushBulletMP = 1;
        player.landMineMP = 2;

        player.healthText = Add<TextMeshProUGUI>("HP");
        player.mpText = Add<TextMeshProUGUI>("MP");
        player.mpGauge = Add<Image>("MP Gauge");
        player.meleeIcon = Add<RawImage>("Kick Icon");
        player.pushIcon = Add<RawImage>("Push Icon");
        player.landMineIcon = Add<RawImage>("Mine Icon");
        player.Lost = Add<RawImage>("Lost");
        player.Lost.enabled = false;
        player.entrance = Clip("entrance");
        player.lose = Clip("lose");
        player.loseTheme = Clip("loseTheme");
        player.hurt1 = Clip("hurt1");
        player.hurt2 = Clip("hurt2");
        player.buzzer = Clip("buzzer");

        Add<Enemy>("Enemy", 1, -1.5f).gameObject.AddComponent<Collider2D>();
        Boss boss = Add<Boss>("Boss", 6, 0.5f);
        boss.health = 500;
        boss.gameObject.AddComponent<Collider2D>();
        // This shot is a live object, not a prefab, set at (0, -1.5) on the player's row; the
        // tests expect it to hit the player within a second.
        Shot<EnemyProjectile>("Enemy Shot", 5, 5, false).transform.position = new Vector3(0, -1.5f, 0);
    }

    static T Add<T>(string name, float x = 0, float y = 0) where T : Component, new()
    {
        GameObject o = new GameObject(name);
        o.transform.position = new Vector3(x, y, 0);
        return o.AddComponent<T>();
    }

    static Button AddButton(string name, Action onClick)
    {
        Button button = Add<Button>(name);
        button.onClick = onClick;
        return button;
    }

    static GameObject Child(string name, GameObject parent, float x)
    {
        GameObject child = new GameObject(name);
        child.transform.parent = parent.transform;
        child.transform.localPosition = new Vector3(x, 0, 0);
        return child;
    }

    /// <summary>A shot (a prefab unless said otherwise): its script, a small box and the body its script moves.</summary>
    static GameObject Shot<T>(string name, float speed, float lifeTime, bool prefab = true) where T : MonoBehaviour, new()
    {
        // A prefab shot's script gets no Awake here; Instantiate runs it after copying these
        // fields, while a live shot runs Awake before they are set.
        GameObject shot = new GameObject(name, prefab);
        T script = shot.AddComponent<T>();
        shot.AddComponent<Collider2D>().size = new Vector2(0.4f, 0.4f);
        // rb points at this shot's own body, and Instantiate redirects it to the copy's body.
        Set(script, "rb", shot.AddComponent<Rigidbody2D>());
        Set(script, "speed", speed);
        Set(script, "lifeTime", lifeTime);
        return shot;
    }

    static AudioClip Clip(string name) => new AudioClip { name = name };

    /// <summary>Sets an inspector value, a private [SerializeField] one too, as Unity's scene loader does.</summary>
    static void Set(object target, string field, object value)
    {
        // GetField on the runtime type finds public fields from base classes, but private ones
        // only when that type declares them; a name it misses gives null, and calling SetValue on
        // that throws.
        target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(target, value);
    }
}
