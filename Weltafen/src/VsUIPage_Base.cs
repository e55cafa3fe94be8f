/*
 * Provides the shared base for the Weltafen UI pages: cached references to the page root, its
 * canvas and panel, show and hide by activation, child lookup helpers, and input validation.
 * InitCommon must run before a page's InitCustom, since subclasses read m_tr_canvas, m_tr_panel
 * and m_rectTransform, which are set there. Pages override Resume and CustomFixedUpdate to hook in
 * timers and animations. Each helper finds a named child and fetches one component from it, and
 * throws if the child is absent.
 */
using System.Collections.Generic;
 using UnityEngine;
 using UnityEngine.UI;
 using TMPro;
 
 namespace Weltafen {
 
     public class VsUIPage_Base : MonoBehaviour {
         protected GameObject m_gameObject;
         protected RectTransform m_rectTransform;
         protected Canvas m_canvas;
         protected GraphicRaycaster m_graphicRaycaster;
         
         protected GameObject m_go_canvas;
         protected Transform m_tr_canvas;
         protected RectTransform m_rect_tr_canvas;
         protected Transform m_tr_panel;
 
         /// <summary>
         /// Expects a direct child named Canvas that has a child named Panel. Transform.Find
         /// searches only direct children, so a missing name gives null and the GetComponent calls
         /// that follow throw.
         /// </summary>
         public void InitCommon() {
             m_gameObject = gameObject;
             var m_transform = m_gameObject.GetComponent<Transform>();
             m_rectTransform = m_gameObject.GetComponent<RectTransform>();
 
             m_tr_canvas = m_transform.Find("Canvas");
             var m_tr_Canvas_Canvas = m_tr_canvas.GetComponent<Canvas>();
 
             // This reads the page root's RectTransform, the same one held in m_rectTransform.
             m_rect_tr_canvas = m_transform.GetComponent<RectTransform>();
 
             m_go_canvas = m_tr_canvas.gameObject;
             m_canvas = m_tr_canvas.GetComponent<Canvas>();
             m_graphicRaycaster = m_tr_canvas.GetComponent<GraphicRaycaster>();
 
             // After this, the page root's anchoredPosition is zeroed, so subclasses that read it
             // in InitCustom take (0,0) as their on-screen position.
             m_tr_panel = m_tr_canvas.Find("Panel");
 
             (transform as RectTransform).anchoredPosition = Vector2.zero;
         }
 
         /// <summary>
         /// Virtual so pages can extend it; the base only activates the root object.
         /// </summary>
         public virtual void Show() {
             m_gameObject.SetActive(true);
         }
 
         public void Hide() {
             m_gameObject.SetActive(false);
         }
 
         /// <summary>
         /// Empty hooks for subclasses: AlmostThere uses Resume for its timer, and the animated
         /// pages override CustomFixedUpdate.
         /// </summary>
         public virtual void Resume() { }
 
         public virtual void CustomFixedUpdate() { }
 
         #region button / gameobject helper handlers
         /// <summary>
         /// Finds a direct child of tr_base by name, adds call to its click event and returns the
         /// Button. A missing child or component throws. Each call adds another listener, so wiring
         /// the same button twice fires the handler twice.
         /// </summary>
         public Button GetButtonAndAddListener( Transform tr_base, string str_gameObject_name, UnityEngine.Events.UnityAction call ) {
             Transform tr = tr_base.Find(str_gameObject_name);
             Button button = tr.GetComponent<Button>();
 
             button.onClick.AddListener(call);
 
             return button;
         }
 
         public Image GetImageFromButton(Transform tr_base, string str_gameObject_name) {
             Transform tr = tr_base.Find(str_gameObject_name);
             Image image = tr.GetComponent<Image>();
 
             return image;
         }
 
         /// <summary>
         /// Unlike GetText, this returns the first TextMeshProUGUI on the named object or any of
         /// its descendants, so a label nested inside the button is found.
         /// </summary>
         public TextMeshProUGUI GetTextFromButton(Transform tr_base, string str_gameObject_name) {
             Transform tr = tr_base.Find(str_gameObject_name);
 
             return tr.GetComponentInChildren<TextMeshProUGUI>();
         }
 
         public TextMeshProUGUI GetText(Transform tr_base, string str_gameObject_name) {
             Transform tr = tr_base.Find(str_gameObject_name);
             TextMeshProUGUI text = tr.GetComponent<TextMeshProUGUI>();
 
             return text;
         }
 
         public TMP_InputField GetInputField( Transform tr_base, string str_gameObject_name ) {
             Transform tr = tr_base.Find(str_gameObject_name);
 
             TMP_InputField inputField = tr.GetComponent<TMP_InputField>();
 
             return inputField;
         }
 
         /// <summary>
         /// The listener receives the field's text on every change.
         /// </summary>
         public TMP_InputField GetInputFieldAndAddListener( Transform tr_base, string str_gameObject_name, UnityEngine.Events.UnityAction<string> call) {
             Transform tr = tr_base.Find(str_gameObject_name);
 
             TMP_InputField inputField = tr.GetComponent<TMP_InputField>();
 
             inputField.onValueChanged.AddListener(call);
 
             return inputField;
         }
 
         public Toggle GetToggle( Transform tr_base, string str_gameObject_name ) {
             Transform tr = tr_base.Find(str_gameObject_name);
 
             Toggle toggle = tr.GetComponent<Toggle>();
 
             return toggle;
         }
 
         public VsTapDetector GetTapDetector(Transform tr_base, string str_gameObject_name) {
             Transform tr = tr_base.Find(str_gameObject_name);
 
             VsTapDetector vsDetector = tr.GetComponent<VsTapDetector>();
 
             return vsDetector;
         }
         #endregion


         /// <summary>
         /// GetComponentsInChildren includes this object and all its descendants. The first one
         /// whose object name equals name exactly is returned, in hierarchy order, or null if none
         /// match. Each call scans the whole subtree.
         /// </summary>
         public T GetChildComponent<T>(string name, bool includeInactive = false) where T : Component {
             return new List<T>( GetComponentsInChildren<T>(includeInactive)).Find(delegate (T _t) {
                 return _t.name == name;
             });
         }
         
         /// <summary>
         /// Uses the same search but returns every match; an empty list means none matched.
         /// </summary>
         public List<T> GetAllChildComponents<T>(string name, bool includeInactive = false) where T : Component {
             return new List<T>(GetComponentsInChildren<T>(includeInactive)).FindAll(delegate (T _t) {
                 return _t.name == name;
             });
         }



        #region validation code
        protected VsEmailValidity ValidateEmailAddressText(string email) {
            if (!email.Contains("@")) {
                return VsEmailValidity.MissingAtSymbol;
            } else {
                string[] part = email.Split('@');
                if (part[1] == null || !part[1].Contains(".")) {
                    return VsEmailValidity.MissingPeriod;
                }
            }

            return VsEmailValidity.Valid;
        }


        /// <summary>
        /// Null or empty is Missing, 1 to 5 characters is TooShort, and 6 or more is Valid; for
        /// example, "abc12" is TooShort. The characters themselves are not checked.
        /// </summary>
        protected VsPasswordValidity ValidatePasswordText(string _str_password) {
            if (_str_password == null || _str_password.Length == 0) {
                return VsPasswordValidity.Missing;
            } else if (_str_password.Length < 6) {
                return VsPasswordValidity.TooShort;
            }

            return VsPasswordValidity.Valid;
        }
        #endregion
     }
 }
