/*
 * Show slides the object to the origin; Hide slides it down three units and deactivates it only
 * after the half-second tween finishes.
 */
using Holoville.HOTween;
using Holoville.HOTween.Core;
using UnityEngine;
public class AlertController : MonoBehaviour
{
	private void HideComplete()
	{
		base.gameObject.SetActive(false);
	}

	public void Show()
	{
		base.gameObject.SetActive(true);
		HOTween.To(base.gameObject.transform, 0.5f, new TweenParms().Prop("position", new Vector3(0f, 0f, base.transform.position.z)));
	}

	public void Hide()
	{
		HOTween.To(base.gameObject.transform, 0.5f, new TweenParms().Prop("position", new Vector3(0f, -3f, base.transform.position.z)).OnComplete(new TweenDelegate.TweenCallback(this.HideComplete)));
	}
}
