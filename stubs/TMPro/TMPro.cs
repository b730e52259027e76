// Stand-in for TextMesh Pro: TextMeshProUGUI and TMP_FontAsset as data holders; preferred sizes measured plainly from the text.
using System;
using UnityEngine.UI;

namespace TMPro
{
    public class TMP_FontAsset : UnityEngine.Object { }

    public class TextMeshProUGUI : Graphic
    {
        public string text;
        public TMP_FontAsset font;
        public float fontSize = 36;
        public float lineSpacing;

        // Half an em per character on the longest line; lineSpacing adds hundredths of an em between lines.
        public float preferredWidth
        {
            get { int w = 0; foreach (var l in Lines()) w = Math.Max(w, l.Length); return w * fontSize / 2; }
        }
        public float preferredHeight
        {
            get { int n = Lines().Length; return fontSize * (n + (n - 1) * lineSpacing / 100); }
        }

        string[] Lines() { return (text ?? "").Split('\n'); }
    }
}
