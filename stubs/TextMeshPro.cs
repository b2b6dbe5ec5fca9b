// Plain stand-in for the engine's TextMeshPro package (TMPro): a UI text component holding its string.
using UnityEngine;

namespace TMPro
{
    public class TextMeshProUGUI : MonoBehaviour
    {
        public string text { get; set; } = "";
    }
}
