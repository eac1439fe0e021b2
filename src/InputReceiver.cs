/*
 * Draws message as a centred GUI label, using the green style when state is set, but only while
 * the promo code panel sits at a local y of exactly -0.5.
 */
using UnityEngine;

public class InputReceiver : MonoBehaviour
{
	private bool state;
	private string message;

	public UIPanel PromoCodesMenu;
	public UILabel PromocodeInput;

	public GUIStyle style;
	public GUIStyle styleGreen;

	public void OnSubmitPromocode() 
	{
		Debug.Log("Code Debug " + PromocodeInput.text + " : " + message);
	}
	
	void OnGUI()
	{
		if(PromoCodesMenu.transform.localPosition.y == -0.5f)
		{
			GUI.Label(new Rect((float)(Screen.width / 2 - 250), (float)(Screen.height / 2 + 100), 500, 30), message, (state) ? styleGreen : style);
		}
	}
}
