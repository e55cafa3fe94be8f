using UnityEngine;

////////////////////////////////////////
/// Notes. This is meant to organize the StreamingAssets/Emojis/emoji.json of the Emojione database into coding objects. This struct in matter doesn't need to perfectly match emoji.json. Should the structures need to be extra organized beyond what emoji.json is then I should write that on an additional attribute if it can so we don't need this class modified.
////////////////////////////////////////

[System.Serializable]
public class EmojiOneJsonCategoryDatabase
{
	//order data corresponds to order on the JSON. the index == order.
	public EmojiOneJsonCategoryDatabaseValues[] categories;
}

/// <summary>
/// One category from the JSON; the position in the categories array equals order.
/// </summary>
[System.Serializable]
public class EmojiOneJsonCategoryDatabaseValues
{
	public int order;
	public string category;
	public string category_label;
}

[System.Serializable]
public class EmojiOneJsonDatabase
{
	public EmojiOneJsonDatabaseValues[] databaseValues;
}

/// <summary>
/// Code point strings of one emoji as they appear in the JSON; fields absent from the file stay
/// null.
/// </summary>
[System.Serializable]
public class EmojiOneJsonDatabaseCodePoints
{
	public string base_code_point;
	public string fully_qualified;
	public string non_fully_qualified;
	public string output;
	public string[] default_matches;
	public string[] greedy_matches;
	public string decimal_code_point;
}

/// <summary>
/// One emoji record. Field names must match the JSON keys exactly for Unity's JsonUtility to fill
/// them, so renaming one silently leaves it empty.
/// </summary>
[System.Serializable]
public class EmojiOneJsonDatabaseValues
{
	public string name;
	public float unicode_version;
	public string category;
	public int order;
	public int display;
	public string shortname;
	public string[] shortname_alternatives;
	public string[] ascii;
	public string diversity;
	public string[] diversities;
	public string gender;
	public string[] genders;
	public EmojiOneJsonDatabaseCodePoints code_points;
	public string[] keywords;
}
