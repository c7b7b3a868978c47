/*
 * Plays an echolocation cue at random intervals between the minimum and maximum times. Each cue
 * posts a Fabric voice event, sets an animator trigger and, if a HUD skeleton is assigned, plays
 * its Sonar animation and the particle effect.
 */
using UnityEngine;

public class BaileyEcholocationController : MonoBehaviour 
{
    public float m_minEchoLocTime = 12f;
    public float m_maxEchoLocTime = 15f;
    public Animator m_echoLocAnimator;
    public SkeletonAnimation m_baileyHUD;
    public ParticleSystem m_baileyParticles;

    /// <summary>
    /// Random gap before the next cue, chosen from the range on each play.
    /// </summary>
    private float _delayUntilNextEchoLoc;
    /// <summary>
    /// Time.time at the last cue. With both fields starting at 0, the first Update plays a cue
    /// right away.
    /// </summary>
    private float _lastEchoLocTime;
    
    // Use this for initialization
	void Start () 
    {
        SkeletonAnimation skelAni = GetComponentInChildren<SkeletonAnimation>();
    }

    public void PlayEchoLocation()
    {
        _lastEchoLocTime = Time.time;
        // For example, with the defaults a value between 12 and 15 seconds is chosen.
        _delayUntilNextEchoLoc = Random.Range(m_minEchoLocTime, m_maxEchoLocTime);

        Fabric.EventManager.Instance.PostEvent("DX/09-PipeMaze/BaileyTap0");

        m_echoLocAnimator.SetTrigger("EchoLocate");

        if (m_baileyHUD)
        {
            // The skeleton is reset before switching to Sonar. The Complete handler then returns
            // it to Idle when the animation ends.
            m_baileyHUD.Reset();
            m_baileyHUD.AnimationName = "Sonar"; 
            m_baileyHUD.state.Complete += delegate
            {
                m_baileyHUD.AnimationName = "Idle";
            };
            // The particles play only when a HUD skeleton is assigned.
            m_baileyParticles.Play();
        }
    }

	// Update is called once per frame
	void Update () 
    {
        // Compares the time since the last cue with the chosen delay, so each cue sets up the next
        // one.
        if (Time.time - _lastEchoLocTime >= _delayUntilNextEchoLoc)
            PlayEchoLocation();
	}
}
