using UnityEngine;

// The in-app store of the paid chapter (JUN), over the store's billing client.
public class IAB : MonoBehaviour {
	public static IAB i;

	public string productChapter3 = "chapter_jun";

	void Awake() {
		i = this;
		DontDestroyOnLoad(this);
	}

	// Only JUN is for sale; the promo code unlocks all chapters.
	public bool isChapterFreeToPlay(CHAPTER _chapter) {
		return _chapter != CHAPTER.JUN || GameSettings.i.getPromoCode();
	}

	public bool isIABLoaded() {
		return Store.isReady;
	}

	public bool isChapterPurchased(CHAPTER _chapter) {
		return Store.owns(productChapter3);
	}

	public string getChapterPrice(CHAPTER _chapter) {
		return Store.price(productChapter3);
	}

	public void purchaseProduct(CHAPTER _chapter) {
		Store.purchase(productChapter3, onPurchased);
	}

	void onPurchased(bool _bought, string _msg) {
		if(_bought) {
			GameSettings.i.saveChapterUnlockedIAB(CHAPTER.JUN);
			Menu2.i.setSuccesfullyPurchased();
			Menu2.i.IAB_chapterPurchased();
		} else {
			Menu2.i.setIABStatusMsg(_msg);
		}
	}

	public void consumeProductChapter3Test() {
		Store.consume(productChapter3, onConsumed);
	}

	void onConsumed(bool _consumed, string _msg) {
		Debug.Log("consume " + productChapter3 + ": " + (_consumed ? "done" : _msg));
	}
}
