// Stand-in for Unity UI: Graphic, Text, Image, Selectable and Slider (state only, nothing drawn).
namespace UnityEngine.UI
{
	/// <summary>
	/// These UI types only hold values; unlike Unity UI, nothing is drawn or laid out.
	/// </summary>
	public class Graphic : Behaviour
	{
		public Color color { get; set; } = Color.white;
		public RectTransform rectTransform => transform as RectTransform;
	}

	public class MaskableGraphic : Graphic { }

	public class Text : MaskableGraphic
	{
		public string text { get; set; } = "";
	}

	public class Image : MaskableGraphic
	{
		float fill = 1f;
		public Sprite sprite { get; set; }
		public float fillAmount { get => fill; set => fill = Mathf.Clamp01(value); }
	}

	public class Selectable : Behaviour
	{
	}

	public class Slider : Selectable
	{
		float current;
		public float minValue { get; set; } = 0f;
		public float maxValue { get; set; } = 1f;
		public float value { get => current; set => current = Mathf.Clamp(value, minValue, maxValue); }
	}
}
