// Stand-in for the engine's UI text (UnityEngine.UI), not the UI system: only its text.
namespace UnityEngine.UI
{
	public class Text : MonoBehaviour
	{
		public string text = string.Empty;
	}
}
