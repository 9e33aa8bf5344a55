/*
 * Checks the parts outside the main level flow. These are the Facebook manager, whose account
 * comes from the FB_ environment settings that SignIn fills; the prototype, letter and Facebook
 * example scenes; the editor tools that rebuild tiles and fill the ingredient and recipe lists;
 * and the plain Ingredient, Recipe and Level classes. Each callback writes into a local string, so
 * a test can see which callback ran. Most callbacks have run by the time their call returns, but
 * the screenshot share needs one more frame.
 */
using System;
using System.IO;
using System.Linq;
using Facebook.Unity;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>Jobs 14 and 19 to 23: Facebook, the other scenes, the editor tools and the small parts; the level rules.</summary>
public class SceneTests : Harness
{
    [Fact]
    public void FacebookLogsInLoadsTheProfileSharesAndLogsOut()
    {
        SignIn("Lovelace");
        Start(Scenes.Game);
        FacebookManager facebook = FacebookManager.Instance;
        string done = null;
        // The success callback has run by the time LogIn returns.
        facebook.LogIn(FBLogInType.LogInWithPublishPermissions, () => done = "publish");
        Assert.Equal("publish", done);
        facebook.LoadUserProfile(() => done = "profile");
        // The profile fields come back as SignIn set them: id 1001, Ada, Lovelace, Cook.
        Assert.Equal(new[] { "profile", "1001", "Ada", "Lovelace", "Cook" }, new[] { done, facebook.GetFBID, facebook.GetFirstName, facebook.GetMiddleName, facebook.GetLastName });

        Run("tap Start", "wait 2", "tap Play", "wait 2", "tap Share");
        Assert.True(Logged("GameAnalytics: facebookTapped") && Logged("GameAnalytics: facebookShared"));
        // The upload callback runs only after a frame, so the test waits briefly before checking
        // it; the screenshot lands in Folder as the single PNG.
        facebook.ShareScreenShot(() => done = "uploaded");
        Run("wait 0.02");
        Assert.Equal("uploaded", done);
        Assert.Single(Directory.GetFiles(Folder, "*.png"));
        Image picture = Get<Image>("Dish");
        facebook.SetImageToProfilePicture("1001", picture);
        // Setting the profile picture for id 1001 gives the image a sprite 128 pixels wide.
        Assert.Equal(128, picture.sprite.texture.width);

        facebook.LogOut(() => done = "out");
        Assert.Equal("out", done);
        Assert.False(facebook.isLoggedIn);
    }

    [Fact]
    public void WithoutAnAccountLoginFailsAndAMissingMiddleNameStaysUnset()
    {
        Start(Scenes.Game);
        string done = null;
        // No FB_USER_ID is set, so both the login and the profile load call their failure
        // callbacks.
        FacebookManager.Instance.LogIn(FBLogInType.LogInWithReadPermissions, () => done = "in", () => done = "failed");
        Assert.Equal("failed", done);
        FacebookManager.Instance.LoadUserProfile(() => done = "profile", () => done = "profile failed");
        Assert.Equal("profile failed", done);

        SignIn(null);
        // FB_CANCEL_LOGIN makes the login take its second callback even with an account set;
        // clearing it lets the profile load succeed, and the null middle name stays null.
        Environment.SetEnvironmentVariable("FB_CANCEL_LOGIN", "1");
        FacebookManager.Instance.LogIn(FBLogInType.LogInWithReadPermissions, () => done = "in", () => done = "cancelled");
        Assert.Equal("cancelled", done);
        Environment.SetEnvironmentVariable("FB_CANCEL_LOGIN", null);
        FacebookManager.Instance.LoadUserProfile(() => done = "profile");
        Assert.Equal("profile", done);
        Assert.Null(FacebookManager.Instance.GetMiddleName);
        Assert.Equal("Cook", FacebookManager.Instance.GetLastName);
    }

    [Fact]
    public void TheStageClearShareButtonSharesTheLink()
    {
        SignIn(null);
        ToLevel(0);
        Spell("pizza");
        Run("wait 2", "tap Share");
        // The logged post id begins with the FB_USER_ID 1001.
        Assert.True(Logged("FB.ShareLink https://example.com/recipe-game: {\"postId\":\"1001_post1\"}"));
        Assert.True(Logged("GameAnalytics: facebookShared"));
    }

    [Fact]
    public void ThePrototypePlaysAddsAndRemovesLettersAndLosesLives()
    {
        Start(Scenes.Prototype);
        Run("tap Start");
        Main main = Get<Main>("Main");
        Assert.Equal("Level 1", Text("Level"));
        Assert.Equal(5, main.mysteryLetters.Count(b => b.activeSelf));
        GameObject p = main.bankLetters.First(b => b.GetComponent<Letter>().let == 'P');
        // Tapping P puts it in Box 1 with a pop sound; tapping the box then sends it back and
        // frees the tile.
        Run("tap " + p.name);
        Assert.Equal('P', Get<Letter>("Box 1").let);
        Assert.True(Logged("Sound: Pop"));
        Run("tap Box 1");
        Assert.Equal(' ', Get<Letter>("Box 1").let);
        Assert.True(p.GetComponent<Button>().interactable);

        // After Add and Delete, Box 1 holds P again and two tiles are disabled.
        Run("tap Add", "tap Delete");
        Assert.Equal('P', Get<Letter>("Box 1").let);
        Assert.Equal(2, main.bankLetters.Count(b => !b.GetComponent<Button>().interactable));

        // Skip clears the stage and costs Life 3.
        Run("tap Skip");
        Assert.True(Shown("StageClear"));
        Assert.Equal("Level 2", Text("Level"));
        Assert.False(Shown("Life 3"));
        // Each letter taps the first free tile that holds it, so the repeated S, H and B use
        // different tiles.
        foreach (char c in "SHISHKEBAB")
        {
            Run("tap " + main.bankLetters.First(b => b.GetComponent<Button>().interactable && b.GetComponent<Letter>().let == c).name);
        }
        Assert.Equal("Level 3", Text("Level"));
        // Two taps on tiles that aren't the expected next letter end in StageFail, with the game
        // view hidden.
        foreach (char expected in "PA")
        {
            Run("tap " + main.bankLetters.First(b => b.GetComponent<Button>().interactable && b.GetComponent<Letter>().let != expected).name);
        }
        Assert.True(Shown("StageFail"));
        Assert.False(Shown("InGame"));
        Run("tap Music", "tap BGM");
        Assert.False(main.GetComponent<AudioSource>().enabled);
    }

    [Fact]
    public void TheLetterAfterAFullAnswerStaysInTheBank()
    {
        Start(Scenes.Prototype);
        Run("tap Start");
        Main main = Get<Main>("Main");
        foreach (char c in "PIZAZ")
        {
            Run("tap " + main.bankLetters.First(b => b.GetComponent<Button>().interactable && b.GetComponent<Letter>().let == c).name);
        }
        // PIZAZ has filled the five boxes; a sixth tap finds no box, and the test expects the tile
        // to stay tappable with no exception logged.
        GameObject other = main.bankLetters.First(b => b.GetComponent<Button>().interactable);
        Run("tap " + other.name);
        Assert.True(other.GetComponent<Button>().interactable);
        Assert.DoesNotContain(EngineHost.Log, l => l.Contains("Exception"));
    }

    [Fact]
    public void IdsCompareLetterByLetterThenByLength()
    {
        Ingredient egg = new Ingredient("egg", null), eggplant = new Ingredient("eggplant", null);
        // Trace: egg and eggplant match in their first three letters, so the shorter egg sorts
        // first; that gives -1 and 1, and 0 for equal ids.
        Assert.Equal(new[] { -1, 1, 0 }, new[] { egg.CompareTo(eggplant), eggplant.CompareTo(egg), egg.CompareTo(new Ingredient("egg", null)) });
        Recipe pan = new Recipe("pan", null), pancake = new Recipe("pancake", null);
        Assert.Equal(new[] { -1, 1, 0 }, new[] { pan.CompareTo(pancake), pancake.CompareTo(pan), pan.CompareTo(new Recipe("pan", null)) });
    }

    [Fact]
    public void TheLetterExampleLogsItsPress()
    {
        Start(Scenes.Letters);
        Run("tap Letter A");
        // The log must hold exactly these two lines, in this order.
        Assert.Equal(new[] { "A PRESSED", "EXAMPLE PA" }, EngineHost.Log);
    }

    [Fact]
    public void TheFacebookExampleMenusShowEachResult()
    {
        Start(Scenes.FacebookMenus);
        Run("gui Refresh Access Token", "wait 0.02");
        Assert.Contains("Error Response: no access token to refresh", EngineHost.GuiDrawn);
        Run("gui Get App Link", "wait 0.02");
        Assert.Contains("Success Response: {\"url\":\"\"}", EngineHost.GuiDrawn);
        Assert.DoesNotContain("[Fetch Deferred App Link]", EngineHost.GuiDrawn);
    }

    [Fact]
    public void EditorToolsRebuildLettersSetAnchorsAndFillTheLists()
    {
        ToLevel(2);
        GameObject[] old = Bank;
        // Rebuilding destroys the old tiles, which Unity's == then reports as null, and makes 18
        // tiles and 26 boxes.
        Run("call MagicScript InstantiateBankLetters", "call MagicScript InstantiateMysteryLetters");
        Assert.Equal(18, Bank.Length);
        Assert.Equal(26, Boxes.Length);
        Assert.True(old[0] == null);
        // Box index 13, the 14th box, starts the second 13-box row in MRow (2), and its slot is
        // named Button 14.
        Assert.Equal("Button 14", Boxes[13].transform.GetChild(0).name);
        Assert.Same(Find("MRow (2)").transform, Boxes[13].transform.parent);
        RectTransform tile = (RectTransform)Bank[9].transform;
        // Tile 9's anchors must match these values to four places, and a zero offsetMax keeps its
        // corner on the anchor.
        Assert.Equal(0.025f, tile.anchorMin.x, 4);
        Assert.Equal(0.4625f, tile.anchorMax.y, 4);
        Assert.Equal(Vector2.zero, tile.offsetMax);

        IngredientList ingredients = IngredientList.Instance;
        ingredients.ingredientList.RemoveAt(0);
        ingredients.ingredientList.Add(new Ingredient("ghost", null));
        // The delete drops the entry with no sprite, and two folder loads bring the list back to
        // 16 with no repeated sprite, so the second load adds no copies.
        Run("call Data/IngredientsList DeleteWithMissingSprites", "call Data/IngredientsList GetAllIngredientsFromFolder", "call Data/IngredientsList GetAllIngredientsFromFolder");
        Assert.Equal(16, ingredients.ingredientList.Count);
        Assert.Equal(16, ingredients.ingredientList.Select(i => i.sprite).Distinct().Count());

        RecipeList recipes = RecipeList.Instance;
        recipes.GetAllRecipesFromFolder();
        // The test expects 4 recipes, noodles at index 1 and rice at 0 in the soup, and no match
        // for a capitalised name.
        Assert.Equal(4, recipes.recipeList.Count);
        Recipe soup = recipes.GetRecipe("chicken noodle soup");
        Assert.Equal(new[] { 1, 0 }, new[] { recipes.GetIngredientIndex(soup, "noodles"), recipes.GetIngredientIndex(soup, "rice") });
        Assert.Null(recipes.GetRecipe("Pizza"));
    }

    [Fact]
    public void CheckNameTakesTheDishWithoutSpacesOrItsAlternate()
    {
        Level pizza = new Level { recipe = "pizza" }, kebab = new Level { recipe = "shish kebab" }, unknown = new Level { recipe = "soup" };
        // CheckName takes the dish without its spaces or the shishkabob spelling; the test expects
        // it to reject a short or spaced answer, and to reject soup.
        Assert.True(pizza.CheckName("pizza"));
        Assert.False(pizza.CheckName("pizz"));
        Assert.True(kebab.CheckName("shishkebab") && kebab.CheckName("shishkabob"));
        Assert.False(kebab.CheckName("shish kebab"));
        Assert.False(unknown.CheckName("soup"));
    }

    [Fact]
    public void SmallPartsDoWhatTheSceneAndClipsAsk()
    {
        ToLevel(0);
        // Entering a level leaves the bank puff hidden and sets the logos' exit and transition
        // triggers.
        Assert.False(Shown("Bank Puff"));
        Assert.Equal("TweenOutTrigger", Trigger("GameLogo"));
        Assert.Equal("TransitionTrigger", Trigger("Logo"));
        // PutLidBackOn shows both lid particles.
        Run("call Logo PutLidBackOn");
        Assert.True(Shown("LidParticleLeft") && Shown("LidParticleRight"));
        // Remove at 10 coins shows MinusCoins, which hides again within the next half second.
        Run("tap Remove", "wait 0.1");
        Assert.True(Shown("MinusCoins"));
        Run("wait 0.5");
        Assert.False(Shown("MinusCoins"));
    }
}
