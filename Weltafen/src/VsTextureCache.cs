using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;

namespace Weltafen
{
	public class VsTextureCache : MonoBehaviour
	{
		protected Dictionary<string, VsTexture> _dictTexture;
		
		// singleton
		private static VsTextureCache _singleton;
		
		protected static VsTextureCache Create ()
		{
			if (_singleton == null)
			{
				GameObject go_vtt = new GameObject("VsTextureCache");

				_singleton = go_vtt.AddComponent<VsTextureCache>();
			}
			
			return _singleton;
		}

		public static VsTextureCache Singleton
		{
			get
			{
				if (_singleton == null)
				{
					_singleton = Create();
				}
				
				return _singleton;
			}
		}

		void Awake ()
		{
			// The first instance becomes the persistent singleton across scene loads; any later
			// one destroys its own object.
			if (_singleton == null || _singleton == this)
			{
				_singleton = this;
				DontDestroyOnLoad(gameObject);
				
				Init();
			}
			else if (_singleton != this)
			{
				VsLogger.Error("[VsTextureCache] Multiple VsTextureCache instances detected! Destroying duplicates.");

				Destroy (gameObject);
			}
		}
		
		protected void Init ()
		{
			_dictTexture = new Dictionary<string, VsTexture>();
		}
		
		/// <summary>
		/// Retrieve a weby texture. If the texture is one that has been previously loaded and stored in the dictionary, it will be returned immediately.
		/// Otherwise, the texture will be downloaded and returned through the callback function.
		/// </summary>
		/// <returns>Optionally, returns an object that will soon include the requested texture.</returns>
		public Texture2D GetWebTexture (string url, Rect rect_dimensions, CallbackWebTexture callback)
		{
			Texture2D tex = null;

			// Textures are keyed by URL alone, so the size of a later request for the same URL is
			// ignored.
			if (_dictTexture.ContainsKey(url))
			{
				VsTexture tex_data = _dictTexture[url];
				tex = tex_data.texture;

				// texture not currently being downloaded
				if (!tex_data.IsDownloading)
				{
					// texture already downloaded
					if (tex_data.textureOk == true)
					{
						// A cached texture invokes the callback synchronously, before this method
						// returns.
						callback(true, tex_data.texture);
					}
					// texture not downloaded, and not already being downloaded
					else
					{
						// A previous failed download is retried, and this caller's callback is
						// added so it is told of the result.
						tex_data.AddCallback(callback);
						tex_data.coroutine = StartCoroutine(GetWebTextureCR(url, tex_data.texture, new CallbackWebTexture(tex_data.OnTextureDownloaded)));
					}
				}
				// texture is currently being downloaded; just need to add callback to the tex object
				else
				{
					tex_data.AddCallback(callback);
				}
			}
			// no data for this texture; create data/object
			else
			{
				VsTexture tex_data = new VsTexture(url, rect_dimensions, callback);
				tex = tex_data.texture;

				_dictTexture.Add(url, tex_data);

				tex_data.coroutine = StartCoroutine(GetWebTextureCR(url, tex_data.texture, new CallbackWebTexture(tex_data.OnTextureDownloaded)));
			}
			
			return tex;
		}
		
		protected IEnumerator GetWebTextureCR (string url, Texture2D tex, CallbackWebTexture callback)
		{
			using(WWW www_texture = new WWW(url))
			{
				yield return www_texture;

				bool success = true;
			
				if (www_texture.error == null)
				{
					// The downloaded image replaces the contents of the placeholder texture in
					// place, so holders of it see the update.
					www_texture.LoadImageIntoTexture(tex);
				}
				else
				{
					success = false;

					VsLogger.Log(www_texture.error);
				}
			
				callback(success, tex);
			}
		}
		
		/// <summary>
		/// Clear all textures from the dictionary.
		/// </summary>
		public void ClearCache()
		{
			// Keys are copied first so the dictionary is not walked while downloads are cancelled.
			List<string> lstr_keys = new List<string>(this._dictTexture.Keys);
			for (int i = 0; i < lstr_keys.Count; i++)
			{
				this._dictTexture[lstr_keys[i]].CancelDownload();
			}
			
			this._dictTexture.Clear();
		}
	}
}
