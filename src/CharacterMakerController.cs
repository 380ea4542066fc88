/*
 * Runs a character editor in which two GameObjectSelector lists pick a top part and a bottom part,
 * a MaskController holds the color, and the saved state lives in Singleton<Manager>.Instance.data.
 * Start_ caches the components and then starts two coroutines: LoadCharacter applies any saved
 * character, and CheckUnlockedState keeps the lock overlays in step with what is unlocked.
 * SaveCharacter checks unlocks and the name, then fills the character record. It then screenshots
 * a copy through CharacterToImage, ScreenshotCamera and ContinueShot, and writes the PNG before it
 * returns to the menu. Sharing runs Share first, to store facebookImage, and then ShareNow, which
 * uploads that image.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using Holoville.HOTween;
using Holoville.HOTween.Plugins;

public class CharacterMakerController : MonoBehaviour
{
	public GameObject topLock;
	public GameObject bottomLock;
	public GameObject topList;
	public GameObject bottomList;
	public GameObject characterName;
	public GameObject mask;
	public GameObject facebookAlert;
	public GameObject shareSuccessAlert;
	public GameObject characterValidationAlert;
	public AlertController notBoughtYetAlert;
	public bool editMode;
	public SimpleColorPicker colorPicker;
	public ScreenshotCamera scForShare;
	public ScreenshotCamera scForPlay;
	public UnityEngine.Camera useCamera;
	public UnityEngine.Camera useCameraForShot;
	public BuyConfirmDialog buyConfirmDialog;
	
	/// <summary>
	/// These three are filled only by Start_, so every method that uses them relies on Start_
	/// having run first.
	/// </summary>
	GameObjectSelector topSelector;
	GameObjectSelector bottomSelector;
	MaskController maskController;
    
	/// <summary>
	/// Unity does not call this itself because it is not named Start;
	/// CharacterMakerControllerInit.Start calls it.
	/// </summary>
	public void Start_()
	{
		topSelector = topList.GetComponent<GameObjectSelector>();
		bottomSelector = bottomList.GetComponent<GameObjectSelector>();
		maskController = mask.GetComponent<MaskController>();
		if (editMode) {
			// In edit mode the first palette color is sent to the picker's target, so a color is
			// applied before any saved character loads.
			colorPicker.currentColor = colorPicker.possibleColors[0];
			colorPicker.target.SendMessage("PickColor", colorPicker.currentColor);
		}
		StartCoroutine(LoadCharacter());
		StartCoroutine(CheckUnlockedState());
	}
	
	void Update() {
		if (Input.GetKeyDown(KeyCode.Escape)) {
			Application.LoadLevel("MainMenu");
		}	
	}
	
	/// <summary>
	/// A result with an error is dropped without any alert; only a clean upload shows the success
	/// alert.
	/// </summary>
	void PostPictureCallback(FBResult result) {
		if (!string.IsNullOrEmpty(result.Error)) {
			return;
		}
		shareSuccessAlert.GetComponent<AlertController>().Show();
    }
	
	void NotBoughtYetOK() {
		
		notBoughtYetAlert.Hide();
	}
	
	void ShareSuccessOK() {
		shareSuccessAlert.GetComponent<AlertController>().Hide();
	}
	void ShareCancel() {
		facebookAlert.GetComponent<AlertController>().Hide();
	}
	/// <summary>
	/// The upload uses facebookImage, which Share sets, so Share must have run before this is
	/// triggered.
	/// </summary>
	void ShareNow() {
		Singleton<Manager>.Instance.FacebookLoginIfNeeded(delegate {
			facebookAlert.GetComponent<AlertController>().Hide();

			byte[] data = facebookImage.EncodeToPNG();
			string username = characterName.GetComponent<CharacterMakerNameController>()._player_name;
			
			WWWForm wwwForm = new WWWForm();
			// The file name is the slugged player name plus ".png", and the caption quotes the raw
			// name.
			wwwForm.AddBinaryData("image", data, username.ToSlug() + ".png");
			wwwForm.AddField("message", "My character '" + username + "'");

			FB.API("me/photos", Facebook.HttpMethod.POST, PostPictureCallback, wwwForm);
		});
	}
	
	void CharacterValidationOK() {
		characterValidationAlert.GetComponent<AlertController>().Hide();
	}
	
	/// <summary>
	/// Set in Share's screenshot callback and read by ShareNow.
	/// </summary>
	public Texture2D facebookImage;
	
	void Share() {
		CharacterToImage(false, delegate(Texture2D image) {
			facebookImage = image;
	
			facebookAlert.GetComponent<AlertController>().Show();
			
		});
	}
	
	/// <summary>
	/// type is 0 for the top list and 1 for the bottom list, as BuyCurrentTop and BuyCurrentBottom
	/// pass them. A clone of the shown part serves as the dialog icon, and the clone is destroyed
	/// in the callback whether or not the buy went through.
	/// </summary>
	void BuyFromSelector(int type, GameObjectSelector selector) {
		GameObject icon = Instantiate(selector.objects[selector.selectedIndex]) as GameObject;

		buyConfirmDialog.Purchase("Character Part", "Character Part", 20, icon, delegate(bool bought) {
			if (bought) {
				// A purchase only unlocks the index; CheckUnlockedState notices the change later
				// and hides the lock.
				Singleton<Manager>.Instance.data.UnlockCharacterIndex(type, selector.selectedIndex);
			}
			Destroy(icon);
		});
	}
	
	void BuyCurrentTop() {
		BuyFromSelector(0, topSelector);
	}
	
	void BuyCurrentBottom() {
		BuyFromSelector(1, bottomSelector);
	}
	
	/// <summary>
	/// Both "old" flags start true, so a lock animates in only once a locked index is seen. If top
	/// index 0 is not yet unlocked, this is taken as a first run, and indices 0 and 1 of both lists
	/// are unlocked. The loop then checks bottom and top on alternate frames.
	/// </summary>
	IEnumerator CheckUnlockedState() {
		while (Singleton<Manager>.Instance.data == null) {
			yield return new WaitForEndOfFrame();
		}
		
		bool oldBottomUnlock = true;
		bool oldTopUnlock = true;
		
		if (!Singleton<Manager>.Instance.data.HasUnLockedCharacterIndex(0, 0)) {
			for (int i=0;i<2;i++) {
				Singleton<Manager>.Instance.data.UnlockCharacterIndex(0, i);
				Singleton<Manager>.Instance.data.UnlockCharacterIndex(1, i);
			}
		}
		
		while (true) {
			bool newBottomUnlock = Singleton<Manager>.Instance.data.HasUnLockedCharacterIndex(1, bottomSelector.selectedIndex);
			if (newBottomUnlock != oldBottomUnlock) {
				oldBottomUnlock = newBottomUnlock;
			
				if (newBottomUnlock) {
					// Scaling to (0,0,1) shrinks the lock out of view; scaling back to (1,1,1)
					// shows it again.
					HOTween.To(bottomLock.gameObject.transform, 0.5f, new TweenParms().Prop("localScale", new Vector3(0, 0, 1)).Ease(EaseType.EaseInBounce));
				} else {
					HOTween.To(bottomLock.gameObject.transform, 0.5f, new TweenParms().Prop("localScale", new Vector3(1, 1, 1)).Ease(EaseType.EaseOutBounce));
				}
			}
			yield return new WaitForEndOfFrame();
			
			bool newTopUnlock = Singleton<Manager>.Instance.data.HasUnLockedCharacterIndex(0, topSelector.selectedIndex);
			if (newTopUnlock != oldTopUnlock) {
				oldTopUnlock = newTopUnlock;
			
				if (newTopUnlock) {
					HOTween.To(topLock.gameObject.transform, 0.5f, new TweenParms().Prop("localScale", new Vector3(0, 0, 1)).Ease(EaseType.EaseInBounce));
				} else {
					HOTween.To(topLock.gameObject.transform, 0.5f, new TweenParms().Prop("localScale", new Vector3(1, 1, 1)).Ease(EaseType.EaseOutBounce));
				}
			}
			yield return new WaitForEndOfFrame();
		}
	}
	
	/// <summary>
	/// This polls each frame until both the data and its character exist, then copies the indices
	/// and color in once and stops.
	/// </summary>
	public IEnumerator LoadCharacter() {
		while (Singleton<Manager>.Instance.data == null) {
			yield return new WaitForEndOfFrame();
		}
		while (true) {
			if (Singleton<Manager>.Instance.data.character != null) {
				bottomSelector.selectedIndex = Singleton<Manager>.Instance.data.character.bottomIndex;
				topSelector.selectedIndex = Singleton<Manager>.Instance.data.character.headIndex;
				maskController.PickColor(Singleton<Manager>.Instance.data.character.color);
				if (editMode) {
					colorPicker.currentColor = Singleton<Manager>.Instance.data.character.color;
				}
				
				// Reload the selected index
				if (topSelector.loaded) {
					topSelector.UpdateSelectedObject();
				}
				if (bottomSelector.loaded) {
					bottomSelector.UpdateSelectedObject();
				}
				break;
			}
			yield return new WaitForEndOfFrame();
		}
		
		yield break;
	}
	
	/// <summary>
	/// With copyForPlaying the whole editor is cloned and moved to x = 2.5, and the shot is framed
	/// by useCameraForShot at double the mask's size. Otherwise the live object is framed by
	/// Camera.main.
	/// </summary>
	void CharacterToImage(bool copyForPlaying, System.Action<Texture2D> callback) {
		GameObject toUse;
		GameObject maskObject;
		if (copyForPlaying) {
			toUse = Instantiate(gameObject) as GameObject;
			toUse.name = "Character Selector for Shot";
			CharacterMakerController charComp = toUse.GetComponent<CharacterMakerController>();
			maskObject = charComp.mask;
			Vector3 newPos = toUse.transform.position;
			newPos.x = 2.5f;
			toUse.transform.position = newPos;
			// This removes the clone's child named "Mask", found by name on the clone.
			Destroy(toUse.transform.Find("Mask").gameObject);
		} else {
			toUse = gameObject;
			maskObject = GetComponent<CharacterMakerController>().mask;
		}
		
		Rect frame;
		Vector3 screenPos;
		if (copyForPlaying) {
			frame = Manager.GUIRectWithObject(maskObject, useCameraForShot);
			frame.width *= 2;
			frame.height *= 2;
			screenPos = useCameraForShot.WorldToScreenPoint(maskObject.transform.position);
		} else {
			frame = Manager.GUIRectWithObject(maskObject, Camera.main);
			screenPos = Camera.main.WorldToScreenPoint(maskObject.transform.position);
		}
		
		// The capture rectangle is centered on the mask's screen point. For example, a 100x80
		// frame at (300,200) gives (250,160,100,80); doubled to 200x160 for play, it gives
		// (200,120,200,160).
		Rect take = new Rect(
			screenPos.x - Mathf.Floor(frame.width / 2),
			screenPos.y - Mathf.Floor(frame.height / 2),
			frame.width,
			frame.height
		);
		
		(copyForPlaying ? scForPlay : scForShare).TakeScreenshot(take, delegate() {
			// The capture finishes asynchronously, so cleanup and the callback happen in
			// ContinueShot.
			ContinueShot(copyForPlaying, toUse, callback);
		});
	}
	
	/// <summary>
	/// The clone is destroyed only after its screenshot exists. The callback receives the
	/// screenshot field of the same camera that took it.
	/// </summary>
	void ContinueShot(bool copyForPlaying, GameObject toUse, System.Action<Texture2D> callback) {
		if (copyForPlaying) {
			Destroy(toUse);
		}
		
		callback((copyForPlaying ? scForPlay : scForShare).screenshot);
	}
	
	/// <summary>
	/// Locked parts are checked before the empty name, so a locked part shows its alert even when
	/// the name is empty too.
	/// </summary>
	void SaveCharacter() {
		string name = characterName.GetComponent<CharacterMakerNameController>()._player_name;
		
		bool bottomIndexUnlocked = Singleton<Manager>.Instance.data.HasUnLockedCharacterIndex(1, bottomSelector.selectedIndex);
		bool topIndexUnlocked = Singleton<Manager>.Instance.data.HasUnLockedCharacterIndex(0, topSelector.selectedIndex);
		if (!bottomIndexUnlocked || !topIndexUnlocked) {
			notBoughtYetAlert.Show();
			return;
		}
		
		if (name == string.Empty) {
			characterValidationAlert.GetComponent<AlertController>().Show();
			return;
		}
		
		// The record is filled before the screenshot, so it holds the new values even while the
		// image is still being captured.
		Character data = Singleton<Manager>.Instance.data.getOrCreateCharacter();
		data.bottomIndex = bottomSelector.selectedIndex;
		data.headIndex = topSelector.selectedIndex;
		data.color = maskController.GetComponent<tk2dSprite>().color;
		data.name = name;
		
		CharacterToImage(true, delegate(Texture2D image) {
			
			// Each side is resized to twice what NextLargestPOT returns for it, and then the PNG
			// overwrites CHARACTER_PATH.
			TextureScale.Bilinear(image,
				Singleton<Manager>.Instance.NextLargestPOT(image.width) * 2,
				Singleton<Manager>.Instance.NextLargestPOT(image.height) * 2
			);
		
			byte[] encoded = image.EncodeToPNG();
			System.IO.File.WriteAllBytes(Manager.CHARACTER_PATH, encoded);
			Application.LoadLevel("MainMenu");
		});
	}
}
