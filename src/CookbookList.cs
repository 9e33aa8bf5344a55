/*
 * Asset that holds every cookbook entry; Instance calls Resources.Load on "Data/CookbookList" at
 * each access instead of caching the result.
 */
using UnityEngine;
using System.Collections.Generic;

[CreateAssetMenu(fileName = "CookbookList", menuName = "CreateList/CookbookList", order = 1)]
public class CookbookList : ScriptableObject
{
    public static CookbookList Instance
    {
        get
        {
            return Resources.Load<CookbookList>("Data/CookbookList");
        }
    }

    static CookbookList instance;
    public List<Cookbook> cookbookList;
}
