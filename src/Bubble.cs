/*
 * A collectible bubble that starts either an intro animation or its idle loop at a random point.
 * When collected, it adds to the score, plays its pop animation and sounds, and destroys itself
 * when the GenericAnimationComplete signal next fires.
 */
using UnityEngine;
using Fabric;

[RequireComponent(typeof(GenericAnimationComplete))]
public class Bubble : MonoBehaviour 
{
    public int m_pointValue = 1;
    /// <summary>
    /// Read only in Awake, so it must already be true on the object when it awakes.
    /// </summary>
    [HideInInspector] public bool m_playIntro;
    public string m_collectVO = string.Empty;
    public string m_collectSFX = "SFX/Collectibles/BubbleCollect";

    private Animator _anim;

    void Awake()
    {
        _anim = GetComponent<Animator>();
        if (m_playIntro)
        {
            _anim.Play("BubbleAnimateIn");
        }
        else
        {
            // A random normalized start time keeps bubbles in a group from bobbing in sync.
            _anim.Play("Idle", -1, Random.Range(0.0f, 1.0f));
        }

        // One-shot connection: the first animation-complete signal destroys the bubble.
        GetComponent<GenericAnimationComplete>().aniCompleteSignal.Connect(CollectionAniCompleteHandler).Once();
    }

    public void Collected()
    {
        // Values above 1 go through the animated score adjustment. A value of 1 or less is added
        // directly.
        if (m_pointValue > 1)
        {
            Singleton<ScoreManager>.Instance.AnimateScoreAdjustment(m_pointValue, false);
        }
        else
        {
            Singleton<ScoreManager>.Instance.IncrementScore(m_pointValue);
        }

        _anim.SetTrigger("Pop");

        // An empty event name turns off that sound.
        if (m_collectSFX != string.Empty)
            EventManager.Instance.PostEvent(m_collectSFX);
        if (m_collectVO != string.Empty)
            EventManager.Instance.PostEvent(m_collectVO);
    }

    void CollectionAniCompleteHandler()
    {
        Destroy(gameObject);
    }
}
