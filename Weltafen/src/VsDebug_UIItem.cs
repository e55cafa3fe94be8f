/*
 * Fills one row of the debug message list with a message's text and connects the row's button to
 * show that message's stack trace.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Weltafen
{
  public class VsDebug_UIItem : MonoBehaviour
  {
    private Text m_text_DebugText;
    private Button m_button_ShowStackButton;
    private VsDebugUI.Message m_Message;

    /// <summary>
    /// Takes the first Text and the first Button found in this object or its children.
    /// </summary>
    void Awake()
    {
      m_text_DebugText = GetComponentInChildren<Text>();
      m_button_ShowStackButton = GetComponentInChildren<Button>();
    }

    void Start() { }

    /// <summary>
    /// Activates the row and adds a listener on each call; listeners added by earlier calls are not
    /// removed.
    /// </summary>
    public void Setup(VsDebugUI.Message message)
    {
      gameObject.SetActive(true);
      m_text_DebugText.text = message.Contents;
      m_button_ShowStackButton.onClick.AddListener(delegate
      {
        VsDebugUI.Singleton.DisplayStack(message.StackTrace);
      });
    }
  }
}
