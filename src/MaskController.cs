/*
 * Applies a color to this tk2dSprite, unless the color is still locked, in which case it opens a
 * buy dialog. Before any data exists it applies the color without checks. In edit mode each call
 * first unlocks up to the first three picker colors.
 */
using UnityEngine;

public class MaskController : MonoBehaviour {
	public BuyConfirmDialog buyConfirmDialog;
	public SimpleColorPicker colorPicker;
	public CharacterMakerController characterMakerController;
	public GameObject colorBlock;
	
	public void PickColor(Color color) {
		if (Singleton<Manager>.Instance.data == null) {
			GetComponent<tk2dSprite>().color = color;
			return;
		}
		
		if (colorPicker != null && characterMakerController.editMode) {
			for(int i=0;i<colorPicker.possibleColors.Count;i++) {
				if (i >= 3) break;
				Singleton<Manager>.Instance.data.UnlockColor(colorPicker.possibleColors[i]);
			}
		}
		
		if (Singleton<Manager>.Instance.data.HasUnLockedColor(color)) {
			GetComponent<tk2dSprite>().color = color;
		} else {
			// The picker is set back to the sprite's current color, and colorBlock shows the
			// locked color as the dialog icon.
			colorPicker.currentColor = GetComponent<tk2dSprite>().color;
			colorBlock.GetComponent<tk2dSprite>().color = color;
			
			buyConfirmDialog.Purchase(
				"Color",
				string.Empty,
				10,
				colorBlock,
				delegate(bool bought)
				{
					// A purchase only unlocks the color; the color is applied when it is picked
					// again.
					if (bought) {
						Singleton<Manager>.Instance.data.UnlockColor(color);
					}
				}
			);
			
		}
	}
}
