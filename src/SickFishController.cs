/*
 * Plays a one-shot sneeze the first time the player enters the trigger. Awake hides the sneeze
 * effect objects. The coroutine switches the Spine animation to a non-looping Sneeze, posts the
 * sneeze voice after 0.1 seconds, then posts the splat sound and shows the effects after a further
 * 0.8 seconds.
 */
using System.Collections;
using UnityEngine;

public class SickFishController : MonoBehaviour
{
    //scene references
    public SkeletonAnimation m_fishSpineAnim;
    public Animator[] m_sneezeAnims;

    /// <summary>
    /// Set on the first player entry, so later entries do nothing.
    /// </summary>
    private bool _played;

    //SFX & VFX Variables
    private float _delayUntilSneezeSFX = 0.1f;
    private float _delayUntilSneezeVFX = 0.8f;


    public void Awake()
    {
        //Turn off vfx in inspector for 3 individual/seperate sneeze effects
        for(int i=0; i<m_sneezeAnims.Length; i++)
        {
            m_sneezeAnims[i].gameObject.SetActive(false);
        }
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        if(other.tag == "Player" && !_played)
        {
            _played = true;

            StartCoroutine(AnimateSneeze());
        }
    }

    IEnumerator AnimateSneeze()
    {
        m_fishSpineAnim.loop = false;
        m_fishSpineAnim.AnimationName = "Sneeze";
        m_fishSpineAnim.loop = false;

        //Play sneeze sound
        yield return new WaitForSeconds(_delayUntilSneezeSFX);
        Fabric.EventManager.Instance.PostEvent("DX/MiscFish/Sneeze");

        //Play sneeze effects
        yield return new WaitForSeconds(_delayUntilSneezeVFX);
        Fabric.EventManager.Instance.PostEvent("SFX/Tanks/SickFishSnotSplat");
        for(int i=0; i<m_sneezeAnims.Length; i++)
        {
            m_sneezeAnims[i].gameObject.SetActive(true);
        }

        // This is subscribed only after both waits, about 0.9 seconds in. When the animation state
        // next reports a completion, it switches back to looping Idle.
        m_fishSpineAnim.state.Complete += (state, trackIndex, loopCount) =>
        {
            m_fishSpineAnim.loop = true;
            m_fishSpineAnim.AnimationName = "Idle";
            m_fishSpineAnim.loop = true;
        };
    }
}
