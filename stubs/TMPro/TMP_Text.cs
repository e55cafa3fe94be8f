// Stand-in for TMPro.TMP_Text, TextMeshProUGUI and their text info (TextMesh Pro): text, size and link tags, without glyphs.
using System.Collections.Generic;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;

namespace TMPro
{
    [System.Flags]
    public enum FontStyles { Normal = 0, Bold = 1, Italic = 2, Underline = 4, LowerCase = 8, UpperCase = 16, SmallCaps = 32, Strikethrough = 64 }

    public class TMP_FontAsset : ScriptableObject { }

    public struct TMP_LinkInfo
    {
        internal string id;

        public string GetLinkID()
        {
            return id;
        }
    }

    public class TMP_TextInfo
    {
        public TMP_LinkInfo[] linkInfo = new TMP_LinkInfo[0];
    }

    public abstract class TMP_Text : MaskableGraphic
    {
        private static readonly Regex s_Link = new Regex("<link=[\"']?([^\"'>]*)[\"']?>");

        [SerializeField] private string m_text = "";
        [SerializeField] private float m_fontSize = 36f;
        private TMP_TextInfo m_TextInfo;

        public string text { get { return m_text; } set { m_text = value; m_TextInfo = null; } }
        public float fontSize { get { return m_fontSize; } set { m_fontSize = value; } }
        public float alpha { get { return color.a; } set { Color c = color; c.a = value; color = c; } }

        public TMP_TextInfo textInfo
        {
            get
            {
                if (m_TextInfo == null)
                {
                    ForceMeshUpdate();
                }
                return m_TextInfo;
            }
        }

        public void SetText(string sourceText)
        {
            text = sourceText;
        }

        // Lays the text out; without glyphs that is reading its <link="id"> tags.
        public void ForceMeshUpdate()
        {
            List<TMP_LinkInfo> links = new List<TMP_LinkInfo>();
            foreach (Match m in s_Link.Matches(m_text ?? ""))
            {
                links.Add(new TMP_LinkInfo { id = m.Groups[1].Value });
            }
            m_TextInfo = new TMP_TextInfo { linkInfo = links.ToArray() };
        }
    }

    public class TextMeshProUGUI : TMP_Text { }

    public static class TMP_TextUtilities
    {
        // No pixels: no link lies under any point.
        public static int FindIntersectingLink(TMP_Text text, Vector3 position, Camera camera)
        {
            return -1;
        }
    }
}
