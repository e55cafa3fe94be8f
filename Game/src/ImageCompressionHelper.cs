/*
 * Re-encodes a selfie texture as JPEG at a small or large target width. It also rebuilds a texture
 * from chunks that arrive one call at a time, through a LargeFileChunker created on demand. Call
 * PrepareForNewChunkedImage before the first chunk to set the size of the returned texture.
 * GetImageChunk returns null until every chunk of the image is present, then builds the texture
 * and drops the chunker so the next image starts empty. Awake stores the instance returned by
 * Singleton().
 */
using UnityEngine;

public class ImageCompressionHelper : MonoBehaviour
{
	/// <summary>
	/// RGB24 has no alpha channel, so transparency is lost in both encoding and rebuilding.
	/// </summary>
	public const TextureFormat SELFIE_TEXTURE_FORMAT = TextureFormat.RGB24;


	[Header("Default Settings")]
	[SerializeField] private int _defaultSmallImageSize = 256;
	[SerializeField] private int _defaultLargeImageSize = 1000;
	[SerializeField] private int _defaultMaxChunkSize = 20000;
	[Header("Bluetooth Settings")]
	[SerializeField] private int _BLESmallImageSize = 16;
	[SerializeField] private int _BLELargeImageSize = 64;
	[SerializeField] private int _BLEMaxChunkSize = 5000;
	[Header("General Settings")]
	[SerializeField] [Range(1, 100)] private int _encodingQuality = 75;	//The Quality of the Compressed Jpeg. Compression Quality can ony be somewhere between 0 and 100!

	private LargeFileChunker _largeFileChunker;
	private int _preparedWidth;
	private int _preparedHeight;

	protected Texture2D _tempResizedTexture;


	// Private reference to self for Singleton
	private static ImageCompressionHelper _singleton;


	//Helper:
	public int GetSmallImageSize() { return _defaultSmallImageSize; }
	public int GetLargeImageSize() { return _defaultLargeImageSize; }
	/// <summary>
	/// Only a width is chosen, and the resize below uses it for both sides, so the resized image is
	/// square.
	/// </summary>
	public byte[] GetImageAsResizedByteArray(Texture2D selfieTexture, bool isSmallImage) {
		int width;
		if (isSmallImage) {
			width = GetSmallImageSize();
		} else {
			width = GetLargeImageSize();
		}

		//Apply EncodeToJPG & Resizing
		_tempResizedTexture = new Texture2D(selfieTexture.width, selfieTexture.height, SELFIE_TEXTURE_FORMAT, false);
		// The source is round-tripped through JPEG into a new texture; LoadImage resizes that
		// texture to the decoded image.
		_tempResizedTexture.LoadImage(selfieTexture.EncodeToJPG());

		// For example, a 1000 px wide source with the small size of 256 is scaled to 256×256,
		// while a 200 px source keeps its size.
		if (selfieTexture.width > width) {
			// The resize is skipped when a local secondary display exists.
			if (!SOLBEZO.HasLocalSecondaryDisplay()) {				// Do resize on secondary
				//Note: TextureScale (https://wiki.unity3d.com/index.php/TextureScale) wrapper functions can only scale textures down.
				TextureScale.Point(_tempResizedTexture, width, width);
			}
		}

		var imageBytes = _tempResizedTexture.EncodeToJPG(_encodingQuality);

		//Cleanup when done
		Texture2D.DestroyImmediate(_tempResizedTexture, true);
		
		return imageBytes;
	}

	public void PrepareForNewChunkedImage(int width, int height)
	{
		_preparedWidth = width;
		_preparedHeight = height;
	}

	/// <summary>
	/// position is the chunk's index and length is the total number of chunks, not a byte count;
	/// both go into DataChunk unchanged.
	/// </summary>
	public Texture2D GetImageChunk(int position, int length, byte[] array) {
		if (_largeFileChunker == null) {
			_largeFileChunker = MakeLargeFileChunker();
		}
		LargeFileChunker.DataChunk previousChunk = new LargeFileChunker.DataChunk(position, length, array);
		_largeFileChunker.AddToIncomingChunkArray(previousChunk);

		byte[] imageBytes = _largeFileChunker.RequestFinalChunkArray();
		Texture2D returnTexture = null;
		if (imageBytes != null) {
			// LoadImage resizes the texture to the decoded image, so the prepared size only sets
			// its starting dimensions.
			returnTexture = new Texture2D(_preparedWidth, _preparedHeight, SELFIE_TEXTURE_FORMAT, false);
			returnTexture.LoadImage(imageBytes);
			// Dropping the chunker makes the next call create a fresh one for a new image.
			DestroyLargeFileChunker();
		}
		return returnTexture;
	}

	public LargeFileChunker MakeLargeFileChunker() {
		// Chunk size only matters when splitting a file; reassembly uses each chunk's own byte
		// length.
		return new LargeFileChunker(_defaultMaxChunkSize);
	}


	public void DestroyLargeFileChunker() {
		_largeFileChunker = null;
	}






	//Unity Methods:
	void Awake()
	{
		_singleton = this;
	}

	//Accessor
	public static ImageCompressionHelper Singleton() { return _singleton; }

}
