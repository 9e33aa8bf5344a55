using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One bank tile. Tapping it puts its letter into the first empty answer slot.
/// </summary>
public class BankLetterScript : MonoBehaviour
{
    [SerializeField] private Image textImage;

    private GameObject[] mystery;
    private Button button;
    private Animator anim;
    private char _let;

    void Start()
    {
        // The answer slots are cached at Start, so InGameScript.mysteryLetters must already be filled.
        mystery = InGameScript.Instance.mysteryLetters;
        button = GetComponent<Button>();
        anim = GetComponent<Animator>();
    }

    public char LetterText
    {
        get { return _let; }
        set { _let = value; }
    }

    public void React() { anim.SetTrigger("React"); }
    public void PowerReact() { anim.SetTrigger("PowerReact"); }

    public void OnClick()
    {
        // The first shown slot holding a space is empty; hint and placed letters are skipped.
        for (int i = 0; i < mystery.Length; i++)
        {
            if (mystery[i].activeSelf && mystery[i].transform.GetChild(0).gameObject.activeSelf)
            {
                MysteryLetterScript slot = mystery[i].GetComponentInChildren<MysteryLetterScript>();

                if (slot.LetterText == ' ')
                {
                    slot.LetterText = _let;
                    slot.setTextImage(InGameScript.Instance.GetLetterImage(_let));
                    mystery[i].GetComponentInChildren<Button>().interactable = true;
                    slot.React();
                    button.interactable = false;

                    InGameScript.Instance.ResetIdleState();
                    InGameScript.Instance.SFXPlay(SFXManager.SFXType.Button);
                    InGameScript.Instance.CheckWord();
                    break;
                }
            }
        }
    }

    public void setTextImage(Sprite image)
    {
        textImage.sprite = image;
    }
}
