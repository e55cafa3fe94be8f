/*
 * Soft mask contract: liveness and enabled flags, replacement materials that are handed out and
 * released, and updates to child transforms.
 */
using UnityEngine;

namespace SoftMasking
{
	public interface ISoftMask
	{
		bool isAlive { get; }

		bool isMaskingEnabled { get; }

		Material GetReplacement(Material original);

		void ReleaseReplacement(Material replacement);

		void UpdateTransformChildren(Transform transform);
	}
}
