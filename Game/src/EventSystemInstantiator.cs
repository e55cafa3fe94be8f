/*
 * Picks an input setup for the intended product type when the object wakes, instantiates the
 * matching prefabs, then destroys its own object. X1 devices get the EasyInput helper together
 * with Unity's standalone input module; every other product type gets only the standalone module.
 */
using EasyInput.Core;
using UnityEngine;
using UnityEngine.EventSystems;

public class EventSystemInstantiator : MonoBehaviour 
{
	public EasyInputModule easyInputModulePrefab;
	public EasyInputHelper easyInputHelperPrefab;
	public StandaloneInputModule standaloneInputModulePrefab;

	void Awake()
	{
		bool appleTVNavigation = false;
		SOLBEZOProductType productType = SOLBEZO.GetIntendedProductType();
		if ( productType == SOLBEZOProductType.X1 )
		{
			InstantiateX1EventSystem();
		}
		else if ( appleTVNavigation )
		{
			InstantiateAppleTVEventSystem();
		}
		else
		{
			InstantiateDefaultEventSystem();
		}
		// This object only picks the setup; once it is gone, just the instantiated input objects
		// remain.
		Destroy( gameObject );
	}

	private void InstantiateAppleTVEventSystem()
	{
		EasyInputHelper easyInputHelper = GameObject.Instantiate<EasyInputHelper>( easyInputHelperPrefab );
		// Renaming drops Unity's "(Clone)" suffix so each object carries its prefab's name.
		easyInputHelper.name = easyInputHelperPrefab.name;

		EasyInputModule easyInputModule = GameObject.Instantiate<EasyInputModule>( easyInputModulePrefab );
		easyInputModule.name = easyInputModulePrefab.name;
	}

	private void InstantiateX1EventSystem()
	{
		EasyInputHelper easyInputHelper = GameObject.Instantiate<EasyInputHelper>( easyInputHelperPrefab );
		easyInputHelper.name = easyInputHelperPrefab.name;

		StandaloneInputModule standaloneInputModule = GameObject.Instantiate<StandaloneInputModule>( standaloneInputModulePrefab );
		standaloneInputModule.name = standaloneInputModulePrefab.name;
	}

	private void InstantiateDefaultEventSystem()
	{
		StandaloneInputModule standaloneInputModule = GameObject.Instantiate<StandaloneInputModule>( standaloneInputModulePrefab );
		standaloneInputModule.name = standaloneInputModulePrefab.name;
	}
}
