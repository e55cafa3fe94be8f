/*
 * Two forms of an emoji's address, a category index plus an index within that category: a
 * reference class and a plain struct, with constructors to convert between them. The class's
 * Equals, == and GetHashCode all compare only the two indices, so separate instances with equal
 * indices count as equal, for example in List.Remove.
 */
using System;
using UnityEngine;

[Serializable]
public class EmojiDatabaseEntry
{
    public int indexOfCategory;
    public int indexWithinCategory;

    public EmojiDatabaseEntry(EmojiDatabaseEntry_NetworkStruct emojiDatabaseEntry_NetworkStruct)
    {
        indexOfCategory = emojiDatabaseEntry_NetworkStruct.indexOfCategory;
        indexWithinCategory = emojiDatabaseEntry_NetworkStruct.indexWithinCategory;
    }

    public EmojiDatabaseEntry(int _indexOfCategory, int _indexWithinCategory)
    {
        indexOfCategory = _indexOfCategory;
        indexWithinCategory = _indexWithinCategory;
    }

    public override bool Equals(object obj)
    {
        if (obj == null)
            return false;

        EmojiDatabaseEntry p = obj as EmojiDatabaseEntry;
        // Casting to object avoids calling the overloaded == operator here.
        if ((System.Object)p == null)
            return false;

        return (indexOfCategory == p.indexOfCategory) && (indexWithinCategory == p.indexWithinCategory);
    }

    public bool Equals(EmojiDatabaseEntry p)
    {
        if ((object)p == null)
            return false;

        return (indexOfCategory == p.indexOfCategory) && (indexWithinCategory == p.indexWithinCategory);
    }

    public override int GetHashCode()
    {
        // Example: (2, 5) hashes to 2 × 314159 + 5 = 628323. Products too large for an int wrap
        // around in the default unchecked context.
        return (indexOfCategory * 314159) + indexWithinCategory;
    }

    public static bool operator ==(EmojiDatabaseEntry a, EmojiDatabaseEntry b)
    {
        // If both are null, or both are same instance, return true.
        if (System.Object.ReferenceEquals(a, b))
        {
            return true;
        }

        // If one is null, but not both, return false.
        if (((object)a == null) || ((object)b == null))
        {
            return false;
        }

        return (a.indexOfCategory == b.indexOfCategory) && (a.indexWithinCategory == b.indexWithinCategory);
    }

    public static bool operator !=(EmojiDatabaseEntry a, EmojiDatabaseEntry b)
    {
        return !(a == b);
    }
}

[Serializable]
public struct EmojiDatabaseEntry_NetworkStruct
{
    public int indexOfCategory;
    public int indexWithinCategory;

    /// <summary>
    /// Reads fields straight from the argument, so a null entry throws NullReferenceException.
    /// </summary>
    public EmojiDatabaseEntry_NetworkStruct(EmojiDatabaseEntry emojiDatabaseEntry)
    {
        indexOfCategory = emojiDatabaseEntry.indexOfCategory;
        indexWithinCategory = emojiDatabaseEntry.indexWithinCategory;
    }

    public EmojiDatabaseEntry_NetworkStruct(int _indexOfCategory, int _indexWithinCategory)
    {
        indexOfCategory = _indexOfCategory;
        indexWithinCategory = _indexWithinCategory;
    }
}
