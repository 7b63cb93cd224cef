// Stand-in for TextMeshPro (Unity's text rendering package): a text component holding its text.
using UnityEngine;

namespace TMPro
{
    public class TMP_Text : MonoBehaviour
    {
        public string text = "";
    }
}
