using UnityEngine;

/// <summary>
/// Asks to buy an item shown by its icon; yes pays the price from the total coins when there are enough.
/// </summary>
public class BuyConfirmDialog : MonoBehaviour {
	public TextMesh text;

	int price;
	System.Action<bool> callback;

	public void Purchase (string title, string description, int price, GameObject icon, System.Action<bool> callback) {
		gameObject.SetActive(true);
		icon.transform.parent = transform;
		icon.transform.localPosition = Vector3.zero;
		text.text = title + " " + price;
		this.price = price;
		this.callback = callback;
	}

	void YesClick () {
		bool bought = Manager.Instance.data.totalCoins >= price;
		if (bought) {
			Manager.Instance.data.totalCoins -= price;
		}
		Answer(bought);
	}

	void NoClick () {
		Answer(false);
	}

	void Answer (bool bought) {
		gameObject.SetActive(false);
		callback(bought);
	}
}
