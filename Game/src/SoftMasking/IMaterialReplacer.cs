/*
 * Material replacer contract: an integer order plus Replace, which maps one material to another.
 */
using UnityEngine;

namespace SoftMasking
{
	public interface IMaterialReplacer
	{
		int order { get; }

		Material Replace(Material material);
	}
}
