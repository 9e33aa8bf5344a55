/*
 * Serializable recipe with a primary id, an alternate answer id_2, a sprite and ingredient ids.
 * Both constructors start with an empty ingredients list, and ordering compares ids the same way
 * Ingredient does.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class Recipe : IComparable<Recipe>
{
    public string id;
    public string id_2;
    public Sprite sprite;
    public List<string> ingredients;

    public Recipe() {
        ingredients = new List<string>();
    }
    public Recipe(string id, Sprite sprite)
    {
        this.id = id;
        this.sprite = sprite;
        ingredients = new List<string>();
    }

    /// <summary>
    /// Same ordering as Ingredient: ids compared over their shared prefix, then the shorter first;
    /// equal ids give 0.
    /// </summary>
    public int CompareTo(Recipe other)
    {
        if (other == null)
        {
            return 1;
        }

        for (int i = 0; i < id.Length; i++)
        {
            if (i < other.id.Length)
            {
                if (id[i] != other.id[i])
                {
                    // Characters compare by UTF-16 code, so case matters: "Bread" sorts before
                    // "apple" because 'B' (66) is below 'a' (97).
                    if (id[i] <= other.id[i])
                    {
                        return -1;
                    }
                    else
                    {
                        return 1;
                    }
                }
            }
        }

        // For "cake" against "cakes", no character differs, so lengths 4 and 5 give -1.
        return id.Length.CompareTo(other.id.Length);
    }
}
