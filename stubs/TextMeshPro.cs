// Plain stand-in for TextMeshPro: a UI text that only holds its string.
using UnityEngine;

namespace TMPro
{
    public class TextMeshProUGUI : Behaviour
    {
        public string text;
    }
}
