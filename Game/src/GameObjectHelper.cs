using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public static class GameObjectHelper {
	/// <summary>
	/// Destroy is deferred to the end of the frame, but the list is cleared at once, so the entries
	/// are gone from the list before the objects are.
	/// </summary>
	public static void DestroyAll<T>(this IList<T> list) where T : MonoBehaviour {
		for (int i = 0; i < list.Count; i++) {
			UnityEngine.Object.Destroy(list[i].gameObject);
		}
		list.Clear();
	}

	public static void DestroyAll(this IList<GameObject> list) {
		for (int i = 0; i < list.Count; i++) {
			UnityEngine.Object.Destroy(list[i]);
		}
		list.Clear();
	}


	/// <summary>
	/// DeclaredOnly copies only members declared on the runtime type itself, so inherited fields
	/// are left alone. Returns null when the two types differ.
	/// </summary>
	public static T CopyValuesFrom<T>(this Component comp, T other) where T : Component {
		//Copy all the values of a source T component to the T component that called this method. Note: Reflection should not be used at runtime, so this is an editor script helper. -> https://stackoverflow.com/a/13018627
		if( Application.isPlaying ) {
			Debug.LogError("Reflection should not be used at runtime!");
		}

		//Conditional to check if both components are of the same type
		System.Type type = comp.GetType();
		if (type != other.GetType()) return null;

		System.Reflection.BindingFlags flags = System.Reflection.BindingFlags.Public |
											System.Reflection.BindingFlags.NonPublic |
											System.Reflection.BindingFlags.Instance |
											System.Reflection.BindingFlags.Default |
											System.Reflection.BindingFlags.DeclaredOnly;
		System.Reflection.PropertyInfo[] pinfos = type.GetProperties(flags);
		foreach (var pinfo in pinfos) {
			if (pinfo.CanWrite) {
				pinfo.SetValue(comp, pinfo.GetValue(other, null), null);
			}
        }

		System.Reflection.FieldInfo[] finfos = type.GetFields(flags);
		foreach (var finfo in finfos) {
			finfo.SetValue(comp, finfo.GetValue(other));
		}

		return comp as T;
	}

}
