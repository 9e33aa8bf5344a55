/*
 * Runs one word-guessing level. SetUp reads the current level from MainScript, shows its four
 * ingredients, lays the recipe's letters out as blank slots over two rows, and fills the letter
 * bank with the recipe's letters shuffled among random ones. Setup runs on each enable, and the
 * cheat keys run it again after changing the level. Each frame the idle timer advances and the
 * keyboard is polled, so typed keys and Backspace act like clicks on bank and slot letters. Once
 * every slot is filled, CheckWord tests the guess, saves progress on a match, and uses timed
 * Invoke calls to show the result or play the clear animation.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class InGameScript : MonoBehaviour
{

    [SerializeField]
    private GameObject transitionPanel,
                        stageClearPanel,
                        mRow1,
                        mRow2,
                        powerRemove,
                        powerAdd,
                        mysteryBlock;
    [SerializeField]
    private Text coinHolder, levelHolder;

    [SerializeField]
    private Sprite[] letterImage;

    [SerializeField]
    private Image[] ingredientPictures;

    [SerializeField]
    private Text[] ingredientNames;

    [SerializeField]
    private SFXManager sfxManager;

    public GameObject[] bankLetters;
    public GameObject[] mysteryLetters;

    private MainScript main;
    private Level currentLevel;

    private float mysteryWidth;

    /// <summary>
    /// Seconds since the last idle prompt or ResetIdleState call; read and advanced in IdleState.
    /// </summary>
    private float idleTime;
    [HideInInspector]
    public bool newGame;
    /// <summary>
    /// One past the last slot used by AssignMysteryLetters; GetIndexM reports it minus one.
    /// </summary>
    private int indexM;

    private static InGameScript instance;

    public static InGameScript Instance
    {
        get { return instance; }
    }

    void Awake()
    {
        // Set unconditionally, so the last InGameScript to wake becomes Instance.
        instance = this;
        newGame = true;
        main = MainScript.Instance;
        // The first row holds 13 slots, so one slot's width is the row width over 13, e.g. 650
        // gives 50; rows are later resized to a multiple of this.
        mysteryWidth = mRow1.GetComponent<RectTransform>().sizeDelta.x / 13;
        // Stops the parent vertical layout from setting child widths, so the row widths set in
        // AssignMysteryLetters stay as set.
        mRow1.GetComponentInParent<VerticalLayoutGroup>().childControlWidth = false;
    }

    // Start is called before the first frame update
    void Start()
    {
        if (newGame)
        {
            SetUp();
            idleTime = 0;
        }
    }

    public void SetMrow1()
    {
        foreach (GameObject l in mysteryLetters)
        {
            // Turns on the first Image found under each slot, whether the slot is active or not.
            l.GetComponentInChildren<Image>().enabled = true;
        }
    }

    /// <summary>
    /// SetUp runs once per activation: it clears newGame, so Start does not set up again.
    /// </summary>
    void OnEnable()
    {
        SetUp();
        idleTime = 0;
    }

    // Update is called once per frame
    void Update()
    {
        IdleState();
        AdminAccess();
    }

    private void AdminAccess()
    {
        if (Input.GetKeyDown(KeyCode.RightArrow))
        {
            LevelUpCheat();
        }
        if (Input.GetKeyDown(KeyCode.LeftArrow))
        {
            LevelDownCheat();
        }

        UseKeyboardToAnswer();
    }

    public void LevelUpCheat()
    {
        // Stops one short of the list's end so main.level stays a valid index into levelList; each
        // step up also grants 2 coins.
        if (main.level < (main.list.levelList.Count - 1))
        {
            main.level += 1;
            main.coins += 2;
            SetUp();
        }
    }

    public void LevelDownCheat()
    {
        // Stops at level 0; stepping down takes back the 2 coins, and both cheats rebuild the
        // board through SetUp.
        if (main.level > 0)
        {
            main.level -= 1;
            main.coins -= 2;
            SetUp();
        }
    }

    private void UseKeyboardToAnswer()
    {

        //Removes a letter
        if (Input.GetKeyDown(KeyCode.Backspace))
        {
            // Scans from the last slot backwards and clicks the first one that is shown, not a gap
            // and interactable, then returns, so one Backspace removes one letter and skips the
            // bank check that frame.
            for (int a = (mysteryLetters.Length - 1); a >= 0; a--)
            {
                if (mysteryLetters[a].activeSelf && mysteryLetters[a].transform.GetChild(0).gameObject.activeSelf && mysteryLetters[a].GetComponentInChildren<Button>().interactable)
                {
                    mysteryLetters[a].GetComponentInChildren<MysteryLetterScript>().OnClick();
                    return;
                }
            }
        }

        //Takes from a bank
        foreach (KeyCode key in System.Enum.GetValues(typeof(KeyCode)))
        {
            // Each KeyCode pressed this frame becomes the lowercase first character of its name,
            // e.g. KeyCode.G gives 'g', and the first interactable bank letter equal to it is
            // clicked; uppercase bank letters never match.
            if (Input.GetKeyDown(key))
            {
                foreach (GameObject b in bankLetters)
                {
                    if (b.GetComponent<BankLetterScript>().LetterText == key.ToString().ToLower()[0] && b.GetComponent<Button>().interactable)
                    {
                        b.GetComponent<BankLetterScript>().OnClick();
                        return;
                    }
                }

            }
        }
    }




    public void ToTransitionMenu()
    {
        GetComponent<Animator>().SetTrigger("TweenOut");
        transitionPanel.SetActive(true);
        transitionPanel.GetComponent<Transition>().state = Transition.ChangeOverTo.InGameToMenu;
        GameAnalyticsManager.Instance.CreateNewSingleStringEvent("gameBacked");
    }

    private void ToTransitionStageClear()
    {
        // Called by name from CheckWord's Invoke after a right guess, so renaming it breaks that
        // call.
        GetComponent<Animator>().SetTrigger("Clear");
    }

    public void ToStageClear()
    {
        // Deactivating this object means its next activation runs OnEnable, which sets up the
        // level afresh.
        stageClearPanel.SetActive(true);
        gameObject.SetActive(false);
    }

    private void SetUp()
    {
        // Logs the stored play count, then stores it plus one; with no key saved yet the event
        // reports 1 and the count becomes 1.
        GameAnalyticsManager.Instance.CreateNewEvent("gamePlayed", PlayerPrefs.GetInt("TimesPlayed", 1));
        PlayerPrefs.SetInt("TimesPlayed", PlayerPrefs.GetInt("TimesPlayed", 0) + 1);

        GetComponent<Animator>().SetTrigger("TweenIn");
        coinHolder.text = "" + main.coins;
        levelHolder.text = "Level " + (main.level + 1);

        powerRemove.GetComponent<PowerRemoveScript>().CastOff();
        powerAdd.GetComponent<PowerAddScript>().CastOff();

        GameAnalyticsManager.Instance.CreateNewEvent("GameLevel", main.level + 1);

        //Set up the game based on level
        currentLevel = main.list.levelList[main.level];

        // All three read currentLevel, so it must be assigned first; main.level must be a valid
        // index into levelList for that lookup to succeed.
        AssignIngredients();
        AssignMysteryLetters();
        AssignBankLetters();

        // No ad on the first setup after Awake, since newGame is still true; afterwards an
        // interstitial shows whenever the level index is a multiple of 3, e.g. index 3, shown as
        // Level 4. The last test holds for any valid index.
        if(!newGame && (main.level % 3) == 0 && (main.level + 1) <= main.list.levelList.Count){
            ShowInterstitialAd();
            Debug.Log(main.level + "");
        }
        newGame = false;
    }

    private void AssignIngredients()
    {
        // Expects four entries in the level's ingredients and in both UI arrays; each name's
        // parent object is hidden, so names start out concealed.
        for (int i = 0; i < 4; i++)
        {
            ingredientPictures[i].sprite = currentLevel.GetIngredientSprite(i);
            ingredientNames[i].text = currentLevel.ingredients[i].ToUpper();
            ingredientNames[i].transform.parent.gameObject.SetActive(false);
        }
    }

    private void AssignMysteryLetters()
    {
        // Each recipe character takes one slot: letters get a blank, non-interactable tile, and
        // each space between words gets a slot with its tile hidden, leaving a visible gap. k
        // walks the recipe string while indexM walks the slots.
        string[] recipeObjects = currentLevel.recipe.Split(' ');
        indexM = 0;
        int k = 0;
        int colMrow1 = 0;
        int colMrow2 = 0;
        // The second row is shown only for recipes of 12 or more characters, spaces included.
        mRow2.SetActive(currentLevel.recipe.Length >= 12);
        for (int j = 0; j < recipeObjects.Length; j++)
        {
            for (int i = 0; i < recipeObjects[j].Length; i++)
            {
                // At the first letter of a later word, if the words so far plus one space per gap
                // reach 12 characters, the rest of row one is switched off, the word starts at
                // slot 13, and k steps over the space. E.g. chicken soup: 7 + 4 + 1 = 12, so
                // chicken fills slots 0 to 6, slots 7 to 12 are hidden and soup takes 13 to 16.
                if (j >= 1 && i == 0 && indexM <= 12 && (TotalLength(recipeObjects, j) + j) >= 12)
                {
                    for (int l = indexM; l < 13; l++)
                    {
                        mysteryLetters[indexM].SetActive(false);
                        indexM++;
                    }
                    k++;
                }

                mysteryLetters[indexM].SetActive(true);
                mysteryLetters[indexM].transform.GetChild(0).gameObject.SetActive(true);
                mysteryLetters[indexM].GetComponentInChildren<Button>().interactable = false;
                mysteryLetters[indexM].GetComponentInChildren<MysteryLetterScript>().LetterText = ' ';
                mysteryLetters[indexM].GetComponentInChildren<MysteryLetterScript>().setTextImage(GetLetterImage(' '));
                mysteryLetters[indexM].GetComponentInChildren<MysteryLetterScript>().isHint = false;

                // Without a wrap, k sits on the space before the word: that slot becomes a gap and
                // i-- makes the same letter go into the next slot. E.g. egg tart uses slot 3 as
                // the gap and tart takes 4 to 7.
                if ((j > 0) && currentLevel.recipe[k] == ' ')
                {
                    mysteryLetters[indexM].transform.GetChild(0).gameObject.SetActive(false);
                    i--;
                }

                indexM++;
                k++;

                // indexM is already advanced, so slots 0 to 12 count toward row one and later ones
                // toward row two; slots hidden by a wrap are not counted.
                if (indexM <= 13)
                {
                    colMrow1++;
                }
                else
                {
                    colMrow2++;
                }
            }
        }

        for (int m = indexM; m < mysteryLetters.Length; m++)
        {
            mysteryLetters[m].SetActive(false);
        }

        // Each row is sized to its slot count, e.g. 7 slots of width 50 give 350; toggling the
        // layout group off and on makes it lay its children out again for the new size.
        mRow1.GetComponent<RectTransform>().sizeDelta = new Vector2(colMrow1 * mysteryWidth, 10);
        mRow1.GetComponent<HorizontalLayoutGroup>().enabled = false;
        mRow1.GetComponent<HorizontalLayoutGroup>().enabled = true;

        mRow2.GetComponent<RectTransform>().sizeDelta = new Vector2(colMrow2 * mysteryWidth, 10);
        mRow2.GetComponent<HorizontalLayoutGroup>().enabled = false;
        mRow2.GetComponent<HorizontalLayoutGroup>().enabled = true;
    }

    private int TotalLength(string[] words, int index)
    {
        // Sums the lengths of words 0 to index, spaces not included; for chicken and soup with
        // index 1 it gives 11.
        int total = 0;
        for (int i = index; i >= 0; i--)
        {
            total += words[i].Length;
        }
        return total;
    }

    private void AssignBankLetters()
    {
        // Inserting each recipe letter at a random position from 0 to Count shuffles them as they
        // go; spaces are skipped.
        List<char> listBank = new List<char>();
        for (int i = 0; i < currentLevel.recipe.Length; i++)
        {
            if (currentLevel.recipe[i] != ' ')
            {
                listBank.Insert(Random.Range(0, listBank.Count + 1), currentLevel.recipe[i]);
            }
        }

        // Random lowercase letters are inserted the same way until the list matches the bank size;
        // if the recipe has more letters than the bank, only the first bankLetters.Length entries
        // are shown.
        for (int i = listBank.Count; i < bankLetters.Length; i++)
        {
            listBank.Insert(Random.Range(0, listBank.Count + 1), (char)('a' + Random.Range(0, 26)));
        }

        for (int i = 0; i < bankLetters.Length; i++)
        {
            bankLetters[i].GetComponent<BankLetterScript>().LetterText = listBank[i];
            bankLetters[i].GetComponent<BankLetterScript>().setTextImage(GetLetterImage(listBank[i]));
            bankLetters[i].GetComponent<Button>().interactable = true;
        }
    }

    public string RecipeName()
    {
        // Spaces are kept; only the case changes.
        return currentLevel.recipe.ToUpper();
    }

    private void IdleState()
    {
        // The check runs before the time is added, so the power-up idle prompts fire on the first
        // frame after more than 5 seconds have passed, then the count restarts.
        if (idleTime > 5)
        {
            powerRemove.GetComponent<PowerRemoveScript>().IdleState();
            powerAdd.GetComponent<PowerAddScript>().IdleState();
            idleTime = 0;
        }
        idleTime += Time.deltaTime;
    }

    public void ResetIdleState()
    {
        // Zeroing the timer puts off the next idle prompt by a full 5 seconds.
        idleTime = 0f;
    }

    public void CheckWord()
    {
        // Nothing happens until every shown, non-gap slot holds a letter.
        if (CheckAllFilled())
        {
            string guess = string.Empty;
            // Gaps are skipped, so a two-word answer is read without its space, e.g. egg tart
            // becomes eggtart.
            foreach (GameObject box in mysteryLetters)
            {
                if (box.activeSelf && box.transform.GetChild(0).gameObject.activeSelf)
                {
                    guess += box.GetComponentInChildren<MysteryLetterScript>().LetterText;
                }
            }
            // The mystery block stays active until MysteryBlockOff runs at 1.2 seconds.
            mysteryBlock.SetActive(true);
            if (main.list.levelList[main.level].CheckName(guess.ToLower()))
            {
                // Invoke calls these by name after the delays, so renaming RightGuess,
                // MysteryBlockOff or ToTransitionStageClear breaks them; the clear animation
                // starts at 1.25 seconds, after the block is off.
                Invoke("RightGuess", .75f);
                Invoke("MysteryBlockOff", 1.2f);
                Invoke("ToTransitionStageClear", 1.25f);
                // Progress is saved at once, before the delayed calls run: the next level index
                // and the coins plus this level's reward. main.level and main.coins themselves are
                // not changed here.
                PlayerPrefs.SetInt("LevelData", main.level + 1);
                PlayerPrefs.SetInt("CoinData", main.coins + currentLevel.coins);
                PlayerPrefs.Save();
            }
            else
            {
                Invoke("WrongGuess", .75f);
                Invoke("MysteryBlockOff", 1.2f);
            }

        }
    }

    private bool CheckAllFilled()
    {
        foreach (GameObject box in mysteryLetters)
        {
            if (box.activeSelf && box.transform.GetChild(0).gameObject.activeSelf)
            {
                // A blank letter means the slot is unfilled; with no shown, non-gap slots at all
                // this returns true.
                if (box.GetComponentInChildren<MysteryLetterScript>().LetterText == ' ')
                {
                    return false;
                }
            }
        }
        return true;
    }

    private void RightGuess()
    {
        foreach (GameObject box in mysteryLetters)
        {
            // Only shown, non-gap slots receive the result.
            if (box.activeSelf && box.transform.GetChild(0).gameObject.activeSelf)
            {
                box.GetComponentInChildren<MysteryLetterScript>().Result(true);
            }
        }
    }

    private void WrongGuess()
    {
        foreach (GameObject box in mysteryLetters)
        {
            if (box.activeSelf && box.transform.GetChild(0).gameObject.activeSelf)
            {
                box.GetComponentInChildren<MysteryLetterScript>().Result(false);
            }
        }
    }

    private void MysteryBlockOff()
    {
        mysteryBlock.SetActive(false);
    }

    public void SFXPlay(SFXManager.SFXType type)
    {
        sfxManager.PlaySFX(type);
    }

    public int GetIndexM()
    {
        // indexM is one past the last slot AssignMysteryLetters used, so this returns that slot's
        // index, e.g. 16 for chicken soup.
        return indexM - 1;
    }

    /// <summary>
    /// For example 'c' matches at i = 2 and returns letterImage[3]; a space or any non-letter falls
    /// through to the blank.
    /// </summary>
    public Sprite GetLetterImage(char _let)
    {
        for (int i = 0; i < 26; i++)
        {
            // Matches lowercase or uppercase. Index 0 of letterImage is the blank sprite and 1 to 26
            // are A to Z, so the array needs 27 entries.
            if (_let == 'a' + i || _let == 'A' + i)
            {
                return letterImage[i + 1];
            }
        }
        return letterImage[0];
    }

    public void OnClickRewardedAd(){
        // OnRewardedFinish is passed to the ads manager as the completion callback.
        UnityAdsManager.Instance.ShowRewardedAd(OnRewardedFinish);
        GameAnalyticsManager.Instance.CreateNewSingleStringEvent("freeCoinTapped");
    }

    private void OnRewardedFinish(){
        //This method is called right after watching Rewarded Ad is finished.
        main.coins += 5;
        // Only the in-memory coins and label change; nothing is written to PlayerPrefs here.
        coinHolder.text = "" + main.coins;
    }

    private void ShowInterstitialAd()
    {
        UnityAdsManager.Instance.ShowAd();
    }

    public void FBShareButton()
    {
        // Shares with no callbacks, so the share's outcome is not reported back here.
        FacebookManager.Instance.ShareLink();
        GameAnalyticsManager.Instance.CreateNewSingleStringEvent("facebookTapped");
    }
}
