/*
 * Coroutine that shows the current character's name in a TextMesh, re-reads it once a second, and
 * shrinks the text when the name is long.
 */
using UnityEngine;
using System.Collections;

public class TopBarCharacter : MonoBehaviour {

	public GameObject text;
	
	public Vector3 originalScale;
	
	public float scaleMultiplier = 0.0008f;
	private float precision = 1000f;
	
	private TextMesh tm;
	
	private Manager manager;
	
	public IEnumerator Check()
	{
		tm = text.GetComponent<TextMesh>();

		// The scale is captured only on the first run, so later restarts of Check keep the
		// unshrunk scale.
		if(originalScale == Vector3.zero)
		{
			originalScale = tm.transform.localScale;
		}
		
		manager = Singleton<Manager>.Instance;
		
		while(manager.data == null)
		{
			yield return new WaitForEndOfFrame();
		}
		
		while(true)
		{
			if(manager.data != null && manager.data.character != null)
			{
				tm.text = manager.data.character.name;
				
				if(tm.text.Length > 10)
				{
					Vector3 scale = originalScale;
					
					// Each character past ten takes scaleMultiplier off x and y, and the result is
					// floored to three decimals: x 0.01 with 14 characters gives 0.0068, stored as
					// 0.006. z keeps its original value.
					float newScale = Mathf.Floor((scale.x - ((tm.text.Length - 10) * scaleMultiplier)) * precision) / precision;
					scale.x = newScale;
					scale.y = newScale;
					
					tm.transform.localScale = scale;
				}
				else
				{
					tm.transform.localScale = originalScale;
					
				}
			}
		
			yield return new WaitForSeconds(1f);
		}
	}
}
