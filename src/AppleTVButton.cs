/*
 * Holds a button's particle effect, taking the first ParticleSystem in its children when none is
 * assigned, and hides it at Start; the select and deselect handlers do nothing.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class AppleTVButton : MonoBehaviour
{
    public ParticleSystem m_particles;

    private bool _selected;

    protected void Start()
    {
        if (m_particles == null)
        {
            m_particles = gameObject.GetComponentInChildren<ParticleSystem>();    
        }

        m_particles.gameObject.SetActive(false);
    }

    public void OnSelect(BaseEventData eventData)
    {
    }

    public void OnDeselect(BaseEventData eventData)
    {
    }
}
