/*
 * Shows a debug string in the UI Text found under Canvas/Panel/Text_DebugOutput of this object.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Weltafen
{
  public class VsDebugOutput : MonoBehaviour
  {
    private Text _text_debugOutput;

    public VsDebugOutput() { }

    /// <summary>
    /// Must run before SetText, which writes to the Text found here; it clears the text at the end.
    /// </summary>
    public void Init()
    {
      var goTransform = gameObject.GetComponent<Transform>();
      var tr_canvas = goTransform.Find("Canvas");
      var tr_panel = tr_canvas.Find("Panel");
      var tr_textDebugOutput = tr_panel.Find("Text_DebugOutput");
      _text_debugOutput = tr_textDebugOutput.GetComponent<Text>();
      SetText(null);
    }

    public void SetText(string str_text)
    {
      _text_debugOutput.text = str_text;
    }
  }
}
