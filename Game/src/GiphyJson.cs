/*
 * Builds the GET request for the GIF translate endpoint by joining the configured base URL, the
 * API key, the URL-escaped search phrase and the rating into one query string.
 */
using UnityEngine;
using UnityEngine.Networking;

[System.Serializable]
public struct JSONError
{
	public string message;
	public int code;

	public bool HasError
	{
		get
		{
			return code != 0;
		}
	}

	public override string ToString()
	{
		return "[JSONError]: " + this.message + " (Code: " + this.code + ")";
	}
}

//--------------------------------------------------
public class GiphyJson
{
	private const string URL_PART_2 = "&fmt=json&s=";
	private const string URL_PART_3 = "&rating=";

	//--------------------------------------------------
	public static UnityWebRequest PrepHttpRequest(string key, string rating = "G")
	{
		// A null key is passed on unescaped, and string concatenation turns it into an empty s
		// parameter.
		string escapedKey = key != null ? UnityWebRequest.EscapeURL(key) : key;
		string request = GiphyManager.Singleton.TranslateUrl + GiphyManager.Singleton.GiphyApiKey + URL_PART_2 + escapedKey + URL_PART_3 + rating;
		// The logged URL puts a marker in place of the key, so the key is not written to the log.
		Debug.Log("[Giphy] Retrieving URL: " + GiphyManager.Singleton.TranslateUrl + "<hidden>" + URL_PART_2 + escapedKey + URL_PART_3 + rating);

		var www_request = UnityWebRequest.Get(request);
		return www_request;
	}
}
