// Stand-in for the TextMesh Pro text component: a UI graphic holding its text.
namespace TMPro
{
    public class TextMeshProUGUI : UnityEngine.UI.Graphic
    {
        public string text = "";
        public bool richText = true;
    }
}
