/*
 * Drives the in-game promo-code dialog and the pause menu. Submitting a code asks GameManager to
 * check it and shows the localized result on a good or wrong background. It also remembers whether
 * the screen should close, which RemoveTextFromAnswer later uses to send the dialog's PlayMaker
 * FSM one of two events. Showing and hiding the pause menu go through the FSM on the
 * "MenuController" object, which is fetched on first use.
 */
using UnityEngine;

public class MenuInGameManager : MonoBehaviour
{
	private static MenuInGameManager instance;
	public UILabel promocodeInput;
	public UILabel promocodeAnswer;
	public PlayMakerFSM fsm;
	public UISprite answerSprite;
	public string goodBkgName = "SR_INT_GoodAnswer";
	public string wrongBkgName = "SR_INT_WrongAnswer";
	public GameObject ButtonOkayPromocode;
	public GameObject ButtonCancelPromocode;
	public UILabel ButtonOkLabel;
	public GameObject promocodeButton;
	/// <summary>
	/// Set by the latest OnSubmitPromocode through GameManager.EnterCode; RemoveTextFromAnswer
	/// reads it to choose between the GoodPromoCode and BadPromoCode events.
	/// </summary>
	private bool disapearScreen;
	private PlayMakerFSM camFSM;

	public static MenuInGameManager Instance
	{
		get
		{
			if (instance == null)
			{
				instance = (MenuInGameManager)FindObjectOfType(typeof(MenuInGameManager));
			}
			return instance;
		}
	}

	private void Start()
	{
		if (!GameManager.showPromoCodeButton)
		{
			Object.Destroy(promocodeButton);
		}
		// Expects a child named "MenuInGameRoot"; GameManager keeps that object as its in-game
		// menu.
		GameManager.Instance.InGameMenu = transform.FindChild("MenuInGameRoot").gameObject;
		promocodeAnswer.text = string.Empty;
		answerSprite.enabled = false;
	}

	public void InputPromocode()
	{
		fsm.SendEvent("ValidatePromocode");
	}

	public void OnSubmitPromocode()
	{
		string language = string.Empty;
		bool accepted = GameManager.Instance.EnterCode(promocodeInput.text, out language, out disapearScreen);
		string okText = Language.Get(Language.LanguageText.buttonOk);
		string retryText = Language.Get(Language.LanguageText.tryAgain);
		// Empty localized strings fall back to fixed English button labels.
		if (okText == string.Empty)
		{
			okText = "OK";
		}
		if (retryText == string.Empty)
		{
			retryText = "RETRY";
		}
		if (accepted)
		{
			answerSprite.spriteName = goodBkgName;
			ButtonOkayPromocode.SetActiveRecursively(false);
			ButtonCancelPromocode.SetActiveRecursively(false);
			ButtonOkLabel.text = okText;
		}
		else
		{
			ButtonOkLabel.text = retryText;
			answerSprite.spriteName = wrongBkgName;
		}
		answerSprite.enabled = true;
		promocodeAnswer.text = language;
	}

	private void RemoveTextFromAnswer()
	{
		// Restores the buttons and clears the dialog for the next entry before routing the FSM.
		ButtonOkayPromocode.SetActiveRecursively(true);
		ButtonCancelPromocode.SetActiveRecursively(true);
		promocodeAnswer.text = string.Empty;
		promocodeInput.text = string.Empty;
		answerSprite.enabled = false;
		if (disapearScreen)
		{
			fsm.SendEvent("GoodPromoCode");
			GameManager.Instance.Pause();
		}
		else
		{
			fsm.SendEvent("BadPromoCode");
		}
	}

	public void ActivatePauseMenu()
	{
		// camFSM is looked up once and cached; the lookup expects a "MenuController" object that
		// carries a PlayMakerFSM.
		if (camFSM == null)
		{
			camFSM = GameObject.Find("MenuController").GetComponent<PlayMakerFSM>();
		}
		camFSM.Fsm.Event("ShowPauseMenu");
	}

	public void DesactivatePauseMenu()
	{
		GameManager.Instance.Pause();
	}

	public void HidePauseMenu()
	{
		if (camFSM == null)
		{
			camFSM = GameObject.Find("MenuController").GetComponent<PlayMakerFSM>();
		}
		camFSM.Fsm.Event("HidePauseMenu");
	}
}
