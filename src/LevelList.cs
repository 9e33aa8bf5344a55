/*
 * Asset holding the ordered list of levels, loaded with Resources.Load from "Data/LevelsList" on
 * every Instance read.
 */
using UnityEngine;
using System.Collections.Generic;

[CreateAssetMenuAttribute(fileName = "LevelsList", menuName = "CreateList/LevelList", order = 1)]
public class LevelList : ScriptableObject
{
    public static LevelList Instance
    {
        get
        {
            return Resources.Load<LevelList>("Data/LevelsList");
        }
    }

    static LevelList instance;
    public List<Level> levelList;
}
