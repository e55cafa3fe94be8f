/*
 * Instantiates each listed prefab unless an active root object with that name already exists, then
 * destroys itself.
 */
using UnityEngine;

public class SingletonPrefabInstantiator : MonoBehaviour 
{
	public GameObject[] prefabs;
	public GameObject[] editorOnlyPrefabs;

	private void Start()
	{
		for ( int i = 0; i < prefabs.Length; ++i )
		{
			if(GameObject.Find("/" + prefabs[i].name) == null)
			{
				GameObject newSingleton = GameObject.Instantiate<GameObject>( prefabs[ i ] );
				// Naming the clone after its prefab lets the Find check match it later, so another
				// instantiator does not duplicate it.
				newSingleton.name = prefabs[ i ].name;
			}
		}
		GameObject.Destroy( this.gameObject );
	}
}
