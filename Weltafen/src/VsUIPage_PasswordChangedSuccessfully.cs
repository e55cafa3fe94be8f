/*
 * Confirmation popup whose only button, Button_OK under the panel, queues the
 * challenges-and-prizes page; entering and leaving just show and hide it.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

namespace Weltafen
{
    public class VsUIPage_PasswordChangedSuccessfully : VsUIPage_Base, iVsUIPage
    {

        public VsUIPage_PasswordChangedSuccessfully() : base() {}

        public void InitCustom()
        {
            this.GetButtonAndAddListener(this.m_tr_panel, "Button_OK", this.Button_OK);
        }

        public void Button_OK()
        {
            // Continuing always goes to ChallengesAndPrizes, whichever page came before.
            VsUI.Singleton.QueuePage(VsUIPage.ChallengesAndPrizes, true);
        }

        public void EnterFrom(VsUIPage from)
        {
            this.Show();
        }

        public void ExitTo(VsUIPage to)
        {
            this.Hide();
        }

        /// <summary>
        /// These accessors look the children up by name on every get; ContinueButton is the
        /// Button_OK child.
        /// </summary>
        public TextMeshProUGUI TitleText { get { return GetChildComponent<TextMeshProUGUI>("Text_Title"); } }
        public TextMeshProUGUI ExplanationText { get { return this.GetChildComponent<TextMeshProUGUI>("Text_Explanation"); } }
        public Image PopupBackground { get { return GetChildComponent<Image>("Panel"); } }
        public Image PopupBorder { get { return GetChildComponent<Image>("Image_PopupBorder"); } }
        public Button ContinueButton { get { return this.GetChildComponent<Button>("Button_OK"); } }
    }
}
