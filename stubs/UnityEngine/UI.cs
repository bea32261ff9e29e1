/*
 * Stand-in for Unity's UI components: Text, Image (sprite, colour, fill, enabled), Button
 * (interactable) and InputField (text). They hold what the game sets; the host's screen command
 * prints the active texts.
 */
namespace UnityEngine.UI
{
	public class Graphic : Behaviour
	{
		public Color color = Color.white;
	}

	public class Text : Graphic
	{
		public string text = "";
	}

	public class Image : Graphic
	{
		public Sprite sprite;
		public float fillAmount = 1;
	}

	public class Selectable : Behaviour
	{
		public bool interactable = true;
	}

	public class Button : Selectable { }

	public class InputField : Selectable
	{
		public string text = "";
	}
}
