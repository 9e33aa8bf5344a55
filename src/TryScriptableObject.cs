/*
 * Asset that stores a serialized list of Ingredient entries.
 */
using UnityEngine;

using System.Collections.Generic;

public class TryScriptableObject : ScriptableObject
{

	public List<Ingredient> ingredients;
}
