// Stand-in for TextMeshPro's UI text: only the members that src/ calls.
namespace TMPro
{
    public class TextMeshProUGUI : UnityEngine.UI.Graphic
    {
        public string text = "";

        public void SetText(string value)
        {
            text = value;
        }
    }
}
