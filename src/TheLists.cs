/*
 * Holds inspector-assigned lists of letter sprites, ingredients and recipes, and has no behaviour
 * of its own.
 */
using System.Collections.Generic;
using UnityEngine;

public class TheLists : MonoBehaviour
{
	public List<Sprite> bankLetters;
	public List<Sprite> mysteryLetters;
	public List<Ingredient> ingredient;

	[Header("Use '-' For Spacing")]
	public List<Recipe> food;
}
