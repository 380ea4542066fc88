/*
 * Calls Start_ on the linked CharacterMakerController from its own Start.
 */
using UnityEngine;
using Holoville.HOTween;
using Holoville.HOTween.Plugins;

public class CharacterMakerControllerInit : MonoBehaviour
{
	public CharacterMakerController mainCharacterMakerController;
	
	void Start() {
	    mainCharacterMakerController.Start_();
	}
}
