/*
 * Asset that stores a serialized list of Recipe entries.
 */
using UnityEngine;

using System.Collections.Generic;

public class TryScriptableObject1 : ScriptableObject
{

	public List<Recipe> recipes;
}
