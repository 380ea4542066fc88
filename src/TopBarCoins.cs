/*
 * Coroutine that moves the displayed coin total one step at a time toward manager.data.totalCoins,
 * so changes roll instead of jumping.
 */
using UnityEngine;
using System.Collections;

public class TopBarCoins : MonoBehaviour {

	public GameObject coinsText;
	
	private TextMesh coinsTM;
	
	private Manager manager;
	
	public IEnumerator Check()
	{
		manager = Singleton<Manager>.Instance;
		
		coinsTM = coinsText.GetComponent<TextMesh>();
		
		while(manager.data == null)
		{
			yield return new WaitForEndOfFrame();
		}
		
		int displayedPurseAmount = manager.data.totalCoins;
		coinsTM.text = manager.data.totalCoins + string.Empty;
		
		while(true)
		{
			if(displayedPurseAmount != manager.data.totalCoins)
			{
				if(displayedPurseAmount < manager.data.totalCoins)
				{
					displayedPurseAmount++;
				}
				else
				{
					displayedPurseAmount--;
				}
				
				coinsTM.text = displayedPurseAmount + string.Empty;
				
				int amountToGo = Mathf.Abs(displayedPurseAmount - manager.data.totalCoins);
				
				// amountToGo is never negative, so the wait is 0.05 s only on the step that
				// reaches the target and zero otherwise. With 3 left, for example, max(0.05 -
				// 0.15, 0) = 0.
				yield return new WaitForSeconds(Mathf.Max((0.05f - Mathf.Max(amountToGo * 0.05f, 0f)), 0f));
			}
			
			yield return new WaitForEndOfFrame();
		}
	}
}
