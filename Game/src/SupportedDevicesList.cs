/*
 * Shows supported-device icons; under an Android product category, the AirPlay and Chromecast
 * entries are hidden and the others keep their scene state.
 */
using UnityEngine;
using UnityEngine.Serialization;

public class SupportedDevicesList : RectTransformBehaviour {

    [Header("References")]
    [SerializeField] protected GameObject _appleTVObject           = null;
    /// <summary>
    /// FormerlySerializedAs lets Unity load values saved under the name _macObject.
    /// </summary>
    [SerializeField] [FormerlySerializedAs("_macObject")] protected GameObject _computerObject         = null;
    [SerializeField] protected GameObject _phoneObject             = null;
    [SerializeField] protected GameObject _airplayObject           = null;
    [SerializeField] protected GameObject _chromecastObject        = null;
    [SerializeField] protected GameObject _x1Object                = null;



	protected void Start () {
        if(SOLBEZO.IsAndroid(SOLBEZO.productCategory)){
            _airplayObject.gameObject.SetActive(false);
            _chromecastObject.gameObject.SetActive(false);
        }
	}
}
