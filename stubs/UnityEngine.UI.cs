// Stand-in for Unity's UI widgets: the state that the menu sets and the host shows.
namespace UnityEngine.UI
{
	public class Button : Behaviour
	{
		public bool interactable = true;
	}

	public class Slider : Behaviour
	{
		public float value;
	}
}
