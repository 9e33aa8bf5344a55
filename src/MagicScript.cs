/*
 * Editor helpers run from the component's context menu. They rebuild the bank letter buttons and
 * the mystery letter slots from prefabs, placing them under scene objects found by name. The new
 * objects are handed to the in-game panel's InGameScript as arrays in creation order. A third
 * command resets saved progress to level 0 and 15 coins.
 */
using System.Collections.Generic;
using UnityEngine;

public class MagicScript : MonoBehaviour
{
    [SerializeField] GameObject inGamePanel;
    [SerializeField] GameObject bankLetterPrefab;
    [SerializeField] GameObject mysteryLetterPrefab;

    [ContextMenu("Instantiate Bank Letters")]
    public void InstantiateBankLetters()
    {
        GameObject bankLetterHolder = GameObject.Find("BankLettersHolder");

        // Children are removed from last to first, using DestroyImmediate because deferred Destroy
        // is not allowed in edit mode.
        for (int i = bankLetterHolder.transform.childCount - 1; i >= 0; i--)
        {
            DestroyImmediate(bankLetterHolder.transform.GetChild(i).gameObject);
        }

        // Eighteen letters go in two rows of nine, 85 units apart. x runs -340, -255 and so on up
        // to 340; after the ninth letter (i == 8), x returns to -340 and y drops from 47.5 to
        // -47.5.
        float curPosX = -340f;
        float curPosY = 47.5f;
        List<GameObject> bankLetterList = new List<GameObject>();

        for (int i = 0; i < 18; i++)
        {
            GameObject bankLetterObject = Instantiate(bankLetterPrefab, bankLetterHolder.transform);
            bankLetterObject.name = "Bank Letter " + (i + 1);
            bankLetterObject.GetComponent<RectTransform>().anchoredPosition = new Vector2(curPosX, curPosY);
            // The position is set first and then converted to anchors; the prefab must carry an
            // Anchorer.
            bankLetterObject.GetComponent<Anchorer>().SetAnchorSameToSize();

            bankLetterList.Add(bankLetterObject);

            curPosX = curPosX + 85f;

            if (i == 8)
            {
                curPosX = -340f;
                curPosY = -47.5f;
            }
        }

        inGamePanel.GetComponent<InGameScript>().bankLetters = bankLetterList.ToArray();
    }

    [ContextMenu("Instantiate Mystery Letters")]
    public void InstantiateMysteryLetters()
    {
        GameObject mysteryLetterHolderOne = GameObject.Find("MRow (1)");
        GameObject mysteryLetterHolderSecond = GameObject.Find("MRow (2)");

        for (int i = mysteryLetterHolderOne.transform.childCount - 1; i >= 0; i--)
        {
            DestroyImmediate(mysteryLetterHolderOne.transform.GetChild(i).gameObject);
        }
        for (int i = mysteryLetterHolderSecond.transform.childCount - 1; i >= 0; i--)
        {
            DestroyImmediate(mysteryLetterHolderSecond.transform.GetChild(i).gameObject);
        }

        List<GameObject> mysteryLetterList = new List<GameObject>();
        GameObject transformHolder = mysteryLetterHolderOne;

        // Indices 0 to 12 go to the first row. The switch comes after index 12 is added, so the
        // remaining 13 go to the second row.
        for (int i = 0; i < 26; i++)
        {
            GameObject mysteryLetterObject = Instantiate(mysteryLetterPrefab, transformHolder.transform);
            mysteryLetterObject.name = "Mystery Letter " + (i + 1);
            // The prefab needs at least one child, which gets the same number in its name.
            mysteryLetterObject.transform.GetChild(0).name = "Button " + (i + 1);
            mysteryLetterList.Add(mysteryLetterObject);

            if (i == 12)
            {
                transformHolder = mysteryLetterHolderSecond;
            }
        }

        inGamePanel.GetComponent<InGameScript>().mysteryLetters = mysteryLetterList.ToArray();
    }

    [ContextMenu("Reset Save Data")]
    public void ResetData()
    {
        // Only stored data changes here; MainScript's in-memory level and coins are left as they
        // are.
        PlayerPrefs.DeleteAll();
        PlayerPrefs.SetInt("LevelData", 0);
        PlayerPrefs.SetInt("CoinData", 15);
        PlayerPrefs.Save();
    }
}
