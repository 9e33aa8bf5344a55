/*
 * Plays the game scene level by level through the harness. ToLevel saves a zero-based LevelData
 * and a coin count and plays in; the tests then spell answers with Spell, tap the hint and remove
 * buttons, and read the answer boxes back as text. Answer prints each shown box's letter, with '_'
 * for an empty box, and Layout prints every box as a letter slot, a word gap or an unused box. The
 * expected coin counts follow the costs and rewards the tests assume, such as 10 coins for each
 * hint or remove.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>Jobs 1 to 8 and 18: the opening, a level, answering, hints and the way back.</summary>
public class PlayTests : Harness
{
    [Fact]
    public void OpeningShowsTheMenuASecondAfterTheSwap()
    {
        Start(Scenes.Game);
        // One second after Start, both the opening and the menu are hidden; half a second later
        // the menu and logo show.
        Run("tap Start", "wait 1");
        Assert.False(Shown("Opening"));
        Assert.False(Shown("Menu"));
        Run("wait 0.5");
        Assert.True(Shown("Menu") && Shown("Logo"));
        Assert.All(new[] { "Main Camera", "Environment", "Lid" }, a => Assert.Equal("TransitionTrigger", Trigger(a)));
        Run("wait 1");
        Assert.False(Shown("Transition"));
    }

    [Fact]
    public void PlaySetsUpTheFirstLevel()
    {
        // LevelData 0 shows as Level 1; the first dish has five letters, so there are five empty
        // boxes and no second row.
        ToLevel(0);
        Assert.Equal("Level 1", Text("Level"));
        Assert.Equal("10", Text("Coins"));
        Assert.Equal(new[] { "dough", "tomato", "cheese", "basil" }, Enumerable.Range(1, 4).Select(i => Get<Image>("Ingredient " + i).sprite.name));
        Assert.Equal("CHEESE", Text("Name 3"));
        // An ingredient's label stays hidden until its card is zoomed.
        Assert.False(Shown("Label 3"));
        Assert.Equal("_____", Answer());
        Assert.False(Shown("MRow (2)"));
        Assert.Equal(1, PlayerPrefs.GetInt("TimesPlayed"));
        Assert.DoesNotContain(EngineHost.Log, l => l.Contains("Exception"));
    }

    [Fact]
    public void AnswerBoxesWrapAWordThatWouldPassTwelveAndTheBankHoldsEveryLetter()
    {
        ToLevel(1);
        // Two five-letter words with one gap fill eleven of the 26 boxes, and the other fifteen
        // stay unused.
        Assert.Equal("xxxxx xxxxx---------------", Layout());
        Assert.False(Shown("MRow (2)"));

        Run("call InGame LevelUpCheat");
        // The next dish traced: chicken takes boxes 1 to 7; a space and noodle would need 14 boxes
        // of the 13-box first row, so boxes 8 to 13 are off and noodle starts at box 14, then one
        // gap and soup, with two boxes unused.
        Assert.Equal("xxxxxxx------xxxxxx xxxx--", Layout());
        Assert.True(Shown("MRow (2)"));
        Assert.Equal(13, Find("MRow (2)").transform.childCount);
        // The 18 tiles must hold each letter of chickennoodlesoup at least as often as the answer
        // uses it, for example three o's; that leaves one spare tile beside the 17 letters.
        string bank = new string(Bank.Select(Letter).ToArray());
        Assert.Equal(18, bank.Length);
        Assert.All("chickennoodlesoup".GroupBy(c => c), g => Assert.True(bank.Count(c => c == g.Key) >= g.Count()));
    }

    /// <summary>
    /// Each box becomes 'x' when its letter slot shows, ' ' when the box is active but its slot is
    /// hidden between words, and '-' when the box is unused.
    /// </summary>
    private string Layout()
    {
        return new string(Boxes.Select(b => !b.activeSelf ? '-' : b.transform.GetChild(0).gameObject.activeSelf ? 'x' : ' ').ToArray());
    }

    [Fact]
    public void AWrongAnswerUnblocksAndARightOneSavesAndClearsTheStage()
    {
        ToLevel(0);
        // Pizaz fills all five boxes, so the answer is checked; the block stops further taps until
        // the 1.3-second wait ends with the Wrong trigger.
        Spell("pizaz");
        Assert.True(Shown("MysteryBlock"));
        Run("wait 1.3");
        Assert.Equal("Wrong", Trigger("Button 1"));
        Assert.False(Shown("MysteryBlock"));

        // Tapping boxes 5 and 4 sends their letters back, which leaves 18 − 3 = 15 tappable tiles.
        Run("tap Button 5", "tap Button 4");
        Assert.Equal("piz__", Answer());
        Assert.Equal(15, Bank.Count(b => b.GetComponent<Button>().interactable));
        // Completing pizza is right: LevelData moves to 1 and the coins go from 10 to 15, a reward
        // of 5.
        Spell("za");
        Run("wait 1.3");
        Assert.Equal("Correct", Trigger("Button 5"));
        Assert.Equal(1, PlayerPrefs.GetInt("LevelData"));
        Assert.Equal(15, PlayerPrefs.GetInt("CoinData"));
        Run("wait 0.5");
        Assert.True(Shown("StageClear"));
        Assert.False(Shown("InGame"));
    }

    [Fact]
    public void StageClearShowsTheDishAndNextAddsTheCoinsWithAnInterstitialOnTheFourthLevel()
    {
        ToLevel(2);
        Spell("chickennoodlesoup");
        Run("wait 2");
        Assert.Equal("chicken_noodle_soup", Get<Image>("Dish").sprite.name);
        Assert.Equal("CHICKEN NOODLE SOUP", Text("DishName"));
        Assert.Equal("+10", Text("CoinsAdded"));
        Assert.True(Logged("Sound: Sparkle"));
        Run("tap Cookbook");
        Assert.True(Shown("CookbookPanel"));

        int ads = EngineHost.Log.Count(l => l == "Unity Ads: showing video");
        // The coins here are the 10 from ToLevel plus the dish's +10, and reaching the fourth
        // level shows one more interstitial.
        Run("tap Next", "tap Next", "wait 2");
        Assert.Equal("Level 4", Text("Level"));
        Assert.Equal("20", Text("Coins"));
        Assert.Equal(ads + 1, EngineHost.Log.Count(l => l == "Unity Ads: showing video"));
        Spell("pancake");
        Run("wait 2");
        Assert.Equal("PANCAKE", Text("DishName"));
        Assert.Equal("+5", Text("CoinsAdded"));
    }

    [Fact]
    public void NextAfterTheLastLevelShowsGameCompleteAndPlayReturnsThere()
    {
        ToLevel(3);
        Spell("pancake");
        // Pancake ends the fourth and last level, so Next leads to GameComplete and level becomes
        // 4, one past the last index.
        Run("wait 2", "tap Next", "wait 2");
        Assert.True(Shown("GameComplete") && Shown("Confetti"));
        Assert.Equal("Foreground", Get<Renderer>("Confetti").sortingLayerName);
        Assert.Equal("TweenInTrigger", Trigger("CompleteLogo"));
        Assert.Equal(4, MainScript.Instance.level);

        Run("tap Back To Menu", "wait 2");
        Assert.True(Shown("Menu"));
        Assert.False(Shown("GameComplete"));
        // Play from the menu returns to GameComplete rather than to a level.
        Run("tap Play", "wait 2");
        Assert.True(Shown("GameComplete"));
        Assert.False(Shown("InGame"));
    }

    [Fact]
    public void HintPlacesTheFirstThenTheLastLetterAndThenHasNoneToDo()
    {
        // Trace at 30 coins: z sits wrongly in box 1; the first hint puts p there for 10 coins,
        // and the second puts a in box 5 for 10 more, leaving 10.
        ToLevel(0, 30);
        Spell("z");
        Run("tap Hint");
        Assert.Equal("p____", Answer());
        Assert.Equal("20", Text("Coins"));
        Assert.True(Shown("MinusCoins"));
        Run("wait 0.6");
        Assert.False(Shown("MinusCoins"));

        Run("tap Hint");
        Assert.Equal("p___a", Answer());
        Spell("i");
        Assert.Equal("pi__a", Answer());
        // A letter placed by a hint stays in place when its box is tapped.
        Run("tap Button 1");
        Assert.Equal("pi__a", Answer());

        // With the first and last letters placed there is nothing left to hint, so NoneToDo shows
        // and the 10 coins are kept and saved.
        Run("tap Hint");
        Assert.True(Shown("NoneToDo"));
        Assert.Equal(10, MainScript.Instance.coins);
        Assert.Equal(10, PlayerPrefs.GetInt("CoinData"));
    }

    [Fact]
    public void HintWithoutTenCoinsShowsNotEnough()
    {
        // Nine coins is one short of a hint or a remove, so both taps only show NotEnough and all
        // 18 tiles stay tappable.
        ToLevel(0, 9);
        Run("tap Hint", "tap Remove");
        Assert.True(Shown("NotEnough"));
        Assert.Equal("_____", Answer());
        Assert.Equal(18, Bank.Count(b => b.GetComponent<Button>().interactable));
        Run("wait 1.1");
        Assert.False(Shown("NotEnough"));
    }

    [Fact]
    public void RemoveDisablesHalfTheWrongLettersRoundedUpThenAllThenHasNoneToDo()
    {
        // Trace at 40 coins: pizza uses 5 of the 18 tiles, leaving 13 wrong ones. The removes
        // disable ceil(13/2) = 7, then 3 of the 6 left, then the last 3, at 10 coins each, and the
        // placed letters leave the answer.
        ToLevel(0, 40);
        Spell("pi");
        foreach (int disabled in new[] { 7, 10, 13 })
        {
            Run("tap Remove");
            Assert.Equal(disabled, Bank.Count(b => !b.GetComponent<Button>().interactable));
        }
        Assert.Equal("_____", Answer());
        Assert.True(Shown("RemoveCast"));
        // The five tiles left tappable are pizza's own letters.
        Assert.Equal("aipzz", new string(Bank.Where(b => b.GetComponent<Button>().interactable).Select(Letter).OrderBy(c => c).ToArray()));

        // A fourth remove has no wrong tile left, so it shows NoneToDo and charges nothing,
        // leaving 10 coins.
        Run("tap Remove");
        Assert.True(Shown("NoneToDo"));
        Assert.Equal(10, MainScript.Instance.coins);
    }

    [Fact]
    public void ACardZoomsAndShowsItsNameWhileNoOtherCanZoom()
    {
        ToLevel(0);
        // While card 2 is zoomed, tapping card 3 does nothing; tapping card 2 again unzooms it, so
        // card 3 can then zoom.
        Run("tap Ingredient 2", "tap Ingredient 3");
        Assert.True(Get<Animator>("Ingredient 2").GetBool("Zoom") && Shown("Label 2"));
        Assert.False(Get<Animator>("Ingredient 3").GetBool("Zoom") || Shown("Label 3"));
        Run("tap Ingredient 2", "tap Ingredient 3");
        Assert.False(Shown("Label 2"));
        Assert.True(Shown("Label 3"));
    }

    [Fact]
    public void BackReturnsToTheMenu()
    {
        ToLevel(0);
        Run("tap Back");
        Assert.Equal("TweenOut", Trigger("InGame"));
        Run("wait 2");
        Assert.True(Shown("Menu"));
        Assert.False(Shown("InGame"));
        Assert.True(Shown("LidParticleLeft") && Shown("LidParticleRight") && Shown("GameLogo"));
        Assert.True(Logged("GameAnalytics: gameBacked"));
        Run("tap Play", "wait 2", "tap Ingredient 1");
        Assert.True(Shown("Name 1"));
    }

    [Fact]
    public void IdleKeyboardAnsweringAndLevelCheats()
    {
        ToLevel(0);
        // After 5.2 idle seconds, the hint and remove buttons get the Idle trigger.
        Run("wait 5.2");
        Assert.Equal("Idle", Trigger("Hint"));
        Assert.Equal("Idle", Trigger("Remove"));

        // Keys type letters into the answer and Backspace takes the last one off, so P, I,
        // Backspace leaves p.
        Run("key P", "key I", "key Backspace");
        Assert.Equal("p____", Answer());

        // The arrow cheats change the level and the coins: right gives Level 2 with 12 coins, and
        // two lefts still end at Level 1 with 10.
        Run("key RightArrow");
        Assert.Equal("Level 2", Text("Level"));
        Assert.Equal("12", Text("Coins"));
        Run("key LeftArrow", "key LeftArrow");
        Assert.Equal("Level 1", Text("Level"));
        Assert.Equal("10", Text("Coins"));
        // Four level-up cheats from Level 1 would go past Level 4, yet the test expects the level
        // to stop there.
        Run("call InGame LevelUpCheat", "call InGame LevelUpCheat", "call InGame LevelUpCheat", "call InGame LevelUpCheat");
        Assert.Equal("Level 4", Text("Level"));
    }
}
