// Stand-in for TextMesh Pro's UI text component (TMPro.TextMeshProUGUI).
using UnityEngine.UI;

namespace TMPro
{
    public class TextMeshProUGUI : MaskableGraphic
    {
        public string text { get; set; } = "";
        public float fontSize { get; set; } = 36f;
    }
}
