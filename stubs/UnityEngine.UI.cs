// Stand-in for the Unity UI package (UnityEngine.UI): a Slider that keeps its value within its bounds.
namespace UnityEngine.UI
{
    public class Slider : MonoBehaviour
    {
        public float minValue, maxValue = 1f;
        float current;

        public float value { get => current; set => current = Mathf.Clamp(value, minValue, maxValue); }
    }
}
