/*
 * Level data: the recipe id to guess, ingredient ids shown as clues, and a coin value. Its lookups
 * resolve those ids against the shared recipe and ingredient assets by a linear search on each
 * call, returning null or false when nothing matches. CheckName decides whether a typed answer
 * matches the recipe, accepting its id or its alternate id.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class Level
{
    public string recipe;
    public List<string> ingredients;
    public int coins;

    public Level()
    {
        ingredients = new List<string>();

        // A new level starts with four empty ingredient slots, indices 0 to 3.
        for (int i = 0; i < 4; i++)
        {
            ingredients.Add(string.Empty);
        }
    }

    /// <summary>
    /// An index outside the ingredients list throws rather than returning null.
    /// </summary>
    public Sprite GetIngredientSprite(int index)
    {
        foreach (Ingredient ingredient in IngredientList.Instance.ingredientList)
        {
            if (ingredient.id == this.ingredients[index])
            {
                return ingredient.sprite;
            }
        }

        return null;
    }

    public Sprite GetRecipeSprite()
    {
        foreach (Recipe recipeItem in RecipeList.Instance.recipeList)
        {
            if (recipeItem.id == this.recipe)
            {
                return recipeItem.sprite;
            }
        }

        return null;
    }

    public bool CheckName(string name)
    {
        foreach (Recipe recipeItem in RecipeList.Instance.recipeList)
        {
            if (recipeItem.id == recipe)
            {
                string recipeString = recipeItem.id;
                string recipeString2 = recipeItem.id_2;

                // Spaces are stripped only when id has one. For id "fried rice" the accepted
                // answer is "friedrice", and id_2 is stripped too. When id has no space, id_2 is
                // compared exactly as stored.
                if (recipeItem.id.Contains(" "))
                {
                    recipeString = string.Empty;
                    recipeString2 = string.Empty;

                    string[] recipeStringSplit = recipeItem.id.Split(' ');
                    string[] recipeStringSplit2 = recipeItem.id_2.Split(' ');

                    for (int j = 0; j < recipeStringSplit.Length; j++)
                    {
                        recipeString += recipeStringSplit[j];
                    }

                    // id_2 is joined whole, whatever its word count.
                    if (recipeItem.id_2 != string.Empty)
                    {
                        recipeString2 = string.Join(string.Empty, recipeStringSplit2);
                    }
                }

                // The comparison is exact and case-sensitive.
                return (name == recipeString || name == recipeString2);
            }
        }

        return false;
    }
}
