using UnityEngine;

/// <summary>
/// A menu slider whose cursor runs from 0 to 1 across the screen; it tells the menu script above
/// it when it starts and as it is dragged.
/// </summary>
public class MenuObject_Slidebar: MonoBehaviour {
	public string label;
	[System.NonSerialized]
	public Vector2 curosorPosition;

	void Start() {
		SendMessageUpwards("Slidebar_Init", this);
	}

	void OnMouseDrag() {
		SetPosition(new Vector2(Mathf.Clamp01(Input.mousePosition.x / Screen.width), 0));
		SendMessageUpwards("Slidebar_Drag", this);
	}

	public void SetPosition(Vector2 position) {
		curosorPosition = position;
	}
}
