// Stand-in for the TextMeshPro package (TMPro): a UI text that holds its string.
namespace TMPro
{
    public class TextMeshProUGUI : UnityEngine.MonoBehaviour
    {
        public string text;
    }
}
