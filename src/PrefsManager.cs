/*
 * Keeps the player's progression. Start reads level, experience, upgrade points, three stat
 * values, volume and language from PlayerPrefs, then turns the stats into health, damage, speed
 * and cooldown values for the player and two companions. GetExp and UpgradeStat change these
 * values and write each one back to PlayerPrefs at once, so a reload restores the same state.
 * SetStatText is where level tiers and stat values become gameplay numbers. Update only eases the
 * experience bar toward the fraction that SetExperienceText sets; bonuses, volume and scene
 * loading share the same object.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class PrefsManager : MonoBehaviour
{
    Player player;
    PlayerHealther playerHealther;
    PlayerDamager[] playerDamagers;
    Companion[] companions;
    PlayerHealther[] companionHealthers = new PlayerHealther[2];
    CompanionDamager[] companionDamagers = new CompanionDamager[2];
    int level;
    /// <summary>
    /// Each key's index matches upPrefValues and the SetStatText cases: 0 is health, 1 is damage
    /// and 2 is speed and cooldown.
    /// </summary>
    string[] upPrefs = { "Vitality", "Strenght", "Dexterity" };
    int[] upPrefValues = new int[3];
    int expForLevel = 55;
    int upgradePoint;
    int language;

    [Header("FRAME")]
    public Text levelText;
    public Image expSlider;
    float burnSpeed = 5;
    float experience;
    float currentExperience;
    float experienceValue;


    [Header("PANEL")]
    public Text levelTextPanel;
    public Text experienceText;
    public Text[] statTexts;
    public Slider[] upSliders;
    public Button[] upButtons;
    public Text pointText;
    public GameObject[] skillLocks;
    public Slider soundSlider;
    int healthMultiplier = 10;
    float attackMultiplier = 1;
    Color xpColor = Color.green;
    Color healthColor = Color.red;
    DamageManager damager;
    AudioSource sounder;
    public AudioClip levelUpSound;
    public AudioClip upgradeSound;
    public AudioClip nextSound;
    public ParticleSystem levelUp;
    public GameObject loadingPanel;
    public Slider loadingSlider;
    public GameObject upArrow;

    void Start()
    {
        sounder = GetComponent<AudioSource>();
        damager = GetComponent<DamageManager>();
        player = GameObject.FindGameObjectWithTag("Player").GetComponent<Player>();
        playerHealther = player.GetComponent<PlayerHealther>();
        playerDamagers = player.GetComponentsInChildren<PlayerDamager>();
        companions = FindObjectsOfType<Companion>();
        // Expects at least two Companion objects in the scene; with fewer, indexing companions
        // throws here.
        for(int i = 0; i < 2; i++)
        {
            companionHealthers[i] = companions[i].GetComponent<PlayerHealther>();
            companionDamagers[i] = companions[i].GetComponentInChildren<CompanionDamager>();
        }
        // GetInt gives 0 for a missing key, so a fresh save starts at level 0 with a threshold of
        // 0, and the first GetExp call raises it to level 1 with a threshold of 55.
        level = PlayerPrefs.GetInt("Level");
        SetLevelTexts();
        var sound = PlayerPrefs.GetFloat("Sound");
        AudioListener.volume = sound;
        soundSlider.value = sound;
        // Must follow the level read, because the threshold is computed from level.
        experience = ExpForLevel();
        currentExperience = PlayerPrefs.GetInt("CurrentExp");
        SetExperienceText();
        upgradePoint = PlayerPrefs.GetInt("Upgrade");
        language = PlayerPrefs.GetInt("Language");
        // Runs after level is loaded because SetStatText uses level to pick the health and damage
        // tiers.
        for (int i = 0; i < 3; i++)
        {
            upPrefValues[i] = PlayerPrefs.GetInt(upPrefs[i]);
            SetStatText(i);
            SetSliderDetails(i);
        }
        SetUpButtons();
        SetPointText();
    }

    void Update()
    {
        // Each frame moves burnSpeed * deltaTime of the remaining gap, about 8% at 60 fps, so the
        // bar eases instead of jumping.
        expSlider.fillAmount = Mathf.Lerp(expSlider.fillAmount, experienceValue, burnSpeed * Time.deltaTime);
    }

    int ExpForLevel()
    {
        // The threshold grows with the square of level: level 3 needs 3 * 3 * 55 = 495.
        return level * level * expForLevel;
    }

    void SetLevelTexts()
    {
        string levelString = level.ToString();
        levelText.text = levelString;
        levelTextPanel.text = levelString;
    }

    public void GetExp(float amount)
    {
        currentExperience += amount;
        // A loop, so one large gain can cross several levels: at level 1 with 50 of 55, gaining
        // 100 gives 150, which becomes level 2 with 95, below the new threshold of 220.
        while (currentExperience >= experience)
        {
            // Points stop being granted once level reaches 99, but level itself keeps rising.
            if (level < 99)
            {
                upgradePoint++;
                PlayerPrefs.SetInt("Upgrade", upgradePoint);
            }
            SetUpButtons();
            SetPointText();
            level++;
            PlayerPrefs.SetInt("Level", level);
            currentExperience -= experience;
            SetLevelTexts();
            sounder.PlayOneShot(levelUpSound);
            levelUp.Play();
            experience = ExpForLevel();
            // Refreshes health and damage so that tiers unlocked by the new level take effect.
            SetStatText(0);
            SetStatText(1);
        }
        // Stored as an int, so any fractional part lives only in the field until the next load.
        PlayerPrefs.SetInt("CurrentExp", (int)currentExperience);
        SetExperienceText();
    }

    void SetExperienceText()
    {
        experienceText.text = currentExperience + "/" + experience;
        // At level 0 the threshold is 0, and 0/0 would leave the bar's fill NaN for good.
        experienceValue = experience > 0 ? currentExperience / experience : 0;
    }

    void SetStatText(int i)
    {
        switch (i)
        {
            case 0:
                statTexts[0].text = ((upPrefValues[0] + 5) * 20).ToString();
                // The checks make each tier apply only once and never step back from a higher one.
                // Tiers are checked from highest to lowest, so a save loaded straight at a high
                // level unlocks both skills of that tier.
                if (level > 29 && healthMultiplier != 12)
                {
                    healthMultiplier = 12;
                    skillLocks[0].SetActive(false);
                    skillLocks[2].SetActive(false);
                }
                else if (level > 9 && healthMultiplier < 11)
                {
                    healthMultiplier = 11;
                    skillLocks[0].SetActive(false);
                }
                // Companions get the base value and the player twice that: vitality 3 at level 15
                // gives (3 + 5) * 11 = 88 for each companion and 176 for the player.
                var health = (upPrefValues[0] + 5) * healthMultiplier;
                playerHealther.SetHealth(health * 2);
                companionHealthers[0].SetHealth(health);
                companionHealthers[1].SetHealth(health);
                break;
            case 1:
                if (level > 39 && attackMultiplier != 1.2f)
                {
                    attackMultiplier = 1.2f;
                    skillLocks[1].SetActive(false);
                    skillLocks[3].SetActive(false);
                }
                else if (level > 19 && attackMultiplier < 1.1f)
                {
                    attackMultiplier = 1.1f;
                    skillLocks[1].SetActive(false);
                }
                // Strength 2 at level 25 gives (2 * 5 + 10) * 1.1 = 22, shown as 19-24 after
                // truncating 19.8 and 24.2; companions receive half, 11.
                var damage = (upPrefValues[1] * 5 + 10) * attackMultiplier;
                statTexts[3].text = (int)(damage * 0.9f) + "-" + (int)(damage * 1.1f);
                for (int d = 0; d < playerDamagers.Length; d++)
                {
                    playerDamagers[d].SetDamage(damage);
                }
                damage /= 2;
                for (int c = 0; c < 2; c++)
                {
                    companionDamagers[c].SetDamage(damage);
                }
                break;
            case 2:
                // One local holds two values in turn: dexterity 10 gives movement 350 (SetSpeed
                // 3.5), then cooldown 240 (SetCooldowns 2.4, companion attackSpeed 1.6).
                var speed = 300 + upPrefValues[2] * 5;
                statTexts[1].text = speed.ToString();
                player.SetSpeed(speed / 100f);
                speed = 200 + upPrefValues[2] * 4;
                statTexts[2].text = speed + "%";
                player.SetCooldowns(speed / 100f);
                // Because SetUpButtons stops dexterity at 33, the cooldown value reaches at most
                // 3.32, which leaves attackSpeed at 0.68.
                companions[0].attackSpeed = 4f - (speed / 100f);
                companions[1].attackSpeed = 4f - (speed / 100f);
                break;
        }
    }

    void SetSliderDetails(int i)
    {
        upSliders[i].value = upPrefValues[i];
    }

    /// <summary>
    /// Assumes a point is available and the stat is not at 33; this method checks neither, and
    /// SetUpButtons keeps to those limits by disabling the buttons.
    /// </summary>
    public void UpgradeStat(int i)
    {
        upPrefValues[i]++;
        PlayerPrefs.SetInt(upPrefs[i], upPrefValues[i]);
        upgradePoint--;
        PlayerPrefs.SetInt("Upgrade", upgradePoint);
        SetSliderDetails(i);
        SetStatText(i);
        SetUpButtons();
        SetPointText();
        sounder.PlayOneShot(upgradeSound);
    }

    void SetPointText()
    {
        upArrow.SetActive(upgradePoint > 0);
        pointText.text = SetPointLocalize() + upgradePoint;
    }

    string SetPointLocalize()
    {
        // Maps the stored language index to the label prefix; 0 and any unlisted index fall back
        // to English.
        switch (language)
        {
            case 1:
                return "Puntos de actualización: ";
            case 2:
                return "Pontos de atualização: ";
            case 3:
                return "Точки обновления: ";
            case 4:
                return "アップグレードポイント: ";
            case 5:
                return "升级点: ";
            case 6:
                return "अपग्रेड अंक: ";
            case 7:
                return "Punkte aktualisieren: ";
            case 8:
                return "업그레이드 포인트: ";
            case 9:
                return "Yükseltme puanı: ";
            case 10:
                return "Points de mise à niveau: ";
            case 11:
                return "Punti di aggiornamento: ";
            default:
                return "Upgrade points: ";
        }
    }

    void SetUpButtons()
    {
        for(int i = 0; i < 3; i++)
        {
            // A button is disabled once its stat reaches 33 or when no points remain.
            upButtons[i].interactable = upPrefValues[i] != 33 && upgradePoint > 0;
        }
    }

    public void AddBonuses(float h, Transform t)
    {
        // The arguments go to SendBonuses in swapped order.
        StartCoroutine(SendBonuses(t, h));
    }

    IEnumerator SendBonuses(Transform t, float h)
    {
        // The heal is a fifth of the bonus, truncated: 23 gives 4 HP.
        int heal = (int)(h / 5);
        for (int i = 0; i < 2; i++)
        {
            companionHealthers[i].AddHealth(heal);
        }
        GetExp(h);
        playerHealther.AddHealth(heal);
        // Health and experience apply at once; the floating numbers appear at t after 2.5 and 3
        // seconds.
        yield return new WaitForSeconds(2.5f);
        damager.SendNumber(t, "+" + heal + "HP", 1, healthColor);
        yield return new WaitForSeconds(0.5f);
        damager.SendNumber(t, "+" + h + "XP", 1, xpColor);
    }

    public void SetSound(float f)
    {
        // Saved so that Start restores the same volume and slider position on the next load.
        PlayerPrefs.SetFloat("Sound", f);
        AudioListener.volume = f;
    }

    public void GoScene(int i)
    {
        sounder.PlayOneShot(upgradeSound);
        SceneManager.LoadScene(i);
    }

    public void NextLevel(int i)
    {
        // The coroutine runs up to its first yield here, so the loading panel shows and the load
        // starts before the sound plays.
        StartCoroutine(LoadAsync(i));
        sounder.PlayOneShot(nextSound);
    }

    IEnumerator LoadAsync(int i)
    {
        loadingPanel.SetActive(true);
        AsyncOperation operation = SceneManager.LoadSceneAsync(i);
        while (!operation.isDone)
        {
            // Yielding a bool waits one frame, after which the slider copies the current progress.
            yield return operation.isDone;
            loadingSlider.value = operation.progress;
        }
    }
}
