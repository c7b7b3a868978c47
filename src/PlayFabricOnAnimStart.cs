/*
 * Posts every listed Fabric event when an animator state starts and again each time the state's
 * normalized time passes a whole number, which means once per loop of a looping state.
 */
using UnityEngine;

public class PlayFabricOnAnimStart : StateMachineBehaviour 
{
    public string[] m_fabricEvents;
    public string m_blendTreeParamName;
    public bool m_attachToGameObject;

    /// <summary>
    /// Starts at -1 so that the first update, where the floored time is 0, already counts as a new
    /// loop.
    /// </summary>
    private float _prevTime = -1f;

	override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        _prevTime = -1f;
    }

    override public void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        // Flooring gives the loop count. For example, normalizedTime 2.3 gives 2, which is greater
        // than 1, so the events fire for the third loop.
        float newTime = Mathf.Floor(stateInfo.normalizedTime);
        if (newTime > _prevTime)
        {
            if (m_fabricEvents.Length > 0)
            {
                for (int i = 0; i < m_fabricEvents.Length; i++)
                {
                    // When m_attachToGameObject is set, the events are posted on the animator's
                    // GameObject instead of with no object.
                    Fabric.EventManager.Instance.PostEvent(m_fabricEvents[i], m_attachToGameObject ? animator.gameObject : null);
                }
            }
            _prevTime = newTime;
        }
    }
}
