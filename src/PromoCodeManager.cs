/*
 * Creates and initialises a PromoCode in Start and forwards player-entered codes to it.
 */
using UnityEngine;

public class PromoCodeManager : MonoBehaviour  {

	private PromoCode mPromoCode;

	void Start() {
		//test purpose
		mPromoCode = new PromoCode();
		mPromoCode.Init();
		//test purpose
	}
	
	public bool FindPromoCode(string aCode) {
		return mPromoCode.FindPromoCode(aCode);
	}
}
