/*
 * Serializable recipe-book entry holding a food id, an image, ingredient and instruction lines, a
 * video link and a source string; the empty constructor keeps empty lists, while the full one
 * stores the lists it is given.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class Cookbook
{

    public string foodId;
    public Sprite image;
    public List<string> ingredients = new List<string>();
    public List<string> instructions = new List<string>();
    public string videoLink;
    public string recipeSource;

    public Cookbook() { }
    public Cookbook(string foodId, Sprite image, List<string> ingredients, List<string> instructions, string videoLink, string recipeSource)
    {
        this.foodId = foodId;
        this.image = image;
        this.ingredients = ingredients;
        this.instructions = instructions;
        this.videoLink = videoLink;
        this.recipeSource = recipeSource;
    }
}
