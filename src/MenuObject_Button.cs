using UnityEngine;

/// <summary>
/// A menu button: when clicked it sends its message to the menu script above it, with itself as
/// the argument.
/// </summary>
public class MenuObject_Button: MonoBehaviour {
	public string message;

	void OnMouseUpAsButton() {
		SendMessageUpwards(message, this);
	}

	public static MenuObject_Button FindMessage(GameObject root, string message) {
		foreach (MenuObject_Button button in root.GetComponentsInChildren<MenuObject_Button>()) {
			if (button.message == message) {
				return button;
			}
		}
		return null;
	}

	public void SetLabelText(string text) {
		GetComponentInChildren<TextMesh>().text = text;
	}
}
