/*
 * Outro variant with a squid. It plays a prop impact sound and, on demand, destroys the squid and
 * stops every squid animation sound. It also stops the squid's vocalizations after the base
 * completion hands off to the level outro.
 */
using UnityEngine;
using Fabric;

public class PropOutroCutscene_5 : PropOutroCutscene
{
	public GameObject m_squid;
	
	public override void CutsceneComplete ()
	{
		// The base hand-off to the level outro runs before the vocalization is stopped.
		base.CutsceneComplete();
		
		// stop squid vocalization sfx
		EventManager.Instance.PostEvent("SFX/Squid/Vocalizations", EventAction.StopSound, m_squid);
	}
	
	public void PlayPropHitSquidSFX()
	{	
		EventManager.Instance.PostEvent("SFX/Props/Prop5_2Impacts");
	}
	
	public void StopSquidSFX()
	{
		Debug.Log("Stop Squid SFX");
		// Destroys the squid first, then stops each squid animation event. StopAll with a null
		// object does not tie these stops to the destroyed squid.
		Destroy(m_squid);
		EventManager.Instance.PostEvent("SFX/Anim/Squid/SquidChase", EventAction.StopAll, null);
		EventManager.Instance.PostEvent("SFX/Anim/Squid/squidEmerge", EventAction.StopAll, null);
		EventManager.Instance.PostEvent("SFX/Anim/Squid/squidEmergeBlinkIdle", EventAction.StopAll, null);
		EventManager.Instance.PostEvent("SFX/Anim/Squid/squidEmergeEyesReveal", EventAction.StopAll, null);
		EventManager.Instance.PostEvent("SFX/Anim/Squid/squidEmergeIdle", EventAction.StopAll, null);
		EventManager.Instance.PostEvent("SFX/Anim/Squid/SquidsquidBottomTentaclesAttack", EventAction.StopAll, null);
		EventManager.Instance.PostEvent("SFX/Anim/Squid/SquidsquidBottomTentaclesIdle", EventAction.StopAll, null);
		EventManager.Instance.PostEvent("SFX/Anim/Squid/SquidsquidTopTentaclesAttack", EventAction.StopAll, null);
		EventManager.Instance.PostEvent("SFX/Anim/Squid/SquidsquidTopTentaclesIdle", EventAction.StopAll, null);
	}
}
