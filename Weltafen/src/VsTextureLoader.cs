using UnityEngine;


using UnityEngine.UI;

namespace Weltafen
{
   /// <summary>
   /// Can be attached to avatar object (or any other image that must be downloaded)
   /// Used merely to call the asset cache and download image assets
   /// </summary>
   public class VsTextureLoader : MonoBehaviour
   {
      // This will normally be fetched from User's profile
      [SerializeField] protected string _url;

      [SerializeField] protected RawImage _img;

      public void OnTextureDownloaded(bool success, Texture2D texture)
		{
         if (success)
         {
            // The cast gives null if this object has no RectTransform, and the next line would
            // then throw.
            RectTransform rt = transform as RectTransform;

            // The frame takes the texture's pixel size; a 256x128 texture gives a 256x128 rect.
            rt.sizeDelta = new Vector2(texture.width, texture.height);
         }
         else
         {
            VsLogger.Log("[TextureDL] Failed to retrieve texture from " + _url);
         }
		}

      // Start is called before the first frame update
      void Start()
      {
         // This replaces any RawImage set in the inspector.
         _img = GetComponent<RawImage>();
      }

      // Update is called once per frame
      void Update()
      {
         if (!VersusManager.Singleton.Config.DevCommandsEnabled)
            return;

         // Load it:
         if (Input.GetKeyDown(KeyCode.Space))
         {
            // These are UV coordinates covering the whole texture, 0 to 1 on both axes.
            Rect _rect = new Rect(0f, 0f, 1f, 1f);

            _img.texture = VsTextureCache.Singleton.GetWebTexture(_url, _rect, OnTextureDownloaded);
         }
      }
   }
}
