using System;
using UnityEngine;

[System.Serializable]
public class Ingredient : IComparable<Ingredient>
{
    public string id;
    public Sprite sprite;

    public Ingredient() { }
    public Ingredient(string id, Sprite sprite)
    {
        this.id = id;
        this.sprite = sprite;
    }

    /// <summary>
    /// Orders by id character by character over the shared prefix. When one id is a prefix of the
    /// other, the shorter comes first; equal ids give 0.
    /// </summary>
    public int CompareTo(Ingredient other)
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

        return id.Length.CompareTo(other.id.Length);
    }
}
