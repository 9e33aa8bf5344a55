/*
 * Removal power-up costing 10 coins. It first sends every player-placed letter back to the bank,
 * then collects the enabled bank letters and strikes one match per answer character, treating what
 * remains as wrong. It disables half of those at random, rounded up, or all of them when that half
 * would be under 3, in which case the cast object is shown. With nothing to remove, it shows
 * noneToDo and charges nothing.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PowerRemoveScript : MonoBehaviour
{
    [SerializeField] Text coinHolder;
    [SerializeField] GameObject minusCoin;
    [SerializeField] GameObject cast;
    [SerializeField] GameObject notEnough;
    [SerializeField] GameObject noneToDo;

    private GameObject[] bank;
    private GameObject[] mystery;
    private Animator anim;

    void Start()
    {
        bank = InGameScript.Instance.bankLetters;
        mystery = InGameScript.Instance.mysteryLetters;
        anim = GetComponent<Animator>();
    }

    public void RemoveBankLetters()
    {
        string recipeName = InGameScript.Instance.RecipeName();

        if (MainScript.Instance.coins >= 10)
        {
            foreach (GameObject mLetter in mystery)
            {
                // Clearing first means letters already placed in the word are counted among the
                // enabled bank letters.
                if (mLetter.activeSelf && mLetter.transform.GetChild(0).gameObject.activeSelf
                    && mLetter.GetComponentInChildren<Button>().interactable == true)
                {
                    mLetter.GetComponentInChildren<MysteryLetterScript>().OnClick();
                }
            }

            // wrongLetters starts as all enabled bank letters.
            List<GameObject> wrongLetters = new List<GameObject>();

            foreach (GameObject bLetter in bank)
            {
                if (bLetter.GetComponent<Button>().interactable)
                {
                    wrongLetters.Add(bLetter);
                }
            }

            // Takes one bank letter out of wrongLetters per answer character, so repeated letters
            // keep their copies. What stays in wrongLetters is treated as wrong.
            for (int i = 0; i < recipeName.Length; i++)
            {
                foreach (GameObject bLetter in wrongLetters)
                {
                    // The answer character is lower-cased before matching, while bank letters are
                    // compared as stored.
                    if (recipeName[i].ToString().ToLower() == bLetter.GetComponent<BankLetterScript>().LetterText.ToString())
                    {
                        wrongLetters.Remove(bLetter);
                        break;
                    }
                }
            }

            int toDisable = 0;

            // With 7 wrong letters, (7+1)/2 = 4, so 4 are disabled. With 4 wrong, the half is 2,
            // which is under 3, so all 4 go. With 0 wrong, toDisable is 0, so cast is shown, then
            // noneToDo, and the method returns.
            if ((wrongLetters.Count + 1) / 2 < 3)
            {
                toDisable = wrongLetters.Count;
                cast.SetActive(true);
            }
            else
            {
                toDisable = (wrongLetters.Count + 1) / 2;
            }

            if (toDisable <= 0)
            {
                noneToDo.SetActive(true);
                return;
            }

			GameAnalyticsManager.Instance.CreateNewSingleStringEvent("powerupRemove");

            for (int i = 0; i < toDisable; i++)
            {
                // Picks at random without repeats, because each chosen letter leaves wrongLetters.
                int r = Random.Range(0, wrongLetters.Count);

                wrongLetters[r].GetComponent<BankLetterScript>().PowerReact();
                wrongLetters[r].GetComponent<Button>().interactable = false;
                // Removing the chosen letter shrinks the range for the next Random.Range, whose
                // upper bound is exclusive.
                wrongLetters.Remove(wrongLetters[r]);
            }

            InGameScript.Instance.SFXPlay(SFXManager.SFXType.PowerRemove);
            InGameScript.Instance.ResetIdleState();
            minusCoin.SetActive(true);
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

    /// <summary>
    /// Only hides the cast object; this power-up keeps no step counter.
    /// </summary>
    public void CastOff()
    {
        cast.SetActive(false);
    }
}
