/*
 * Shows the stage-clear screen for the level just finished, with its recipe image, its uppercase
 * recipe name, its coin reward and a sparkle effect. Start fills these in on the first activation,
 * and OnEnable fills them in on later re-activations. The newGame flag tells the two cases apart.
 * LevelUp is guarded by clicked. It banks the level's coins, advances main.level and points the
 * transition panel either at the next stage or at the game-complete screen.
 */
using UnityEngine;
using UnityEngine.UI;

public class StageClearScript : MonoBehaviour {

    [SerializeField] GameObject transitionPanel;
    [SerializeField] GameObject starBurst;


    [SerializeField] GameObject cookbookPanel;
    [SerializeField] RectTransform cookbookButton;

    [SerializeField] Image cuisineImage;
    [SerializeField] Text cuisineName;



    [SerializeField] Text coinsAdded;


    [SerializeField] SFXManager sfxManager;

    MainScript main;
    Level currentLevel;

    private bool newGame;
    private bool clicked;


    void Awake()
    {
        newGame = true;
    }

	void Start ()
    {
        main = MainScript.Instance;

        //newgame boolean is necessary because every time you come back to game and enable the stage clear UI, the image will be the default image (remaining levels left with first level) 
        if (newGame)
        {
            newGame = false;

            currentLevel = main.list.levelList[main.level];

            cuisineImage.sprite = currentLevel.GetRecipeSprite();
            cuisineName.text = currentLevel.recipe.ToUpper();


            coinsAdded.text = "+" + currentLevel.coins;


            starBurst.SetActive(true);
            sfxManager.PlaySFX(SFXManager.SFXType.Sparkle);
            
        }

        clicked = false;
	}


    /// <summary>
    /// Unity calls this before Start on the first activation, when main is still unset and newGame
    /// is still true, so the refill is skipped there and left to Start.
    /// </summary>
    void OnEnable()
    {
        // The cookbook button is reset to zero scale each time the screen appears.
        cookbookButton.localScale = Vector3.zero;

        if (newGame == false)
        {
            currentLevel = main.list.levelList[main.level];

            cuisineImage.sprite = currentLevel.GetRecipeSprite();
            cuisineName.text = currentLevel.recipe.ToUpper();

            coinsAdded.text = "+" + currentLevel.coins;

            starBurst.SetActive(true);
            sfxManager.PlaySFX(SFXManager.SFXType.Sparkle);
        }

        clicked = false;
    }


    //when the player presses Next button
    public void LevelUp()
    {   
        // Stops repeated Next presses from adding coins or advancing the level more than once;
        // Start and OnEnable clear the flag again.
        if (clicked == false)
        {
            clicked = true;

            main.coins += currentLevel.coins;


            main.level += 1;

            // Once the index runs past the last entry, the game-complete transition runs instead.
            // For example, with ten levels, level 9 becomes 10 and the game ends.
            if (main.level >= main.list.levelList.Count)
            {
                ToTransitionGameComplete();
                return;
            }


            ToTransitionInGame();
        }
    }

    void ToTransitionInGame()
    {
        transitionPanel.SetActive(true);
        transitionPanel.GetComponent<Transition>().state = Transition.ChangeOverTo.StageClearToInGame;
    }

    void ToTransitionGameComplete()
    {
        transitionPanel.SetActive(true);
        transitionPanel.GetComponent<Transition>().state = Transition.ChangeOverTo.StageClearToCompleteStage;
    }



    public void CookbookOnClick()
    {
        cookbookPanel.SetActive(true);
        GameAnalyticsManager.Instance.CreateNewSingleStringEvent("cookbookOpened");
    }
}
