/*
 * Switches a Text component's color to HoverColor while the pointer is over it and back to
 * NormalColor when it leaves, resetting to NormalColor on enable and disable.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Photon.Pun.UtilityScripts
{

    /// <summary>
    /// Guarantees a Text exists, so the GetComponent call in Awake finds one.
    /// </summary>
    [RequireComponent(typeof(Text))]
    public class TextButtonTransition : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
    {

        private Text _text;

        public Selectable Selectable;
        public Color NormalColor = Color.white;
        public Color HoverColor = Color.black;

        public void Awake() {
            _text = GetComponent<Text>();
        }

        public void OnEnable() {
            // Awake has already cached _text by the time OnEnable runs.
            _text.color = NormalColor;
        }

        public void OnDisable() {
            _text.color = NormalColor;
        }

        public void OnPointerEnter(PointerEventData eventData) {
            // With no Selectable assigned, the hover color always applies; otherwise it applies
            // only while that Selectable is interactable.
            if (Selectable == null || Selectable.IsInteractable()) {
                _text.color = HoverColor;
            }
        }

        public void OnPointerExit(PointerEventData eventData) {
            if (Selectable == null || Selectable.IsInteractable()) {
                _text.color = NormalColor;
            }
        }
    }
}
