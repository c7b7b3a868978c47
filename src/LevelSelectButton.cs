/*
 * Drives one level's button on the level-select map: background tint and sprite, three star
 * images, 3-star unlock objects and particles, and an optional bubble trail. SetState applies a
 * GameInfo.LevelState at once or with animation and sound. SetStateAnimated steps through each
 * state in between, pausing after each one. LevelCompleted grows the bubble trail. Both sequences
 * end by emitting m_levelNum on a signal so the owner learns the animation has finished. Awake
 * must run first, since it caches the graphic and adds the two Script runners.
 */
using UnityEngine;
using Fabric;
using UnityEngine.UI;
using Bombe;

public class LevelSelectButton : MonoBehaviour
{
    public UnityEngine.UI.Image m_star0;
    public UnityEngine.UI.Image m_star1;
    public UnityEngine.UI.Image m_star2;

    public Sprite m_starAchieved;
    public Sprite m_goldStar;
    public Color m_lockedColor = Color.white;

    public UnityEngine.UI.Image m_dory;

    [HideInInspector]
    public int m_levelNum;

    public ParticleSystem m_levelUnlockedParticles;

    public GameObject[] m_3StarUnlocks;
    public ParticleSystem[] m_3StarParticles;

    /// <summary>
    /// Emitted with m_levelNum when LevelCompleted's sequence ends; the next signal fires when
    /// SetStateAnimated's sequence ends.
    /// </summary>
    public Signal<int> m_levelCompleteAnimFinished = new Signal<int>(null);
    public Signal<int> m_starUnlockAnimComplete = new Signal<int>(null);

    /// <summary>
    /// Last applied state; SetStateAnimated starts its steps from it.
    /// </summary>
    private GameInfo.LevelState _currState;
    private UnityEngine.UI.Image _btnImage;
    /// <summary>
    /// The sprite the graphic had at Awake, put back when a level becomes unlocked.
    /// </summary>
    private Sprite _unlockedGraphic;

    private GameObject _bubbleTrailContainer;

    /// <summary>
    /// Separate runners for the bubble-trail sequence and the star-unlock sequence.
    /// </summary>
    private Script _bubbleScript;
    private Script _unlockAnimScript;

    void Awake()
    {
        var bubbleTrail = transform.FindChild("BubbleTrail");
        _bubbleTrailContainer = bubbleTrail != null ? bubbleTrail.gameObject : null;

        if (_bubbleTrailContainer != null)
        {
            // GetComponentsInChildren<Transform> includes the container's own transform, so the
            // whole trail is shrunk to zero until LevelCompleted or ShowBubbles.
            var trans = _bubbleTrailContainer.GetComponentsInChildren<Transform>();
            for (int i = 0; i < trans.Length; ++i)
                trans[i].localScale = Vector3.zero;
        }

        _btnImage = transform.FindChild("Background/Graphic").GetComponent<UnityEngine.UI.Image>();
        _unlockedGraphic = _btnImage.sprite;

        // The star particles start inactive, which is why the later lookups pass true to include
        // inactive children.
        m_star0.GetComponentInChildren<ParticleSystem>().gameObject.SetActive(false);
        m_star1.GetComponentInChildren<ParticleSystem>().gameObject.SetActive(false);
        m_star2.GetComponentInChildren<ParticleSystem>().gameObject.SetActive(false);

        m_levelUnlockedParticles.gameObject.SetActive(false);

        _bubbleScript = gameObject.AddComponent<Script>();
        _unlockAnimScript = gameObject.AddComponent<Script>();
    }

    public void SetState(GameInfo.LevelState newState, bool bAnimated = false)
    {   
        _currState = newState;
        // States are handled as integers: 0 locked, 1 unlocked, 2 one star, 3 two stars, 4 three
        // stars.
        int intState = (int)_currState;

        // Tint, star visibility and all 3-star objects are reset before each state is applied; the
        // star sprites are not reset.
        _btnImage.color = Color.white;
         
        m_star0.enabled = true;
        m_star1.enabled = true;
        m_star2.enabled = true;
        for (int i = 0; i < m_3StarUnlocks.Length; ++i)
        {
            if (m_3StarUnlocks[i] != null)
                m_3StarUnlocks[i].SetActive(false);
        }

        for (int i = 0; i < m_3StarParticles.Length; ++i)
        {
            if (m_3StarParticles[i] != null)
                m_3StarParticles[i].gameObject.SetActive(false);
        }

        // Returns before any sprite is set, so a locked button keeps its current graphic, tinted
        // with m_lockedColor.
        if (intState == 0) // locked levels
        {
            _btnImage.color = m_lockedColor;
            m_star0.enabled = false;
            m_star1.enabled = false;
            m_star2.enabled = false;
            return;
        }

        // An unlocked level then falls into the star branch below, but passes none of its checks.
        if (intState == 1) // unlocked levels
        {
            if (bAnimated)
            {
                _btnImage.transform.parent.GetComponent<Animator>().SetTrigger("Unlocked");
                m_levelUnlockedParticles.gameObject.SetActive(true);
            }

            _btnImage.sprite = _unlockedGraphic;
        }
            
        // All three stars turn gold, but only star 2 animates here; stars 0 and 1 animate when
        // states 2 and 3 are applied on the way up.
        if (intState == 4) // 3 star level
        {
            m_star0.sprite = m_goldStar;
            m_star1.sprite = m_goldStar;
            m_star2.sprite = m_goldStar;

            if (bAnimated)
            {
				Fabric.EventManager.Instance.PostEvent("SFX/UI/Star3Appears");
                m_star2.GetComponent<Animator>().SetTrigger("Unlocked");
                m_star2.GetComponentInChildren<ParticleSystem>(true).gameObject.SetActive(true);
            }

            if(bAnimated){
						// The character unlocks and their particles appear half a second after
						// star 3; without animation only the unlock objects are shown, with no
						// particles or sound.
						LeanTween.delayedCall(0.5f, () => 
						{
                			for (int i = 0; i < m_3StarUnlocks.Length; ++i)
                    			if (m_3StarUnlocks[i] != null) m_3StarUnlocks[i].SetActive(true);
                			Fabric.EventManager.Instance.PostEvent("SFX/UI/CharacterUnlock");
                	
                			for (int i = 0; i < m_3StarParticles.Length; ++i)
                    			if (m_3StarParticles[i] != null) m_3StarParticles[i].gameObject.SetActive(true);
						});
            }else{
				// set character state
                for (int i = 0; i < m_3StarUnlocks.Length; ++i)
                    if (m_3StarUnlocks[i] != null) m_3StarUnlocks[i].SetActive(true);
			}
        }
        else // all other   star levels
        {   

            // The checks add up: state 3 passes both, so with bAnimated the star 0 and star 1
            // triggers and sounds both fire.
            if (intState >= 2) // 1 star states
            {
                if (bAnimated)
                {
                    Fabric.EventManager.Instance.PostEvent("SFX/UI/Star1Appears");
                    m_star0.GetComponent<Animator>().SetTrigger("Unlocked");
                    m_star0.GetComponentInChildren<ParticleSystem>(true).gameObject.SetActive(true);
                }

                // switch to regular star
                m_star0.sprite = m_starAchieved;
            }

            if (intState >= 3) // 2 star states
            {
                if (bAnimated)
                {
                    Fabric.EventManager.Instance.PostEvent("SFX/UI/Star2Appears");
                    m_star1.GetComponent<Animator>().SetTrigger("Unlocked");
                    m_star1.GetComponentInChildren<ParticleSystem>(true).gameObject.SetActive(true);
                }
                m_star1.sprite = m_starAchieved;
            }
        }
    }

    public void SetStateAnimated(GameInfo.LevelState newState)
    {
        // Worked case: from state 1 to 4 it applies 2, 3 and 4, each followed by 0.8 s, so the
        // signal fires after 0.5 + 3 × 0.8 = 2.9 s. If the new state is not above the old one, the
        // loop adds nothing and the signal fires after 0.5 s.
        var seq = new Sequence(new Delay(0.5f));

        // add animations for the change of states
        var oldState = (int)_currState;
        var newStateInt = (int)newState;
        for (int i = oldState; i < newStateInt; ++i)
        {
            // The value is copied into a variable scoped to each pass, so each callback keeps its
            // own state; a C# for-loop variable is shared, so capturing i would give every
            // callback its final value.
            GameInfo.LevelState newLevelState = (GameInfo.LevelState)(i + 1);
            seq.Add(new CallFunction(() =>
           {
               SetState(newLevelState, true);
           }));
            seq.Add(new Delay(0.8f));
        }

        seq.Add(new CallFunction(() =>
        {
            m_starUnlockAnimComplete.Emit(m_levelNum);
        }));

        _unlockAnimScript.Run(seq);
    }

    public void LevelCompleted()
    {
        // With no bubble trail it returns without emitting m_levelCompleteAnimFinished.
        if (_bubbleTrailContainer == null)
            return;

        var seq = new Sequence();
        // The sound is queued first, then a scale-up for each transform in hierarchy order,
        // starting with the container itself.
        var trans = _bubbleTrailContainer.GetComponentsInChildren<Transform>();
        seq.Add(new CallFunction(() =>
            {
                Fabric.EventManager.Instance.PostEvent("SFX/UI/LevelUnlocked");
            }));
        for (int i = 0; i < trans.Length; ++i)
            seq.Add(new ScaleTo(trans[i], 1.0f, 1.0f, 0.3f, Ease.BackOut, Ease.BackOut));

        seq.Add(new CallFunction(() =>
        {
            m_levelCompleteAnimFinished.Emit(m_levelNum);
        }));

        _bubbleScript.Run(seq);
    }

    public void ShowBubbles()
    {
        // Shows the trail at full size at once, with no sound or signal.
        if (_bubbleTrailContainer != null)
        {
            var trans = _bubbleTrailContainer.GetComponentsInChildren<Transform>();
            for (int i = 0; i < trans.Length; ++i)
                trans[i].localScale = Vector3.one;
        }
    }
}
