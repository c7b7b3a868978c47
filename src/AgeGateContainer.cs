/*
 * Guards access with a typed code: four random digits are shown as localized words and entered on
 * ten digit buttons. The first three presses are displayed, and the fourth is only appended for
 * CheckCorrectInput. Each completed attempt emits signalAccessGranted and draws a new sequence
 * through Reset. A third failure in a row fades to the level select scene.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System;
using Bombe;

public class AgeGateContainer : Disposer
{

	public Signal<bool> signalAccessGranted = new Signal<bool>();
	Text _numberText;
	Text _inputText;
	Button[] _aButtons = new Button[10];
	
	int [] _numberSequence = new int[4];
	
	/// <summary>
	/// Failed attempts in a row; cleared on success and after the third failure.
	/// </summary>
	int _numFailed;
	
	void Start()
	{
		GetRandomNumberSequence();

		for( int a = 0; a < _aButtons.Length; a++ )
		{
			_aButtons[a] = transform.FindChild("ButtonPanel").GetChild(a).GetComponent<Button>();
			// Per-iteration copy so each listener passes its own digit, not the last value of a.
			int index = a;
			Debug.Log(a);
			_aButtons[a].onClick.AddListener(() => 
				{	ButtonPressed(index); }
			);
		}

		_numberText = transform.FindChild("TextPanel").FindChild("Numbers").GetComponent<Text>();
		_inputText = transform.FindChild("InputPanel").FindChild("InputText").GetComponent<Text>();
		_inputText.text = string.Empty;
		_numberText.text = NumberSequenceToText();

		Debug.Log( _numberSequence[0] + "-" + _numberSequence[1] + "-" + _numberSequence[2] + "-" + _numberSequence[3] );

		EventSystem.current.SetSelectedGameObject( _aButtons[1].gameObject );
	}
	
	void ButtonPressed( int index )
	{
			Debug.Log( "press :: " + index );
		// With three digits already shown, this press is the fourth and finishes the attempt.
		if( _inputText.text.Length >= 3 )		
		{
			// check this input and move on..
			if( CheckCorrectInput(_inputText.text + index + string.Empty) == true )
			{
				_numFailed = 0;
				signalAccessGranted.Emit(true);
				Reset();
			} else {
				_numFailed++;
				signalAccessGranted.Emit(false);
				Reset();
				if(_numFailed >= 3) {
					_numFailed = 0;
					TransitionWithFade.transitionWithFade("LevelSelectScene", Color.clear, Color.black);
				}
			}
				
		} else {
			_inputText.text += index + string.Empty;
		}
	}
	
	public void Reset()
	{
		GetRandomNumberSequence();

		_inputText.text = string.Empty;
		_numberText.text = NumberSequenceToText();
	}
	
	bool CheckCorrectInput( string text )
	{
		int fullnumber = 0;
		for( int a = 0; a < _numberSequence.Length; a++ )
		{
			// Digits form one integer with the first digit highest: 0,4,7,2 gives
			// 0*1000+4*100+7*10+2 = 472.
			fullnumber += _numberSequence[a]*(int)Mathf.Pow(10f,_numberSequence.Length-a-1); 
		}

		// int.Parse drops leading zeros, so the typed string "0472" also equals 472.
		if( int.Parse(text) == fullnumber )
			return true;

		return false;
	}
	
	void GetRandomNumberSequence()
	{
		for( int a = 0; a < _numberSequence.Length; a++ )
		{
			// The int overload of Range excludes 10, so each digit is 0 to 9.
			_numberSequence[a] = UnityEngine.Random.Range(0,10);
		}
	}
	
	string NumberSequenceToText()
	{
		string returnString = string.Empty;
		for( int a =  0; a < _numberSequence.Length; a++ )
		{
			string numText = string.Empty;
			switch( _numberSequence[a] )
			{
			case 0:
				numText = TextLocalization.GetText("ageGate-zero");
				break;
			case 1:
				numText = TextLocalization.GetText("ageGate-one");
				break;
			case 2:
				numText = TextLocalization.GetText("ageGate-two");
				break;
			case 3:
				numText = TextLocalization.GetText("ageGate-three");
				break;
			case 4:
				numText = TextLocalization.GetText("ageGate-four");
				break;
			case 5:
				numText = TextLocalization.GetText("ageGate-five");
				break;
			case 6:
				numText = TextLocalization.GetText("ageGate-six");
				break;
			case 7:
				numText = TextLocalization.GetText("ageGate-seven");
				break;
			case 8:
				numText = TextLocalization.GetText("ageGate-eight");
				break;
			case 9:
				numText = TextLocalization.GetText("ageGate-nine");
				break;
			default:
				numText = TextLocalization.GetText("ageGate-zero");
				break;
			}
			// The separator goes only between words, so four digits give three " - " joins.
			returnString += numText + (a == _numberSequence.Length-1 ? string.Empty : " - " );
		}
		
		return returnString;
	}
}
