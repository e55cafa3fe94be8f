using UnityEngine;
using UnityEngine.Networking;

namespace Weltafen
{
	/// <summary>
	/// Used to save a texture to the Texture Cache
	/// </summary>
	public class VsTexture
	{
		protected event CallbackWebTexture OnTextureReady;

		public Texture2D texture;
		public string url;
		public Coroutine coroutine; // used to allow the cache to kill/stop a currently executing/waiting image download (e.g. prior to unloading scene)
		public bool textureOk;
		
		public VsTexture (string urlTexture, Rect rect_dimensions, CallbackWebTexture callback)
		{
			// Placeholder texture of the requested size, returned immediately and filled in place
			// when the download finishes.
			this.texture		= new Texture2D((int) rect_dimensions.width, (int) rect_dimensions.height);
			this.url			= urlTexture;

			OnTextureReady += callback;
		}

		public bool IsDownloading { get { return this.coroutine != null; } }

		public void OnTextureDownloaded(bool success, Texture2D tex)
		{
			this.coroutine = null;
			
			this.textureOk = success;
			
			// Listeners fire once and are then dropped, so a later request must register again.
			if (OnTextureReady != null) OnTextureReady(success, this.texture);

			OnTextureReady = null;
		}

		public void AddCallback(CallbackWebTexture callback)
		{
			OnTextureReady += callback;
		}

		public bool CancelDownload()
		{
			bool bCanceled = false;
			
			if (this.coroutine != null)
			{
				VsTextureCache.Singleton.StopCoroutine(coroutine);
				bCanceled = true;
				
				// returning callback as fail, since we're canceling the executing coroutine
				if (OnTextureReady != null) OnTextureReady(false, null);
				OnTextureReady = null;
			}

			return bCanceled;
		}
	}
}
