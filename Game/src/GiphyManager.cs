/*
 * Fetches one GIF per search phrase and turns the JSON reply into a GifData holding an mp4 URL,
 * its dimensions and its byte size. The first GiphyManager to wake becomes the persistent
 * singleton. FetchGif runs a coroutine that records the latest request, so CancelFetchGif can
 * abort it by key. Network, API and parse failures all still reach the callback, with a default
 * GifData whose null URL marks it invalid.
 */
using UnityEngine;
using UnityEngine.Networking;
using System.Collections;

public struct GifData
{
	public string urlMp4;
	public int width;
	public int height;
	public int size;

	public bool IsValid
	{
		get
		{
			// Only the URL decides validity, because a default struct has a null URL; width,
			// height and size are not checked.
			return this.urlMp4 != null;
		}
	}

	public override string ToString()
	{
		return "GIF: " + this.urlMp4 + "(" + this.width + "x" + this.height + ", " + this.size + " bytes)";
	}
}

public class GiphyManager : MonoBehaviour
{
	private static GiphyManager _singleton;
	[SerializeField] protected string GIPHY_KEY_API = "YOUR_GIPHY_API_KEY";
	[SerializeField] protected GiphyRating _giphyRating = GiphyRating.G;
	[SerializeField] protected string _translateUrl = "https://api.giphy.com/v1/gifs/translate?api_key=";

	protected UnityWebRequest _lastWebRequest;
	protected string _lastWebRequestKey;
	protected bool _isGiphyEnabled = false;

	public static GiphyManager Singleton
	{
		get { return _singleton; }
	}

	public string TranslateUrl
	{
		get { return _translateUrl; }
	}

	public string GiphyApiKey
	{
		get
		{
			return GIPHY_KEY_API;
		}
	}

	public string AgeRating
	{
		get
		{
			string ageRating = null;
			// The enum name is used as the rating text, except for PG13, which is sent with a
			// hyphen.
			switch (_giphyRating)
			{
				case GiphyRating.PG13:
					ageRating = "PG-13";
					break;
				default:
					ageRating = _giphyRating.ToString();
					break;
			}

			return ageRating;
		}
	}

	public void SetRating(GiphyRating rating)
	{
		_giphyRating = rating;
	}

	public delegate void CallbackGiphy(GifData gif);

	//--------------------------------------------------
	void Awake()
	{
		// The first instance survives scene loads and loads the stored enabled preference; any
		// later instance destroys its own GameObject.
		if (_singleton == null)
		{
			_singleton = this;
			DontDestroyOnLoad(gameObject);
			SetGiphyEnabledToLocalValue();
		}
		else if (_singleton != this)
		{
			Debug.LogError("[GiphyManager] Multiple GiphyManager instances detected! Destroying duplicates.");
			Destroy(this.gameObject);
		}
	}

	public void FetchGif(string key, CallbackGiphy callback)
	{
		StartCoroutine(this.FetchGifCR(key, callback));
	}

	public void CancelFetchGif(string key)
	{
		// Aborts only when the key matches the request started last and that request is still
		// running.
		if (key == _lastWebRequestKey && !_lastWebRequest.isDone)
		{
			_lastWebRequest.Abort();
		}
	}

	protected IEnumerator FetchGifCR(string key, CallbackGiphy callback)
	{
		var www_request = GiphyJson.PrepHttpRequest(key, AgeRating);
		_lastWebRequest = www_request;
		_lastWebRequestKey = key;
		yield return www_request.SendWebRequest();

		bool request_received = false;
		bool request_success = false;
		GifData gif = new GifData();
		JSONError error = new JSONError();
		// On a transport or HTTP error the GifData stays default, so the callback receives an
		// invalid result.
		if (www_request.isNetworkError || www_request.isHttpError)
		{
			Debug.Log(www_request.error);
		}
		else
		{
			request_received = true;
			JSONResponseGiphy response = JsonUtility.FromJson<JSONResponseGiphy>(www_request.downloadHandler.text);
			error = response.error;
			// A nonzero error code in the JSON body counts as a failure even when the HTTP status
			// was fine.
			request_success = !error.HasError;
			if (!request_success)
			{
				Debug.Log("[FetchGif] " + response.error);
			}
			else
			{
				try
				{
				JSONGif json = response.data.images.fixed_height;
				// Drops the single character at index 4 of the mp4 URL. A URL shorter than five
				// characters throws here, and the catch below handles it.
				string urlMp4 = json.mp4.Remove(4, 1);
				string width = json.width;
				string height = json.height;
				string size = json.mp4_size;
				gif.urlMp4 = urlMp4;
				gif.width = int.Parse(width);
				gif.height = int.Parse(height);
				gif.size = int.Parse(size);
				Debug.Log("[FetchGif] " + gif);
				}
				catch (System.Exception e)
				{
					Debug.Log("[FetchGif] " + e.Message);
					// Fields set before the failing step are discarded, so the callback never
					// receives a half-filled GifData.
					gif = new GifData();
				}
			}
		}
		callback(gif);
	}

	public void SetGiphyEnabledToLocalValue()
	{
		_isGiphyEnabled = GeneralConfig.Singleton().GetBoolPrefInfo(GeneralConfig.EmojiCharadesBoolPref.GiphyEnabledToggle).LoadValue();
	}

	public void SetGiphyEnabled(bool value)
	{
		_isGiphyEnabled = value;
	}

	public bool IsGiphyEnabled()
	{
		//We need to force giphy to be disabled for x1 connection
		return SOLBEZO.HasX1Connection() ? false : _isGiphyEnabled;
	}
}
