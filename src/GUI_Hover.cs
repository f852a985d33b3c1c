using UnityEngine;

[System.Serializable]
public class GUI_Hover : MonoBehaviour {
	[System.NonSerialized]
	public static bool GUIHover = false;
	public GUI_Hover() {}
	// True while the pointer, in GUI space (y from the top), is over either skill button that
	// GameGUI.OnGUI draws. Its object runs before the player's, which reads it on the same frame.
	public virtual void Update() {
		Vector2 pointer = new Vector2(Input.mousePosition.x, Screen.height - Input.mousePosition.y);
		GUIHover = new Rect(Screen.width - 125, Screen.height - 125, 110, 110).Contains(pointer) || new Rect(Screen.width - 250, Screen.height - 125, 110, 110).Contains(pointer);
	}
	public virtual void Main() {
	}
}
