// Stand-in for TextMesh Pro: the UI text component (rich-text tags are kept as written).
using UnityEngine.UI;

namespace TMPro
{
    public class TextMeshProUGUI : Graphic
    {
        public string text = "";

        public void SetText(string sourceText)
        {
            text = sourceText;
        }
    }
}
