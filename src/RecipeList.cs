/*
 * Asset holding all recipes, loaded from Resources "Data/RecipesList" on every Instance read.
 * Context-menu commands add an entry for each sprite under "Sprites/Recipes" that is not yet
 * referenced, named after the sprite. They also remove entries whose sprite is missing. GetRecipe
 * and GetIngredientIndex are linear lookups by exact string.
 */
using UnityEngine;
using System.Collections.Generic;

[CreateAssetMenu(fileName = "RecipesList", menuName = "CreateList/RecipeList", order = 1)]
public class RecipeList : ScriptableObject
{
    public static RecipeList Instance
    {
        get
        {
            return Resources.Load<RecipeList>("Data/RecipesList");
        }
    }

    static RecipeList instance;
    public List<Recipe> recipeList;

    [ContextMenu("GetAllRecipesFromFolder")]
    public void GetAllRecipesFromFolder()
    {
        Sprite[] spriteArray = Resources.LoadAll<Sprite>("Sprites/Recipes");

        // A null list is only created on this run; the sprites are added on the next run.
        if (recipeList == null)
        {
            recipeList = new List<Recipe>();
        }
        else
        {
            foreach (Sprite sprite in spriteArray)
            {
                bool isSet = false;

                foreach (Recipe recipe in recipeList)
                {
                    if (sprite == recipe.sprite)
                    {
                        isSet = true;
                        break;
                    }
                }

                if (isSet)
                {
                    continue;
                }
                else
                {
                    recipeList.Add(new Recipe(sprite.name, sprite));
                }
            }
        }
    }

    [ContextMenu("DeleteWithMissingSprites")]
    public void DeleteWithMissingSprites()
    {
        // Iterating backwards keeps unvisited indices valid across RemoveAt.
        for (int i = recipeList.Count - 1; i >= 0; i--)
        {
            Recipe recipe = recipeList[i];

            if (recipe.sprite == null)
            {
                recipeList.RemoveAt(i);
            }
        }
    }

    /// <summary>
    /// Matches on id only, not id_2, and returns the first match or null.
    /// </summary>
    public Recipe GetRecipe(string name)
    {
        foreach (Recipe recipe in recipeList)
        {
            if (recipe.id == name)
            {
                return recipe;
            }
        }

        return null;
    }

    public int GetIngredientIndex(Recipe recipe, string name)
    {
        for (int i = 0; i < recipe.ingredients.Count; i++)
        {
            if (recipe.ingredients[i] == name)
            {
                return i;
            }
        }

        // 0 is returned both for a name at position 0 and for a name not in the list.
        return 0;
    }
}
