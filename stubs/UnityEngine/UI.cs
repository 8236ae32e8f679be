// A stand-in for Unity's engine API: the UI components that the game's scripts use. Nothing is
// drawn; CrossFadeAlpha only records the alpha it was asked to fade to.
namespace UnityEngine.UI
{
	public class Image : Behaviour
	{
		public Sprite sprite;
		public Color color = new Color(1, 1, 1);

		public float alpha { get; private set; } = 1;

		public void CrossFadeAlpha(float alpha, float duration, bool ignoreTimeScale) => this.alpha = alpha;
	}

	public class Text : Behaviour
	{
		public string text;
	}

	public class Button : Behaviour
	{
		public bool interactable = true;
	}
}

namespace UnityEngine.SceneManagement
{
	// Named by the scripts' using directives; none of its members is called.
	public static class SceneManager
	{
	}
}
