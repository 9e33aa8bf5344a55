/*
 * One slot of the answer word, holding a letter char and showing its image. Clicking a filled,
 * non-hint slot gives the letter back to the bank by re-enabling the first disabled bank letter
 * with the same char. The slot then disables itself and blanks to a space. Hint slots ignore
 * clicks, and the remaining methods only fire animator triggers.
 */
using UnityEngine;
using UnityEngine.UI;

public class MysteryLetterScript : MonoBehaviour
{
    [SerializeField] private Image textImage;

    private GameObject[] bank;
    private Button button;
    private Animator anim;
    private char _let;
    public bool isHint;

    void Start()
    {
        // InGameScript.Instance and its bankLetters array must already exist when this Start runs;
        // the array is read once here.
        bank = InGameScript.Instance.bankLetters;
        button = GetComponent<Button>();
        anim = GetComponent<Animator>();

        isHint = false;
    }

    public char LetterText
    {
        get { return _let; }
        set { _let = value; }
    }

    public void Pressed()
    {
        // The press animation plays only while the button is interactable.
        if (button.interactable)
        {
            anim.SetTrigger("Pressed");
        }
    }

    public void Released() { anim.SetTrigger("Normal"); }
    public void React() { anim.SetTrigger("React"); }
    public void PowerReact() { }

    public void OnClick()
    {
        if (!isHint)
        {
            for (int i = 0; i < bank.Length; i++)
            {
                // With duplicate letters, the first disabled match in bank order is restored; if
                // none is disabled, nothing changes.
                if (bank[i].GetComponent<BankLetterScript>().LetterText == _let)
                {
                    if (!bank[i].GetComponent<Button>().interactable)
                    {
                        InGameScript.Instance.ResetIdleState();
                        bank[i].GetComponent<BankLetterScript>().React();
                        bank[i].GetComponent<Button>().interactable = true;
                        button.interactable = false;
                        // A space marks the slot as empty, and its image becomes whatever
                        // GetLetterImage returns for a space.
                        _let = ' ';

                        setTextImage(InGameScript.Instance.GetLetterImage(_let));

                        InGameScript.Instance.SFXPlay(SFXManager.SFXType.Button);
                        break;
                    }
                }
            }
        }
    }

    public void Result(bool result)
    {
        if (result)
        {
            anim.SetTrigger("Correct");
        }
        else
        {
            anim.SetTrigger("Wrong");
        }
    }

    public void setTextImage(Sprite image)
    {
        textImage.sprite = image;
    }
}
