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
            // Returns player-placed letters first, so every non-hint letter is back in the bank
            // before any are picked.
            foreach (GameObject mLetter in mystery)
            {
                if (mLetter.activeSelf && mLetter.transform.GetChild(0).gameObject.activeSelf
                    && mLetter.GetComponentInChildren<Button>().interactable == true)
                {
                    mLetter.GetComponentInChildren<MysteryLetterScript>().OnClick();
                }
            }

            // w starts as all enabled bank letters.
            List<GameObject> w = new List<GameObject>();

            foreach (GameObject bLetter in bank)
            {
                if (bLetter.GetComponent<Button>().interactable)
                {
                    w.Add(bLetter);
                }
            }

            // Takes one bank letter out of w per answer character, so repeated letters keep their
            // copies. What stays in w is treated as wrong.
            for (int i = 0; i < recipeName.Length; i++)
            {
                foreach (GameObject bLetter in w)
                {
                    if (recipeName[i].ToString().ToLower() == bLetter.GetComponent<BankLetterScript>().LetterText.ToString())
                    {
                        w.Remove(bLetter);
                        break;
                    }
                }
            }

            int toDisable = 0;

            // Disables half the wrong letters, rounded up, or all of them when that half is under
            // 3. Example: 7 wrong gives 4, and 4 wrong gives all 4 and shows cast.
            if ((w.Count + 1) / 2 < 3)
            {
                toDisable = w.Count;
                cast.SetActive(true);
            }
            else
            {
                toDisable = (w.Count + 1) / 2;
            }

            // No wrong letters left: shows noneToDo and charges nothing.
            if (toDisable <= 0)
            {
                noneToDo.SetActive(true);
                return;
            }

			GameAnalyticsManager.Instance.CreateNewSingleStringEvent("powerupRemove");

            for (int i = 0; i < toDisable; i++)
            {
                // Picks at random without repeats, because each chosen letter leaves w.
                int r = Random.Range(0, w.Count);

                w[r].GetComponent<BankLetterScript>().PowerReact();
                w[r].GetComponent<Button>().interactable = false;
                w.Remove(w[r]);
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

    public void CastOff()
    {
        cast.SetActive(false);
    }
}
