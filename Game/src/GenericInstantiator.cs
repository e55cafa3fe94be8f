/*
 * Replaces its own object with an instance of a prefab under the same parent, at the same sibling
 * index and local position. It can optionally copy local scale and clear its children first, and
 * runs either on Start or when called directly.
 */
using UnityEngine;

public class GenericInstantiator : RectTransformBehaviour 
{
	#region Muh' Members

	[Header( "References" )]
	[SerializeField]
	protected RectTransform _prefabToInstantiate = null;

	[Header( "Settings" )]
	[SerializeField]
	protected bool _instantiateOnStart = false;
	[SerializeField]
	protected bool _copySizeOfThisTransform = false;
	[SerializeField]
	protected bool _deleteChildrenBeforeInstantiating = false;

	#endregion

	#region Monobehaviour Functions

	private void Start()
	{
		if ( _instantiateOnStart )
		{
			InstantiatePrefabAndDestroySelf();
		}
	}

	#endregion

	#region Public Functions

	public GameObject InstantiatePrefabAndDestroySelf()
	{
		if ( _deleteChildrenBeforeInstantiating )
		{
			for ( int i = transform.childCount - 1; i >= 0; --i )
			{
				GameObject.Destroy( transform.GetChild( i ).gameObject );
			}
		}
		// Captured before instantiating, because the new child is appended last under the parent.
		int siblingIndex = transform.GetSiblingIndex();
		RectTransform instantiated = GameObject.Instantiate<RectTransform>( _prefabToInstantiate, transform.parent );
		if ( _copySizeOfThisTransform )
		{
			instantiated.transform.localScale = transform.localScale;
		}
		instantiated.transform.localPosition = transform.localPosition;
		instantiated.SetSiblingIndex(siblingIndex);
		GameObject.Destroy( gameObject );
		return instantiated.gameObject;
	}

	#endregion
}
