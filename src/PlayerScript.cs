/*
 * Drives the player in a grid-like battle. Start adds saved upgrades from PlayerPrefs to HP, the
 * MP cap and the mana tick rate, starts the repeating Mana tick and runs the BeginGame intro,
 * which unlocks skills by saved level before turning on controls. Each frame Update redraws the MP
 * display and glides the player toward targetPos. Once controls is on, Update turns arrow presses
 * into new targets and A/Q/W/E into a shot, kick, push shot or mine, each skill spending mp.
 * Enemies call TakeDmg, PushDmg or PullDmg, which share the flash, HP and Death path.
 */
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class PlayerScript : MonoBehaviour
{

    //GameManager Obj
    [SerializeField]
    private GameObject gameManager;

    //components
    public Animator anim;
    public TextMeshProUGUI healthText;
    public TextMeshProUGUI mpText;
    public Image mpGauge;
    public GameObject floatingText;
    public SpriteRenderer renderer;
    private Color originalColor;


    //movement settings
    [Header("Max move axis allowed")]
    [SerializeField]
    private float speed;
    [SerializeField]
    private float maxYAxis;
    [SerializeField]
    private float maxXAxis;
    [SerializeField]
    private float minXAxis;
    [SerializeField]
    private float minYAxis;
    [SerializeField] 
    private FirePoint spawnArea;
    /// <summary>
    /// The point Update moves toward at speed units per second. Arrow keys and Push/Pull hits
    /// rewrite it, so the player always travels toward the last target set.
    /// </summary>
    private Vector2 targetPos;
    [Header("axis increase per click")]
    public float Yincrement;
    public float Xincrement;
    //Melee
    [Header("Melee Settings")]
    public Transform kickArea;
    public float kickX;
    public float kickY;

    [Header("Skill Object Spawners")]
    public GameObject landMine;
    public GameObject pushBullet;
    /// <summary>
    /// Every skill checks mp &gt;= cost before subtracting, so mp never drops below zero, and Mana
    /// caps it at maxMP.
    /// </summary>
    [Header("MP settings")]
    private float mp;
    public float meleeMP;
    public float landMineMP;
    public float pushBulletMP;
    /// <summary>
    /// controls gates all key input in Update and is set by BeginGame after the intro wait.
    /// invulnerable is set by TakeDmg for 0.5 s only.
    /// </summary>
    public bool controls;
    public bool invulnerable;
    public bool gameEnd;

    /// <summary>
    /// Unlock flags are set by BeginGame from the saved level. Each locked skill's icon is greyed.
    /// </summary>
    public bool meleeGet;
    public bool pushGet;
    public bool landMineGet;

    public RawImage meleeIcon;
    public RawImage pushIcon;
    public RawImage landMineIcon;

    [Header("Audio Clips")]
    public AudioClip entrance;
    public AudioClip lose;
    public AudioClip hurt1;
    public AudioClip hurt2;
    public AudioClip buzzer;

    public AudioClip loseTheme;
    public AudioSource audioSource;
        
        

    //HP Settings
    public int playerHP = 500;
    /// <summary>
    /// Seconds the sprite stays red after a hit before resetColor restores originalColor.
    /// </summary>
    private float flashTime = 0.5f;

    //Max mp Settings
    public int maxMP = 4;
    /// <summary>
    /// Interval of the repeating Mana tick. Start lowers it by the saved manaRegen and floors it at
    /// 0.2.
    /// </summary>
    public float secondPerMana = 4f;

    [Header("victory graphic")]
    public RawImage Lost;

    // Start is called before the first frame update
    void Start()
    {
        audioSource = GetComponent<AudioSource>();
        originalColor = renderer.color;
        // The player glides toward targetPos in Update.
        targetPos = new Vector2(-4.5f, -1.5f);
        mp = 0;
        // Saved upgrades are added to the inspector defaults, and a missing key reads as 0. For
        // example, playerHP 500 with a saved health of 100 starts at 600.
        playerHP += PlayerPrefs.GetInt("health");
        maxMP += PlayerPrefs.GetInt("mana");
        secondPerMana -= PlayerPrefs.GetFloat("manaRegen");

        // Floors the tick interval: with secondPerMana 4 and manaRegen 3.9, the result 0.1 becomes
        // 0.2.
        if(secondPerMana <= 0.2)
        {
            secondPerMana = 0.2f;
        }

        StartCoroutine(BeginGame());
        // InvokeRepeating takes the interval once here, so this call must come after the clamp.
        // The first tick is after 1 s.
        InvokeRepeating("Mana", 1f, secondPerMana);

        healthText.text = playerHP.ToString();
    }

    /// <summary>
    /// Runs once from Start. The skill flags are only ever set true here, so a saved level of 2
    /// unlocks kick and push, while the mine stays locked with its icon grey.
    /// </summary>
    IEnumerator BeginGame()
    {
        if (PlayerPrefs.GetInt("level") >= 1)
        {
            meleeGet = true;
        }
        else
        {
            meleeIcon.color = Color.gray;
        }
        if (PlayerPrefs.GetInt("level") >= 2)
        {
            pushGet = true;
        }
        else
        {
            pushIcon.color = Color.gray;
        }
        if (PlayerPrefs.GetInt("level") >= 3)
        {
            landMineGet = true;
        }
        else
        {
            landMineIcon.color = Color.gray;
        }
        audioSource.PlayOneShot(entrance);
        // The glide toward the start target continues during this wait, but no key is read until
        // controls is set.
        yield return new WaitForSeconds(1.8f);
        controls = true;
    }

    // Update is called once per frame
    void Update()
    {
        mpText.text = mp.ToString() + "/" + maxMP.ToString();
        // The gauge divides by a fixed 7 rather than by maxMP, so an mp of 4 fills about 0.57 of
        // the bar.
        mpGauge.fillAmount = mp / 7;

        //character change pos
        transform.position = Vector2.MoveTowards(new Vector2(transform.position.x , transform.position.y), targetPos, speed * Time.deltaTime);


        //player controls
        if(controls == true)
        { 
            //Vertical Movement Up
            if (Input.GetKeyDown(KeyCode.UpArrow) && !Input.GetKey(KeyCode.DownArrow) && !Input.GetKey(KeyCode.LeftArrow) && !Input.GetKey(KeyCode.RightArrow)) 
            {
                // A press counts only while no other arrow is held. The bound is tested on the old
                // target, but the new target is built from the current position, so with maxYAxis
                // 1, Yincrement 1.5 and the player at y 0.5, the target becomes 2.
                if(targetPos.y < maxYAxis)
                {
                    targetPos = new Vector2(transform.position.x, transform.position.y + Yincrement);
                }
                
            }
            //Vertical Movement Down
            if (Input.GetKeyDown(KeyCode.DownArrow) && !Input.GetKey(KeyCode.UpArrow) && !Input.GetKey(KeyCode.LeftArrow) && !Input.GetKey(KeyCode.RightArrow))
            {
                if(targetPos.y > minYAxis)
                {
                    targetPos = new Vector2(transform.position.x, transform.position.y - Yincrement);
                }
                
            }
            //Horizontal Movement Left
            if (Input.GetKeyDown(KeyCode.LeftArrow) && !Input.GetKey(KeyCode.DownArrow) && !Input.GetKey(KeyCode.UpArrow) && !Input.GetKey(KeyCode.RightArrow))
            {
                // A press made mid-glide steps from where the player is now, not from the previous
                // target.
                if(targetPos.x > minXAxis)
                {
                    targetPos = new Vector2(transform.position.x - Xincrement, transform.position.y);
                }
            }
            //Horizontal Movement Right
            if (Input.GetKeyDown(KeyCode.RightArrow) && !Input.GetKey(KeyCode.LeftArrow) && !Input.GetKey(KeyCode.DownArrow) && !Input.GetKey(KeyCode.UpArrow))
            {
                if(targetPos.x < maxXAxis)
                {
                    targetPos = new Vector2(transform.position.x + Xincrement, transform.position.y);
                }
            }
            //Normal Attack
            if (Input.GetKeyDown(KeyCode.A))
            {
                // The basic shot has no MP cost and no unlock check.
                spawnArea.Shoot();
                anim.SetTrigger("Attack");
            }
            //kick
            if (Input.GetKeyDown(KeyCode.Q))
            {
                if(meleeGet == true)
                {
                    Kick();
                }
               
            }
            //push bullet
            if(Input.GetKeyDown(KeyCode.W))
            {
                if(pushGet == true)
                {
                    // On success the cost is subtracted after firing. Otherwise a buzzer plays and
                    // floating text appears at the player.
                    if (mp >= pushBulletMP)
                    {
                        spawnArea.PushShoot();
                        anim.SetTrigger("Attack");
                        mp -= pushBulletMP;
                    }
                    else
                    {
                        audioSource.PlayOneShot(buzzer);
                        Instantiate(floatingText, transform.position, Quaternion.identity);
                        // This return ends Update for the frame, so an E press in the same frame
                        // is not handled.
                        return;
                    }
                }
            }
            //land mine
            if (Input.GetKeyDown(KeyCode.E))
            {
                if (landMineGet == true)
                {
                    Landmine();
                }
            }

        }
        
    }

    /// <summary>
    /// Called every secondPerMana seconds. It adds one point and clamps the total to maxMP.
    /// </summary>
    public void Mana()
    {
        mp += 1;
        if(mp >= maxMP)
        {
            mp = maxMP;
        }
    }

    //getting damage
    public void TakeDmg(int damage)
    {
        // After a hit, invulnerable blocks further TakeDmg hits until resetInvul runs 0.5 s later.
        // While gameEnd is true, no damage is taken.
        if(invulnerable == false && gameEnd == false)
        {
            anim.SetTrigger("Damaged");
            FlashRed();
            playerHP -= damage;
            // Death runs before HP is floored at 0, so the label is refreshed afterward and shows
            // 0 rather than a negative number.
            if(playerHP <= 0)
            {
                Death();
            }else
            {
                audioSource.PlayOneShot(hurt1, 0.6f);
            }

            if (playerHP < 0)
            {
                playerHP = 0;
            }
            healthText.text = playerHP.ToString();
            invulnerable = true;
            Invoke("resetInvul", 0.5f);
        }
    }

    /// <summary>
    /// Works like TakeDmg but neither checks nor sets invulnerable. It also resets the target x to
    /// -7.5 while keeping the current y, so the player glides back.
    /// </summary>
    public void PushDmg(int damage)
    {
        if (gameEnd == false)
        {
            anim.SetTrigger("Damaged");
            FlashRed();
            playerHP -= damage;
            targetPos = new Vector2(-7.5f, transform.position.y);
            if (playerHP <= 0)
            {
                Death();
            }
            else
            {
                audioSource.PlayOneShot(hurt2, 0.6f);
            }
            if (playerHP < 0)
            {
                playerHP = 0;
            }
            healthText.text = playerHP.ToString();
            
        }


    }

    /// <summary>
    /// Same as PushDmg except the target x becomes -1.5.
    /// </summary>
    public void PullDmg(int damage)
    {
        if (gameEnd == false)
        {
            anim.SetTrigger("Damaged");
            FlashRed();
            playerHP -= damage;
            targetPos = new Vector2(-1.5f, transform.position.y);
            if (playerHP <= 0)
            {
                Death();
            }
            else
            {
                audioSource.PlayOneShot(hurt2, 0.6f);
            }
            if (playerHP < 0)
            {
                playerHP = 0;
            }
            healthText.text = playerHP.ToString();

        }


    }

    private void Kick()
    {
        if (mp >= meleeMP)
        {
            anim.SetTrigger("Kick");
            // Tests an unrotated kickX by kickY box centred on kickArea, and each collider with an
            // Enemy takes a fixed 70 damage.
            Collider2D[] hit = Physics2D.OverlapBoxAll(kickArea.position, new Vector2(kickX, kickY), 0);
            foreach (Collider2D item in hit)
            {
                Enemy enemy = item.GetComponent<Enemy>();
                if (enemy != null)
                {
                    enemy.TakeDmg(70);
                }
            }
            // MP is spent once per kick, even when nothing is hit.
            mp -= meleeMP;
        }
        else
        {
            audioSource.PlayOneShot(buzzer);
            Instantiate(floatingText, transform.position, Quaternion.identity);
        }
    }

    private void Landmine()
    {
        if (mp >= landMineMP)
        {
            // The mine appears 9 units ahead of and 1.4 below the player's current position.
            Instantiate(landMine, new Vector2(transform.position.x +9f, transform.position.y - 1.4f), Quaternion.identity);
            mp -= landMineMP;
        }
        else
        {
            audioSource.PlayOneShot(buzzer);
            Instantiate(floatingText, transform.position, Quaternion.identity);
        }
    }

    /// <summary>
    /// Draws in the editor the same box that Kick tests, to help tune kickX and kickY.
    /// </summary>
    void OnDrawGizmosSelected()
    {
        Gizmos.color = Color.red;
        Gizmos.DrawWireCube(kickArea.position, new Vector2(kickX, kickY));
    }

    void resetInvul()
    {
        invulnerable = false;
    }

    /// <summary>
    /// Each hit schedules its own resetColor call flashTime seconds later.
    /// </summary>
    void FlashRed()
    {
        renderer.color = Color.red;
        Invoke("resetColor", flashTime);
    }

    void resetColor()
    {
        renderer.color = originalColor;
    }

    /// <summary>
    /// Hides the player's own SpriteRenderer, shows the Lost graphic and plays both loss clips
    /// before calling EndGame on the GameManager object.
    /// </summary>
    void Death()
    {
        Lost.enabled = true;
        audioSource.PlayOneShot(lose);
        audioSource.PlayOneShot(loseTheme, 0.5f);
        this.gameObject.GetComponent<SpriteRenderer>().enabled = false;
        gameManager.GetComponent<GameManager>().EndGame();
    }
}
