/*
 * Asset that groups several TryScriptableObject ingredient lists together.
 */
using System.Collections.Generic;
using UnityEngine;

public class TryScriptableObject2 : ScriptableObject
{
    public List<TryScriptableObject> ingredientLists;
}
