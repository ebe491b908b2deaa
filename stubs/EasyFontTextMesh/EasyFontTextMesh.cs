// Stand-in for EasyFontTextMesh: keeps its text and colours; draws nothing.
using UnityEngine;

public class EasyFontTextMesh : MonoBehaviour
{
	public enum TEXT_COLOR_STYLE { SOLID, GRADIENT }

	public string Text { get; set; } = "";
	public TEXT_COLOR_STYLE FillColorStyle { get; set; }
	public Color FontColorTop { get; set; } = Color.white;
	public Color FontColorBottom { get; set; } = Color.white;
	public Color OutlineColor { get; set; } = Color.black;
	Color lastCharacterColor = Color.white;

	public void SetLastCharacterColor(Color color) { lastCharacterColor = color; }
}
