using System;
using UnityEngine;

public class LargeFileChunker {
	private DataChunk[] incomingDataChunks;
	private int _chunkSize;

	public LargeFileChunker(int chunkSize) {
		_chunkSize = chunkSize;
	}

	/// <summary>
	/// Splits the data into chunks of _chunkSize bytes; only the last one may be shorter. Example:
	/// 45000 bytes at 20000 gives chunks of 20000, 20000 and 5000. An empty array gives zero
	/// chunks.
	/// </summary>
	public DataChunk[] ConvertFileToDataChunkArray(byte[] rawArray) {
		int unitChunkSize = _chunkSize;

		int totalChunksNumber = Mathf.CeilToInt((rawArray.Length / (float)unitChunkSize));

		DataChunk[] returnChunkArray = new DataChunk[totalChunksNumber];

		for (int i = 0; i < totalChunksNumber; i++) {
			byte[] chunkByteArray;
			// A chunk that ends exactly at the array's length is full size. This keeps the
			// remainder branch from ever building a zero-length chunk.
			if (rawArray.Length >= (unitChunkSize * i) + unitChunkSize) {
				// This is not the last chunk to be transferred. Full Size
				chunkByteArray = new byte[unitChunkSize];
				Array.Copy(rawArray, (i * unitChunkSize), chunkByteArray, 0, (unitChunkSize));
			} else {
				// This is the last chunk to be transferred. It may not be full Size. So use the remainder
				int finalChunkSize = rawArray.Length % unitChunkSize;
				chunkByteArray = new byte[finalChunkSize];
				Array.Copy(rawArray, (i * unitChunkSize), chunkByteArray, 0, (finalChunkSize));
			}

			DataChunk byteChunk = new DataChunk(i, totalChunksNumber, chunkByteArray);

			returnChunkArray[i] = byteChunk;
		}

		return returnChunkArray;
	}

	/// <summary>
	/// Chunks can arrive in any order. The first valid chunk fixes the expected total, and any
	/// chunk with a different total is rejected.
	/// </summary>
	public void AddToIncomingChunkArray(DataChunk newChunk) {
		if (newChunk == null || newChunk.myArray == null || newChunk.totalChunksInArray <= 0) {
			Debug.LogError("ERROR: Received an invalid chunk");
			return;
		}

		if (newChunk.positionInArray < 0 || newChunk.positionInArray >= newChunk.totalChunksInArray) {
			Debug.LogError("ERROR: Received a chunk with an index outside of its array");
			return;
		}

		if (incomingDataChunks == null) {
			incomingDataChunks = new DataChunk[newChunk.totalChunksInArray];
		}

		// Sanity Check
		if (incomingDataChunks.Length != newChunk.totalChunksInArray) {
			Debug.LogError("ERROR: Two chunks received from different sources with different lengths");
			return;
		}

		// Extra Sanity Check
		if (incomingDataChunks[newChunk.positionInArray] != null && !incomingDataChunks[newChunk.positionInArray].Equals(newChunk)) {
			Debug.LogError("ERROR: Two chunks received with same index with different data");
			return;
		}

		incomingDataChunks[newChunk.positionInArray] = newChunk;
	}

	/// <summary>
	/// Chunks are joined in index order using each chunk's own length. Once complete, the stored
	/// chunks are cleared so the next file can start.
	/// </summary>
	public byte[] RequestFinalChunkArray() {
		if (incomingDataChunks == null) {
			Debug.LogError("ERROR: Requesting Final Chunk Array before receiving any chunks");
			return null;
		}

		int totalBytes = 0;
		for (int i = 0; i < incomingDataChunks.Length; i++) {
			if (incomingDataChunks[i] == null) {
				return null;            //NOTE - These should be initial chunks, so it's normal to return null if we don't have all of them
			}
			totalBytes += incomingDataChunks[i].myArray.Length;
		}

		// All chunks are accounted for...
		int unitChunkSize = _chunkSize;

		byte[] finalArray = new byte[totalBytes];

		int leftOverChunkSize = unitChunkSize;
		int destinationOffset = 0;

		for (int i = 0; i < incomingDataChunks.Length; i++) {
			// If it's the last chunk, it need not be full size.
			leftOverChunkSize = incomingDataChunks[i].myArray.Length;

			Array.Copy(incomingDataChunks[i].myArray, 0, finalArray, destinationOffset, (leftOverChunkSize));
			destinationOffset += leftOverChunkSize;
		}

		// Wipe the array for next round
		incomingDataChunks = null;

		return finalArray;
	}

	public class DataChunk {
		#region fields (alphabetical)

		private int _positionInArray;
		private int _totalChunksInArray;
		private byte[] _myArray;

		#endregion

		#region Constructors (alphabetical)

		public DataChunk() {
			_positionInArray = 0;
			_totalChunksInArray = 0;
			_myArray = null;
		}

		public DataChunk(int position, int totalChunks, byte[] chunkArray) {
			_positionInArray = position;
			_totalChunksInArray = totalChunks;
			_myArray = chunkArray;
		}

		#endregion

		#region Accessors and Mutators (alphabetical)

		public int positionInArray { get { return _positionInArray; } }
		public int totalChunksInArray { get { return _totalChunksInArray; } }
		public byte[] myArray { get { return _myArray; } }

		// Check if another DataChunk is identical
		public bool Equals(DataChunk otherChunk) {
			if (otherChunk.myArray == _myArray) {
				return true;
			}

			return false;
		}

		#endregion
	}
}
