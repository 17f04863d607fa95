/*
 * Runs a shop screen. A speech text shows one of ten random lines, a label mirrors the saved
 * "gold" value, and four purchase methods spend saved gold to raise saved stats. All of this state
 * lives in PlayerPrefs, so purchases persist between scenes and sessions. FixedUpdate redraws both
 * labels every physics step, so a purchase or a new line appears on the next step. Clicking this
 * object picks a new line.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using TMPro;
using UnityEngine.EventSystems;

public class IdealButtonsScript : MonoBehaviour, IPointerClickHandler
{
    public TextMeshProUGUI starText;
    public TextMeshProUGUI goldText;
    /// <summary>
    /// Selects the speech line; the switch in FixedUpdate maps each value from 0 to 9 to its text.
    /// </summary>
    private float textNumber = 0;
    /// <summary>
    /// Amount each purchase adds to its stat, set in the Inspector; exMPR is the float counterpart
    /// for mana regeneration.
    /// </summary>
    public int exDmg;
    public int exHP;
    public int exMP;
    public float exMPR;

    public AudioClip buzzer;
    public AudioClip kaching;
    private AudioSource audioSource;

    void Start()
    {
        audioSource = GetComponent<AudioSource>();
        // The integer overload of Random.Range excludes its upper bound, so this gives 0 through
        // 9, one value for each case.
        textNumber = Random.Range(0, 10);
    }

    void FixedUpdate()
    {

        // This rewrites the text every tick, but the shown line changes only when textNumber
        // changes.
        switch (textNumber) 
        {
            case 0:
                starText.text = "Honey sweetie, it's so great to see you again!"; break;

            case 1:
                starText.text = "Buy some upgrades if you're having problems with the guardians"; break;

            case 2:
                starText.text = "Have you seen how pathetic Berry Delight's palette were?"; break;

            case 3:
                starText.text = "I heard there's a dog, a frog AND a piano in September Flame, what are they?! A zoo?"; break;

            case 4:
                starText.text = "Urg, Autumn Breeze is the worse, disgusting guardian and disgusting works."; break;

            case 5:
                starText.text = "Sweetie, no matter how busy you are, don't forget to do some SHOPPING!"; break;

            case 6:
                starText.text = "Gurl that hair of yours is soooo gorgeous!!"; break;

            case 7:
                starText.text = "Don't forget to take a selfie, darling! #beautiful #blessed "; break;

            case 8:
                starText.text = "When this is over, let's go watch a movie instead. #Ideal"; break;

            case 9:
                starText.text = "Honey, you got no style, purchase some upgrades! #shoppingspree"; break;
        }

        // A missing "gold" key reads as 0.
        goldText.text = "Gold:" + PlayerPrefs.GetInt("gold", 0).ToString();

    }


    public void OnPointerClick(PointerEventData eventPointer)
    {
        textNumber = Random.Range(0, 10);
    }


    public void damageUP()
    {
        // The price is checked before it is subtracted, so gold never drops below zero. For
        // example, 130 gold buys once and leaves 30, and a second press plays the buzzer.
        if (PlayerPrefs.GetInt("gold") >= 100)
        {
            audioSource.PlayOneShot(kaching);
            PlayerPrefs.SetInt("Damage", PlayerPrefs.GetInt("Damage") + exDmg);
            PlayerPrefs.SetInt("gold", PlayerPrefs.GetInt("gold") - 100);
        }
        else
        {
            audioSource.PlayOneShot(buzzer);
        }
    }

    public void healthUP()
    {
        if (PlayerPrefs.GetInt("gold") >= 100)
        {
            audioSource.PlayOneShot(kaching);
            PlayerPrefs.SetInt("health", PlayerPrefs.GetInt("health") + exHP);
            PlayerPrefs.SetInt("gold", PlayerPrefs.GetInt("gold") - 100);
        }
        else
        {
            audioSource.PlayOneShot(buzzer);
        }
    }

    public void manaUP()
    {
        if (PlayerPrefs.GetInt("gold") >= 100)
        {
            audioSource.PlayOneShot(kaching);
            PlayerPrefs.SetInt("mana", PlayerPrefs.GetInt("mana") + exMP);
            PlayerPrefs.SetInt("gold", PlayerPrefs.GetInt("gold") - 100);
        }
        else
        {
            audioSource.PlayOneShot(buzzer);
        }
    }

    /// <summary>
    /// This upgrade costs 50 instead of 100 and stores a float, so "manaRegen" must be read with
    /// GetFloat.
    /// </summary>
    public void manaRegenUP()
    {
        if (PlayerPrefs.GetInt("gold") >= 50)
        {
            audioSource.PlayOneShot(kaching);
            PlayerPrefs.SetFloat("manaRegen", PlayerPrefs.GetFloat("manaRegen") + exMPR);
            PlayerPrefs.SetInt("gold", PlayerPrefs.GetInt("gold") - 50);
        }
        else
        {
            audioSource.PlayOneShot(buzzer);
        }
    }

    public void backMainMenu()
    {
        // Expects the main menu to sit just before this scene in the build order.
        SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex - 1);
    }
}
