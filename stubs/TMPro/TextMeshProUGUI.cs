// Stand-in for TextMesh Pro's UI text component (TMPro.TextMeshProUGUI): a Graphic (color) that holds a text.
namespace TMPro
{
    public class TextMeshProUGUI : UnityEngine.UI.Graphic
    {
        public string text { get; set; } = "";
    }
}
