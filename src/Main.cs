/*
 * Runs a spelling puzzle: each level shows ingredient pictures for a recipe from TheLists, and the
 * player fills hidden letter slots from a shuffled bank of letters. StartGame calls SetUp, which
 * prepares the pictures, slots and bank for the current level. Bank clicks go to AddLetter and
 * slot clicks to RemoveLetter. A wrong letter costs one of three lives in CheckLife, and CheckWord
 * advances when the slots spell the recipe id. Add, Delete and Skip are one-use hints.
 * Button.interactable doubles as letter state: a slot is filled when it is interactable, and a
 * bank letter is used when it is not.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Main : MonoBehaviour
{
    [SerializeField] private AudioClip sfx;
    public GameObject inGamePanel;
    public GameObject stageClearPanel;
    public GameObject stageFailPanel;
    public GameObject levelHolder;
    public GameObject BGMSwtch;
    public GameObject SFXSwtch;
    public GameObject SFXSource;
    public GameObject cuisineImage;
    public GameObject skipButton;
    public GameObject addButton;
    public GameObject deleteButton;
    public GameObject[] lifeBars;
    public GameObject[] imageIngr;
    public GameObject[] mysteryLetters;
    public GameObject[] bankLetters;
    /// <summary>
    /// Index into theList.food. It wraps to 0 after the last recipe.
    /// </summary>
    int level;
    /// <summary>
    /// Lives left, from 3 down to 0. lifeBars[HP - 1] is the bar hidden on the next loss.
    /// </summary>
    int HP;
    /// <summary>
    /// Keeps StartGame from rebuilding a level already in play. It is cleared when all lives are
    /// lost.
    /// </summary>
    bool started;
    TheLists theList;

    // Start is called before the first frame update
    void Start()
    {
        theList = GetComponent<TheLists>();

        level = 0;
        HP = 3;
        started = false;
    }

    // Update is called once per frame
    void Update()
    {

    }

    void SetUp()
    {
        levelHolder.GetComponent<Text>().text = "Level " + (level + 1);
        StampIngredientSprite();
        AssignMysteryLetters();
        AssignBankLetters();
    }

	
	void StampIngredientSprite ()
	{
		var food = theList.food[level];
		// Every image slot but the last shows the recipe's first ingredients in order, and the
		// last slot gets a random one from the rest. With 4 slots and 6 ingredients, slots 0 to 2
		// show ingredients 0 to 2 and slot 3 shows one of 3 to 5. The recipe therefore needs at
		// least as many ingredients as there are slots.
		for(int x=0; x<imageIngr.Length - 1; x++)
		imageIngr[x].GetComponent<Image>().sprite = GetIngrSprite(food.ingredients[x]);

		imageIngr[imageIngr.Length - 1].GetComponent<Image>().sprite = GetIngrSprite(food.ingredients[Random.Range(imageIngr.Length-1, food.ingredients.Count)]);
	}
	
    void AssignMysteryLetters()
    {
        int wordSize = theList.food[level].id.Length;
        for (int i = 0; i < mysteryLetters.Length; i++)
        {
            mysteryLetters[i].GetComponent<Button>().interactable = false;
            mysteryLetters[i].GetComponent<Letter>().let = ' ';
            mysteryLetters[i].GetComponent<Image>().sprite = GetLetters(' ', 'M');
            // Hyphen positions in the id are marked as spaces so AddLetter never fills them. Slots
            // past the end of the word are hidden.
            mysteryLetters[i].GetComponent<Letter>().space = (i < wordSize && theList.food[level].id[i] == '-');
            mysteryLetters[i].SetActive(i < wordSize);
        }
    }

    void AssignBankLetters()
    {
        var words = new List<char>();
        // words starts empty, so x covers every bank button. A position inside the id adds that
        // letter, while hyphens and positions past the id add a random A to Z filler. Each letter
        // is inserted at a random index below the current count, which shuffles the bank. For id
        // 'PHO' and 5 buttons, the bank holds P, H, O and two fillers in random order.
        for(int x = words.Count; x < bankLetters.Length; x++)
        {
            if (x < theList.food[level].id.Length && theList.food[level].id[x] != '-')
            {
                words.Insert(Random.Range(0, words.Count), theList.food[level].id[x]);
            }
            else {
                words.Insert(Random.Range(0, words.Count), (char)('A' + Random.Range(0, 26)));
            }

        }

        for (int i = 0; i < bankLetters.Length; i++)
        {
            bankLetters[i].GetComponent<Letter>().let = words[i];
            bankLetters[i].GetComponent<Button>().interactable = true;
            bankLetters[i].GetComponent<Image>().sprite = GetLetters(words[i], 'B');
        }
    }

    void CheckWord()
    {
        string answer = string.Empty;
        Recipe food = theList.food[level];

        for (int i = 0; i < food.id.Length; i++)
        {
            answer += mysteryLetters[i].GetComponent<Letter>().let;
        }

        // Hyphen slots still hold ' ' because AddLetter skips them, so hyphens in the id are
        // compared as spaces.
        if (answer == food.id.ToUpper().Replace('-', ' '))
        {
            stageClearPanel.SetActive(true);
            cuisineImage.GetComponent<Image>().sprite = food.sprite;
            level++;
            // Clearing the last recipe restarts at level 0 with full lives.
            if (level >= theList.food.Count)
            {
                level = 0;
                HP = 3;
                for (int i = 0; i < lifeBars.Length; i++)
                {
                    lifeBars[i].SetActive(true);
                }
            }
            SetUp();
        }
    }

    void CheckLife()
    {
        lifeBars[HP - 1].SetActive(false);
        HP--;

        // Since Skip takes a life, the skip button stays usable only while HP is above 1.
        skipButton.GetComponent<Button>().interactable = (HP > 1);
        if (HP <= 0)
        {
            stageFailPanel.SetActive(true);
            inGamePanel.SetActive(false);
            level = 0;
            HP = 3;
            for (int i = 0; i < lifeBars.Length; i++)
            {
                lifeBars[i].SetActive(true);
            }

            // On the last loss the hint buttons reappear, and started is cleared so the next
            // StartGame sets up level 0.
            skipButton.SetActive(true);
            addButton.SetActive(true);
            deleteButton.SetActive(true);
            started = false;
        }
    }

    public void StartGame()
    {
        if (!started)
            SetUp();
        started = true;
    }





    public void AddLetter(GameObject g)
    {
        int i = 0;
        while (i < mysteryLetters.Length)
        {
            // The target is the first visible, empty, non-hyphen slot. If there is none, nothing
            // moves and only CheckWord runs.
            if (mysteryLetters[i].activeSelf && !mysteryLetters[i].GetComponent<Button>().interactable && !mysteryLetters[i].GetComponent<Letter>().space)
            {
                // The bank button is spent and the slot becomes clickable, so RemoveLetter can
                // send the letter back.
                g.GetComponent<Button>().interactable = false;
                mysteryLetters[i].GetComponent<Button>().interactable = true;
                mysteryLetters[i].GetComponent<Letter>().let = g.GetComponent<Letter>().let;
                mysteryLetters[i].GetComponent<Image>().sprite = GetLetters(mysteryLetters[i].GetComponent<Letter>().let, 'M');
                var check = theList.food[level].id.ToUpper();
                // The letter is judged against its own position in the uppercased id, so each
                // wrong placement costs a life immediately.
                if(g.GetComponent<Letter>().let != check[i])
                {
                    CheckLife();
                }
                break;
            }
            i++;
        }
        CheckWord();
    }

    public void RemoveLetter(GameObject g)
    {
        for (int i = 0; i < bankLetters.Length; i++)
        {
            // Re-enables the first used bank button holding the same letter. A life lost on that
            // letter is not returned.
            if (bankLetters[i].GetComponent<Letter>().let == g.GetComponent<Letter>().let && !bankLetters[i].GetComponent<Button>().interactable)
            {
                bankLetters[i].GetComponent<Button>().interactable = true;
                g.GetComponent<Button>().interactable = false;
                g.GetComponent<Letter>().let = ' ';
                g.GetComponent<Image>().sprite = GetLetters(' ', 'M');
                break;
            }
        }
    }

    public void PlaySFX()
    {
        SFXSource.GetComponent<AudioSource>().PlayOneShot(sfx);
    }

    public void OpenMusic()
    {
        BGMSwtch.SetActive(!BGMSwtch.activeSelf);
        SFXSwtch.SetActive(!SFXSwtch.activeSelf);
    }

    public void MusicSwitch()
    {
        // BGM is this object's AudioSource and SFX is the one on SFXSource; each is enabled or
        // disabled to match its toggle.
        GetComponent<AudioSource>().enabled = BGMSwtch.GetComponent<Toggle>().isOn;
        SFXSource.GetComponent<AudioSource>().enabled = SFXSwtch.GetComponent<Toggle>().isOn;
    }

    Sprite GetIngrSprite (string name)
	{
		foreach(Ingredient ingr in theList.ingredient)
		{
			if (name == ingr.id)
			{
				return ingr.sprite;
			}
		}
		return theList.ingredient[0].sprite;
	}

    Sprite GetLetters (char let, char type)
    {
        // The sprite lists hold a blank at index 0 and A to Z at 1 to 26. 'C' gives x = 2 and
        // index 3, while ' ' or any non-uppercase character falls through to index 0. Type 'B'
        // picks the bank set, and any other type picks the mystery set.
        for(int x = 0; x < 26; x++)
        {
            if(let == 'A'+x)
            {
                if(type == 'B')
                {
                    return theList.bankLetters[x + 1];
                }
                return theList.mysteryLetters[x + 1];
            }
        }
        if(type == 'B')
        {
            return theList.bankLetters[0];
        }
         
        return theList.mysteryLetters[0];
    }

    public void Skip () {
        // Skip takes a life directly rather than through CheckLife, then advances as on a correct
        // answer.
        lifeBars[HP - 1].SetActive(false);
        HP--;

        stageClearPanel.SetActive(true);
        cuisineImage.GetComponent<Image>().sprite = theList.food[level].sprite;
        level++;
        if (level >= theList.food.Count)
        {
            level = 0;
            HP = 3;
            for (int i = 0; i < lifeBars.Length; i++)
            {
                lifeBars[i].SetActive(true);
            }
        }
        SetUp();
        // Only CheckLife makes the skip button interactable again.
        skipButton.GetComponent<Button>().interactable = false;

    }

    public void Add () {
        // If slot 0 already holds a letter, one used bank button with that letter is freed first.
        if (mysteryLetters[0].GetComponent<Button>().interactable == true)
        {
            foreach (var item in bankLetters)
            {
                if (!item.GetComponent<Button>().interactable && mysteryLetters[0].GetComponent<Letter>().let == item.GetComponent<Letter>().let)
                {
                    item.GetComponent<Button>().interactable = true;
                    break;
                }
            }
        }

        foreach (var item in bankLetters)
        {
            // Moves the first free bank letter that equals the id's first character into slot 0.
            // Slot 0 is made non-interactable and marked as a space, so it cannot be clicked back
            // and AddLetter passes over it.
            if (item.GetComponent<Button>().interactable && item.GetComponent<Letter>().let == theList.food[level].id[0])
            {
                item.GetComponent<Button>().interactable = false;
                mysteryLetters[0].GetComponent<Button>().interactable = false;
                mysteryLetters[0].GetComponent<Letter>().let = item.GetComponent<Letter>().let;
                mysteryLetters[0].GetComponent<Letter>().space = true;
                mysteryLetters[0].GetComponent<Image>().sprite = GetLetters(item.GetComponent<Letter>().let, 'M');
                break;
            }
        }

        addButton.GetComponent<Button>().interactable = false;
    }

    public void Delete () {

        bool anyEligible = false;
        // anyEligible records whether some free bank letter is absent from the word. Without one,
        // the loop below makes a single random try and stops.
        foreach (var item in bankLetters)
        {
            if (item.GetComponent<Button>().interactable && CheckLet(item.GetComponent<Letter>().let))
                anyEligible = true;
        }

        int i = 0;
        // Picks random buttons until one free letter that is not in the word has been disabled.
        do
        {
            int ran = Random.Range(0, bankLetters.Length);
            bool ifEligible = bankLetters[ran].GetComponent<Button>().interactable && CheckLet(bankLetters[ran].GetComponent<Letter>().let);
            if (ifEligible)
            {
                bankLetters[ran].GetComponent<Button>().interactable = false;
                i++;
            }
        } while (i < 1 && anyEligible);

        deleteButton.GetComponent<Button>().interactable = false;
    }

    /// <summary>
    /// Returns true when c does not occur in the recipe id. The comparison is case-sensitive.
    /// </summary>
    private bool CheckLet (char c) {
        string word = theList.food[level].id;
        for (int i = 0; i < word.Length; i++)
        {
            char let = word[i];
            if (c == let)
                return false;
        }
        return true;
    }
}
