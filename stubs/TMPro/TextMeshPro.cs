// Stand-in for TextMeshPro: a text component that keeps its text and colour; nothing is drawn.
using UnityEngine;

namespace TMPro
{
	public class TextMeshPro : Component
	{
		public string text = "";
		public Color color = Color.white;
	}
}
