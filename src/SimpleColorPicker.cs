/*
 * Draws the colors as a row of equal squares along the bottom of the screen with IMGUI, using a
 * lock texture for colors that are still locked. Holding the mouse on a square that differs from
 * currentColor sends PickColor with that color to target. Nothing is drawn until the manager's
 * data exists.
 */
using System.Collections.Generic;
using UnityEngine;

public class SimpleColorPicker : MonoBehaviour {
	public List<Color> possibleColors;
	public Vector2 startPos;
	public Texture2D texture;
	public Texture2D textureLock;
	public GameObject target;
	public Color currentColor;
	
	Vector2 size;
	bool mouseDown;
	
	void Start() {
		// The squares share the full screen width. For 1000 pixels and 5 colors, each is 200x200,
		// with y = height - 200 in GUI coordinates.
		this.size.x = ((float)Screen.width / possibleColors.Count);
		this.size.y = this.size.x;
		this.startPos.y = Screen.height - this.size.y;
	}
	
	void DrawRectangle(Rect rect, Color color) {
		if (Singleton<Manager>.Instance.data == null) {
			return;
		}
		
        GUI.color = color;
        GUI.DrawTexture(rect, Singleton<Manager>.Instance.data.HasUnLockedColor(color) ? texture : textureLock);
        
        mouseDown = Input.GetMouseButton(0);
        // The button is read as held, so dragging across squares picks each one in turn. The
        // currentColor check stops the same color from being sent again every frame.
        if (mouseDown &&  rect.Contains(Event.current.mousePosition) && currentColor != color) {
			currentColor = color;
			// Also remeber to use the color now
			target.SendMessage("PickColor", color);
		}
	}
	
	void OnGUI() {
		if (possibleColors == null || possibleColors.Count == 0) {
			return;
		}

		Vector2 pos = this.startPos;
        foreach (Color color in possibleColors) {
			Rect rect = new Rect(
				(int) pos.x,
				(int) pos.y,
				this.size.x, this.size.y
			);
			pos.x += this.size.x;
			DrawRectangle(rect, color);
        }
    }
}
