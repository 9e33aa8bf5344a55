/*
 * Asset holding the ingredient catalogue, fetched through Resources.Load on each Instance read.
 * Two context-menu commands maintain it in the editor. One appends an entry for every sprite under
 * Resources "Sprites/Ingredients" that no entry already uses, taking the sprite's name as the id.
 * The other drops entries whose sprite reference is gone.
 */
using UnityEngine;
using System.Collections.Generic;

[CreateAssetMenu(fileName = "IngredientsList", menuName = "CreateList/IngredientList", order = 1)]
public class IngredientList : ScriptableObject
{
    public static IngredientList Instance
    {
        get
        {
            return Resources.Load<IngredientList>("Data/IngredientsList");
        }
    }

    static IngredientList instance;
    public List<Ingredient> ingredientList;

    [ContextMenu("GetAllIngredientsFromFolder")]
    public void GetAllIngredientsFromFolder()
    {
        Sprite[] ingredientArray = Resources.LoadAll<Sprite>("Sprites/Ingredients");

        // When the list is null this run only creates it; the sprites are added on the next run.
        if (ingredientList == null)
        {
            ingredientList = new List<Ingredient>();
        }
        else
        {
            foreach (Sprite sprite in ingredientArray)
            {
                bool isSet = false;

                foreach (Ingredient ingredient in ingredientList)
                {
                    // Duplicates are judged by sprite reference, so an entry whose id was edited
                    // still blocks a second entry for the same sprite.
                    if (sprite == ingredient.sprite)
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
                    ingredientList.Add(new Ingredient(sprite.name, sprite));
                }
            }
        }
    }

    [ContextMenu("DeleteWithMissingSprites")]
    public void DeleteWithMissingSprites()
    {
        // Walking from the end means RemoveAt only shifts items that were already checked.
        for (int i = ingredientList.Count - 1; i >= 0; i--)
        {
            Ingredient ingredient = ingredientList[i];

            // Unity's == null also holds for a sprite asset that has been deleted, which is the
            // case this removes.
            if (ingredient.sprite == null)
            {
                ingredientList.RemoveAt(i);
            }
        }
    }
}
