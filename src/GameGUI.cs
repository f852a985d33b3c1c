/*
 * Draws two 110-pixel square buttons in the bottom-right corner on each GUI pass. Clicking either
 * one clears the shared static ButtonOsitenai flag, and nothing here sets it back to true.
 */
using UnityEngine;

[System.Serializable]
public class GameGUI : MonoBehaviour {
	public Texture2D icon = default(Texture2D);
	public GUISkin skin = default(GUISkin);
	[System.NonSerialized]
	public static GameObject G_matoObject = default(GameObject);
	public GameGUI() {}
	[System.NonSerialized]
	public static bool ButtonOsitenai = true;
	public virtual void OnGUI() {
		GUI.skin = skin;
		if (GUI.Button(new Rect(Screen.width - 125, Screen.height - 125, 110, 110), @"スキル１")) {
			ButtonOsitenai = false;
		}
		else {
			// The second button sits 15 pixels left of the first, and it is only drawn when the
			// first was not clicked this pass.
			if (GUI.Button(new Rect(Screen.width - 250, Screen.height - 125, 110, 110), @"スキル２")) {
				ButtonOsitenai = false;
			}
		}
	}
	public virtual void Main() {
	}
}
