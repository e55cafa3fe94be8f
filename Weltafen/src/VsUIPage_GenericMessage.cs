/*
 * Drives a reusable message popup. Its title, body text, up to two action buttons, close button
 * and overlay are filled from a GenericPageLayout, which is either passed in directly or looked up
 * by VsUI for a server error code. InitCustom must run first, because it caches the child
 * components and the two buttons' starting positions. Each Setup begins with ResetComponents,
 * which reactivates the buttons, drops earlier click listeners and puts the buttons back, so one
 * layout never stacks on another. The layout's OnResume callback is kept for Resume.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

namespace Weltafen
{
    public class VsUIPage_GenericMessage : VsUIPage_Base, iVsUIPage
    {
        TextMeshProUGUI m_text_Title;
        TextMeshProUGUI m_text_Explanation;
        Button m_button_a;
        Button m_button_b;
        Button m_button_Close;
        Image m_image_Background;
        /// <summary>
        /// Set by the most recent Setup from layout.OnResume and cleared by ResetComponents; while
        /// it is null, Resume does nothing.
        /// </summary>
        System.Action m_action_OnResume;
        /// <summary>
        /// Starting local positions captured in InitCustom. ResetComponents restores them, so
        /// centering a lone button always starts from the original layout.
        /// </summary>
        Vector3 m_position_ButtonA;
        Vector3 m_position_ButtonB;

        public VsUIPage_GenericMessage() : base() {}

        public void EnterFrom(VsUIPage from)
        {
            this.Show();
        }
        public void ExitTo(VsUIPage to)
        {
            this.Hide();
        }
        public void InitCustom()
        {
            m_text_Title = GetChildComponent<TextMeshProUGUI>("Text_Title");
            m_text_Explanation = GetChildComponent<TextMeshProUGUI>("Text_Explanation");
            m_button_a = GetChildComponent<Button>("Button_A");
            m_button_b = GetChildComponent<Button>("Button_B");
            m_button_Close = GetChildComponent<Button>("Button_ClosePopup");
            m_image_Background = GetChildComponent<Image>("Image_OverlayBackground");
            // Captured before any Setup can move the buttons, so these are the positions as
            // authored.
            m_position_ButtonA = m_button_a.transform.localPosition;
            m_position_ButtonB = m_button_b.transform.localPosition;
        }

        public void Setup(VsServerErrorCode errorCode)
        {
            this.Setup(VsUI.Singleton.GetLayoutForErrorCode(errorCode));
        }
        public void Setup(GenericPageLayout layout)
        {
            // Clearing first removes listeners and position shifts left by an earlier layout.
            // Without it, a second Setup would add a second handler to each button.
            this.ResetComponents();
            this.m_text_Title.text = layout.Title;
            this.m_text_Explanation.text = layout.Explanation;

            if (layout.IncludeButtonA)
            {
                m_button_a.GetComponentInChildren<TextMeshProUGUI>(true).text = layout.ButtonAText;
                // The handler reads layout.OnButtonA from the captured layout at the moment of the
                // click.
                if (layout.OnButtonA != null)
                    m_button_a.onClick.AddListener(() => layout.OnButtonA());

                // With only A shown, A moves to the midpoint between the two buttons along the
                // orientation's axis. For example, in landscape with A at x = -100 and B at x =
                // 100, A goes to x = 0 and keeps its y and z.
                if (!layout.IncludeButtonB && VsUI.Singleton.GetOrientation() == VsUI.Orientation.LANDSCAPE)
                    m_button_a.transform.localPosition = new Vector3((m_button_a.transform.localPosition.x + m_button_b.transform.localPosition.x) / 2f, m_button_a.transform.localPosition.y, m_button_a.transform.localPosition.z);
                else if (!layout.IncludeButtonB && VsUI.Singleton.GetOrientation() == VsUI.Orientation.PORTRAIT)
                    m_button_a.transform.localPosition = new Vector3(m_button_a.transform.localPosition.x, (m_button_a.transform.localPosition.y + m_button_b.transform.localPosition.y) / 2f, m_button_a.transform.localPosition.z);
            }
            else
                m_button_a.gameObject.SetActive(false);

            if (layout.IncludeButtonB)
            {
                m_button_b.GetComponentInChildren<TextMeshProUGUI>(true).text = layout.ButtonBText;
                if (layout.OnButtonB != null)
                    m_button_b.onClick.AddListener(() => layout.OnButtonB());

                // Mirror of the A case: a lone B moves to the same midpoint, using A's restored
                // position even though A is now inactive.
                if (!layout.IncludeButtonA && VsUI.Singleton.GetOrientation() == VsUI.Orientation.LANDSCAPE)
                    m_button_b.transform.localPosition = new Vector3((m_button_a.transform.localPosition.x + m_button_b.transform.localPosition.x) / 2f, m_button_b.transform.localPosition.y, m_button_b.transform.localPosition.z);
                else if (!layout.IncludeButtonA && VsUI.Singleton.GetOrientation() == VsUI.Orientation.PORTRAIT)
                    m_button_b.transform.localPosition = new Vector3(m_button_b.transform.localPosition.x, (m_button_a.transform.localPosition.y + m_button_b.transform.localPosition.y) / 2f, m_button_b.transform.localPosition.z);
            }
            else
                m_button_b.gameObject.SetActive(false);

            // ResetComponents turns the close button on, but the overlay image only gets its state
            // here, so both end up exactly as the layout asks.
            this.m_button_Close.gameObject.SetActive(layout.IncludeClosePopup);
            this.m_image_Background.gameObject.SetActive(layout.IncludeBackground);

            m_action_OnResume = layout.OnResume;
        }

        public void ResetComponents()
        {
            this.m_button_a.gameObject.SetActive(true);
            this.m_button_b.gameObject.SetActive(true);
            this.m_button_Close.gameObject.SetActive(true);
            this.m_button_a.onClick.RemoveAllListeners();
            this.m_button_b.onClick.RemoveAllListeners();
            this.m_button_a.transform.localPosition = m_position_ButtonA;
            this.m_button_b.transform.localPosition = m_position_ButtonB;
            m_action_OnResume = null;
        }

        public override void Resume()
        {
            // Runs the callback stored by the last Setup, if any; a layout without OnResume makes
            // Resume a no-op.
            if (m_action_OnResume != null)
                m_action_OnResume();
        }

        /// <summary>
        /// These accessors search the children by name on every get instead of using the cached
        /// fields; PopupBackground reads the child named Panel.
        /// </summary>
        public TextMeshProUGUI TitleText { get { return GetChildComponent<TextMeshProUGUI>("Text_Title"); } }
        public TextMeshProUGUI ExplanationText { get { return GetChildComponent<TextMeshProUGUI>("Text_Explanation"); } }
        public TextMeshProUGUI ButtonAText { get { return GetChildComponent<Button>("Button_A").GetComponentInChildren<TextMeshProUGUI>(); } }
        public TextMeshProUGUI ButtonBText { get { return GetChildComponent<Button>("Button_B").GetComponentInChildren<TextMeshProUGUI>(); } }
        public Button ButtonA { get { return GetChildComponent<Button>("Button_A"); } }
        public Button ButtonB { get { return GetChildComponent<Button>("Button_B"); } }
        public Button CloseButton { get { return GetChildComponent<Button>("Button_ClosePopup"); } }
        public Image PopupBackground { get { return GetChildComponent<Image>("Panel"); } }
        public Image PopupBorder { get { return GetChildComponent<Image>("Image_PopupBorder"); } }
        public Image OverlayBackground { get { return GetChildComponent<Image>("Image_OverlayBackground"); } }
    }
}
