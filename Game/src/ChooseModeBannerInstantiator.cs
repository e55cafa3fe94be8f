/*
 * Spawns the choose-mode banner under this object's parent only when competitive mode is
 * available, then destroys itself in either case, so it acts once as a placeholder.
 */
using UnityEngine;

public class ChooseModeBannerInstantiator : MonoBehaviour {
    [Header("References")]
    [SerializeField]
    protected ChooseModeBanner _chooseModeBannerPrefab;

    private void Start() {
        if (GeneralConfig.Singleton().competitiveModeAvailable) {
            Instantiate(_chooseModeBannerPrefab, transform.parent);
        }
        Destroy(gameObject);
    }

}
