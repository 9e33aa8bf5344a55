/*
 * Hint power-up costing 10 coins, with a step counter that decides what each use reveals. Step 0
 * puts the answer's first letter into slot 0. Step 1 puts its last letter into the slot
 * InGameScript.GetIndexM returns and shows the cast object. Later steps only show noneToDo, at no
 * cost. Before a letter is placed, each player-filled slot is cleared back to the bank, and
 * CastOff resets the counter.
 */
using UnityEngine;
using UnityEngine.UI;

public class PowerAddScript : MonoBehaviour
{
    [SerializeField] Text coinHolder;
    [SerializeField] GameObject minusCoin;
    [SerializeField] GameObject cast;
    [SerializeField] GameObject notEnough;
    [SerializeField] GameObject noneToDo;

    private GameObject[] bank;
    private GameObject[] mystery;
    private Animator anim;
    private int state;

    void Start()
    {
        bank = InGameScript.Instance.bankLetters;
        mystery = InGameScript.Instance.mysteryLetters;
        anim = GetComponent<Animator>();
    }

    public void AddMysteryLetters()
    {
        string recipeName = InGameScript.Instance.RecipeName();

        if (MainScript.Instance.coins >= 10)
        {
            string key = "@";
            int index = 0;

            if (state == 0)
            {
                // Appending string.Empty turns the char into a string; an empty recipe name would
                // throw here.
                key = recipeName[0] + string.Empty;
                index = 0;

				GameAnalyticsManager.Instance.CreateNewSingleStringEvent("powerupHint");
            }
            else if (state == 1)
            {
                key = recipeName[recipeName.Length - 1] + string.Empty;
                index = InGameScript.Instance.GetIndexM();

                cast.SetActive(true);
				GameAnalyticsManager.Instance.CreateNewSingleStringEvent("powerupHint");
            }
            else
            {
                noneToDo.SetActive(true);
                return;
            }

            for (int i = 0; i < mystery.Length; i++)
            {
                GameObject mLetter = mystery[i];

                // Only active slots with an active first child and an interactable button are
                // cleared. Hint slots stay because their OnClick does nothing.
                if (mLetter.activeSelf && mLetter.transform.GetChild(0).gameObject.activeSelf
                    && mLetter.GetComponentInChildren<Button>().interactable == true)
                {
                    // At step 1, slot 0 is skipped, which keeps the first-letter hint in place.
                    if (state != 1 || i != 0)
                    {
                        mLetter.GetComponentInChildren<MysteryLetterScript>().OnClick();
                    }
                }
            }

            foreach (GameObject bLetter in bank)
            {
                // Bank letters are compared against the lower-cased key, so a first letter 'S'
                // matches bank letter 's'.
                if (bLetter.GetComponent<BankLetterScript>().LetterText.ToString() == key.ToLower() &&
                    bLetter.GetComponent<Button>().interactable == true)
                {
                    InGameScript.Instance.ResetIdleState();
                    bLetter.GetComponent<Button>().interactable = false;
                    mystery[index].GetComponentInChildren<MysteryLetterScript>().React();
                    mystery[index].GetComponentInChildren<Button>().interactable = true;

                    char c = bLetter.GetComponent<BankLetterScript>().LetterText;
                    mystery[index].GetComponentInChildren<MysteryLetterScript>().LetterText = c;
                    mystery[index].GetComponentInChildren<MysteryLetterScript>().setTextImage(InGameScript.Instance.GetLetterImage(c));
                    mystery[index].GetComponentInChildren<MysteryLetterScript>().isHint = true;

                    // CheckWord runs after the slot is filled, so a completed answer is checked
                    // straight away.
                    InGameScript.Instance.CheckWord();

                    break;
                }
            }

            // The step advances and coins are charged even when no enabled bank letter matched.
            state++;

            InGameScript.Instance.SFXPlay(SFXManager.SFXType.PowerAdd);
            InGameScript.Instance.ResetIdleState();
            minusCoin.SetActive(true);
            // Coins cannot go below 0 here because this branch needs at least 10; for example, 25
            // becomes 15.
            MainScript.Instance.coins -= 10;
            coinHolder.text = string.Empty + MainScript.Instance.coins;

            PlayerPrefs.SetInt("CoinData", MainScript.Instance.coins);
        }
        else
        {
            notEnough.SetActive(true);
        }
    }

    public void IdleState()
    {
        anim.SetTrigger("Idle");
    }

    public void CastOff()
    {
        cast.SetActive(false);
        state = 0;
    }
}
