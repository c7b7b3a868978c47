/*
 * Keeps the level's bubble score and its HUD counter, and turns the final score into a star
 * rating. Awake finds the HUD and sums the point value of every Bubble under this object. Score
 * changes either write the text directly or go through AnimateScoreChange, which tweens the shown
 * number toward _score. DetermineNumStarsEarned divides the score by that total.
 */
using UnityEngine;
using UnityEngine.UI;

public class ScoreManager : Singleton<ScoreManager>
{
	public int m_bubbleLossCountOnDeath = 10;

	// 0%, 26%, 51%
	private float[] _bubblePercentNeededPerStar = {0, 0.26f, 0.51f};
	
	private GameObject _bubbleCounterHUD;
	private Animator _bubbleCounterAnimator;

	private Text _bubbleScore;

	
	private int _score;
	private int _totalBubbles;

	private LTDescr _animatedScoreAdjustment;

	void Awake ()
	{
		_bubbleCounterHUD = GameObject.Find ("BubbleCounterPrefab");
		_bubbleCounterAnimator = _bubbleCounterHUD.GetComponent<Animator>();
		_bubbleScore = _bubbleCounterHUD.GetComponentInChildren<Text>();
		_bubbleCounterHUD.SetActive(false);
		
		_totalBubbles = 0;
		Bubble[] bubbles = gameObject.GetComponentsInChildren<Bubble>(true);
		// Inactive bubbles are included, so the total also counts bubbles that are not yet shown.
		for(int i = 0; i < bubbles.Length; ++i) _totalBubbles += bubbles[i].m_pointValue;
	}
	
	public void ShowHUD() {
		_bubbleCounterHUD.SetActive(true);
	}
	
	public void HideHUD() {
		_bubbleCounterHUD.SetActive(false);
	}
	
	public void IncrementScore (int value = 1, bool animated = true) {
		_score += value;
		_bubbleScore.text = _score.ToString();
	}

	public int score {
		get {
			return _score;
		}
		set {
			_score = value;
			
			if(_score < 0) _score = 0;
			
			_bubbleScore.text = _score.ToString();
		}
	}
	
	private void AnimateScoreChange(bool centerHUD = false, float delay = 0) {
		if(centerHUD) _bubbleCounterAnimator.SetTrigger("CenterHUD");
		
		if(_animatedScoreAdjustment != null) LeanTween.cancel(_animatedScoreAdjustment.id);
		// Any running tween is cancelled first, and the new one starts from the number currently
		// shown, so an interrupted count continues from where it stood instead of jumping.
		_animatedScoreAdjustment = LeanTween.value(gameObject, TweenScoreUpdateHandler, float.Parse(_bubbleScore.text), _score, 1.0f).setEase(LeanTweenType.easeOutQuad).setDelay(delay);
	}
	
	public void AnimateScoreAdjustment(int scoreChange, bool centerHUD = false, float delay = 0) {
		_score += scoreChange;
		if(_score < 0) _score = 0;
		// handle death
		if(scoreChange < 0) {
			_bubbleCounterHUD.transform.Find("BubbleCollectable").GetComponent<Animator>().SetTrigger("Pop");
		}
		AnimateScoreChange(centerHUD, delay);
	}
	
	private void TweenScoreUpdateHandler(float value) {
		_bubbleScore.text = ((int)value).ToString();
	}
	
	public void DoryDied() {
		// With a score of 7 and the default loss of 10, the score clamps to 0 and the counter
		// ticks down from 7.
		AnimateScoreAdjustment(-m_bubbleLossCountOnDeath);
	}
	
	public void DetermineNumStarsEarned() {
		GlobalSettings.finalLevelScore = _score;
		GlobalSettings.finalBubblePercent = (float)_score / (float)_totalBubbles;
		
		// Searches from the highest threshold down and takes the first one met, so 30 of 100
		// bubbles (0.3) passes 0.26 and earns two stars.
		for(int i=_bubblePercentNeededPerStar.Length-1; i >= 0; i--) {
			if(GlobalSettings.finalBubblePercent >= _bubblePercentNeededPerStar[i]) {
				GlobalSettings.numStarsEarned = i+1;
				Debug.Log (GetType() + "::DetermineNumStarsEarned() " + _score + "/" + _totalBubbles + " (" + GlobalSettings.finalBubblePercent + "%): " + GlobalSettings.numStarsEarned + " stars");
				return;
			}
		}
	}
}
