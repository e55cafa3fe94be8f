// Stand-in for TMPro.TMP_Text, TextMeshProUGUI and their text info (TextMesh Pro): text, size and link tags (laid out evenly, without glyphs).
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

        // The link under a point given as shares of the rect from its left and top edges. Without glyphs the lines
        // share the height evenly, and a line's characters its width.
        internal int LinkAt(float fromLeft, float fromTop)
        {
            List<List<int>> lines = new List<List<int>> { new List<int>() };
            string s = m_text ?? "";
            int link = -1, count = 0;
            for (int i = 0; i < s.Length; i++)
            {
                int end = s[i] == '<' ? s.IndexOf('>', i) : -1;
                if (end > i)
                {
                    string tag = s.Substring(i + 1, end - i - 1);
                    link = tag.StartsWith("link=") ? count++ : tag == "/link" ? -1 : link;
                    i = end;
                }
                else if (s[i] == '\n')
                {
                    lines.Add(new List<int>());
                }
                else
                {
                    lines[lines.Count - 1].Add(link);
                }
            }
            List<int> line = lines[System.Math.Min((int)(fromTop * lines.Count), lines.Count - 1)];
            return line.Count == 0 ? -1 : line[System.Math.Min((int)(fromLeft * line.Count), line.Count - 1)];
        }
    }

    public class TextMeshProUGUI : TMP_Text { }

    public static class TMP_TextUtilities
    {
        // The link at a screen point (screen-space canvases: screen and world coincide), or -1.
        public static int FindIntersectingLink(TMP_Text text, Vector3 position, Camera camera)
        {
            Vector3 p = text.transform.InverseTransformPoint(position);
            Rect r = text.rectTransform.rect;
            if (!r.Contains(new Vector2(p.x, p.y)))
            {
                return -1;
            }
            return text.LinkAt((p.x - r.xMin) / r.width, (r.yMax - p.y) / r.height);
        }
    }
}
