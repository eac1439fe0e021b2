/*
 * Keeps a table of known promo codes and remembers the ones the player entered in PlayerPrefs
 * under one key, joined by '_'. Init rebuilds the table and replays the saved codes through
 * FindPromoCode. FindPromoCode records, applies and re-saves each accepted code.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class Code {

	private PromoCode.TYPE_CODE mType = PromoCode.TYPE_CODE.CART;
	private string mCode = string.Empty;
	private string mName = string.Empty;
	
	public void Init(string aCode, PromoCode.TYPE_CODE aType, string aName) {
		mCode = aCode;
		mType = aType;
		mName = aName;
	}
	
	public string GetCode() {
		return mCode;
	}
	
	public PromoCode.TYPE_CODE GetPromoType() {
		return mType;
	}
	
	public string GetPromoName() {
		return mName;
	}
}

public class PromoCode {

	private const String SAVE_NAME = "SugarRush_PromoCode";
	private const char SEPARATE_PROMOCODE = '_';
	
	private Dictionary<string, Code> mPromoCode;
	private List<string> mPromoCodeSave;
	
	private enum PROMO {
		TYPE,
		NAME,
		MAX
	}
	
	public enum TYPE_CODE {
		CART,
		POWER_UP,
		MAX
	}
	
	public void Init() {
		//test purpose
		if(mPromoCode != null) {
			mPromoCode.Clear();
			mPromoCode = null;
		}
		mPromoCode = new Dictionary<string, Code>();
		
		if(mPromoCodeSave != null) {
			mPromoCodeSave.Clear();
			mPromoCodeSave = null;
		}
		mPromoCodeSave = new List<string>();
		
		AddPromoCode("dfnsdljfnsdlf4546546sbnd5fs6d5f4sd6f", TYPE_CODE.CART, "CandyWOOW");
		AddPromoCode("dfnsdljfnsdlf4554546sd5fzxc6d5f4sd6f", TYPE_CODE.CART, "COCONUT");
		AddPromoCode("dfnsdljfnsdlf4696546sdsd5fs6d5f4sd6f", TYPE_CODE.POWER_UP, "MAX_SPEED");
		AddPromoCode("dfnsdljfnsdlf4sa879136sd5fs6d5f4sd6f", TYPE_CODE.POWER_UP, "SIMPLE_BOMB");
		//test purpose
		
		Debug.LogWarning(PlayerPrefs.GetString(SAVE_NAME));
		LoadPromoCodeFromSave();
	}
	
	private void LoadPromoCodeFromSave() {
		string _promoCodeSave = PlayerPrefs.GetString(SAVE_NAME);
		// An empty save splits into one empty string, which matches no registered code, so nothing
		// is replayed. A code containing '_' would be cut apart here and never match.
		string [] _promoCodeList = _promoCodeSave.Split(SEPARATE_PROMOCODE);
		
		foreach(string _promotion in _promoCodeList) {
			if(mPromoCode.ContainsKey(_promotion)) {
				FindPromoCode(_promotion);
			}
		}
	}
	
	private void AddPromoCode(string aCode, TYPE_CODE aType, string aName) {
		Code _code = new Code();
		_code.Init(aCode, aType, aName);
		// On a duplicate code the first registration is kept and only a warning is logged.
		if(!mPromoCode.ContainsKey(aCode)) {
			mPromoCode.Add(aCode, _code);
		}
		else {
			Debug.LogWarning("this promo-code : " + aCode + " already exist please check the number, type and name.");
		}
	}
	
	public bool FindPromoCode(string aCode) {
		bool _valid = false;
		if(mPromoCode.ContainsKey(aCode)) {
			_valid = true;
			// Each code is stored once, so entering it again still applies it but leaves the save
			// unchanged.
			if(!mPromoCodeSave.Contains(aCode)) {
				mPromoCodeSave.Add(aCode);
			}
			Code _code = null;
			_code = mPromoCode[aCode];
			ApplyCode(_code);
			// Saving runs on every accepted code, including each code replayed during load.
			SavePromoCode();
			_code = null;
		}
		return _valid;
	}
	
	private void SavePromoCode() {
		string _promoCodeSave = string.Empty;
		foreach(string _code in mPromoCodeSave)	{
			_promoCodeSave += _code + SEPARATE_PROMOCODE;
		}
		// Each code is followed by '_' and the last separator is trimmed: saved codes A and B
		// become "A_B_" and then "A_B".
		PlayerPrefs.SetString(SAVE_NAME, _promoCodeSave.TrimEnd(SEPARATE_PROMOCODE));
	}
	
	private void ApplyCode(Code aPromoInfo) {
		Debug.Log("PROMOCODE : TYPE = " + aPromoInfo.GetPromoType() + " NAME = "+ aPromoInfo.GetPromoName());
		switch(aPromoInfo.GetPromoType()) {
			case TYPE_CODE.CART:
				break;
			case TYPE_CODE.POWER_UP:
				break;
			default:
				break;
		}
		
	}
	
	/// <summary>
	/// Clears both collections; after this, Init must run again before any lookup.
	/// </summary>
	void OnDestroy() {
		if(mPromoCode != null) {
			mPromoCode.Clear();
		}
		mPromoCode = null;
		
		if(mPromoCodeSave != null) {
			mPromoCodeSave.Clear();
		}
		mPromoCodeSave = null;
	}
}
