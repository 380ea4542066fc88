/*
 * Waits until the save and its character are loaded, then puts the saved player picture, if its
 * file exists, on the mask quad and tints the mask sprite with the character color.
 */
using UnityEngine;
using System.Collections;
using System.IO;

public class PlayerImageController : MonoBehaviour {
	public GameObject maskQuad;
	public GameObject maskSprite;
	
	// The last picture loaded here, destroyed when the next one replaces it.
	Texture2D tex;
	
	void Start () {
		RefreshPlayerImage();
	}
	
	public void RefreshPlayerImage()
	{
		StartCoroutine(InitPlayerImage());
	}
	
	IEnumerator InitPlayerImage () {
		while(Manager.Instance.data == null || Manager.Instance.data.character == null)
		{
			yield return new WaitForEndOfFrame();
		}
		string filePath = Manager.CHARACTER_PATH;
		
		if(File.Exists(filePath))
		{
			byte[] bytes = File.ReadAllBytes(filePath);
			
			Destroy(tex);
			// LoadImage replaces the 1x1 size with the image's own size.
			tex = new Texture2D(1, 1, TextureFormat.ARGB32, false);
			tex.filterMode = FilterMode.Bilinear;
			tex.LoadImage( bytes );
			maskQuad.renderer.material.mainTexture = tex;
			
		}
		
		maskSprite.GetComponent<tk2dSprite>().color = Manager.Instance.data.character.color;
	}
}
