/*
 * Sets the player's speed to m_speed while the player's collider stays inside this trigger, and
 * sets it back to a speed recorded at Start when the player leaves.
 */
using UnityEngine;

public class AdjustPlayerSpeed : MonoBehaviour 
{
    public float m_speed;
    private float _playerPrevSpeed;

    void Start()
    {
        // The speed is read once at Start, so any later change to the player's base speed is
        // replaced by this value on exit.
        _playerPrevSpeed = Singleton<DoryController>.Instance.m_speed;
    }

    void OnTriggerStay2D(Collider2D other)
    {
        if (other.tag == "Player")
        {
            // Runs every physics step while the player stays inside, so the zone speed keeps being
            // applied.
            other.GetComponentInParent<DoryController>().m_speed = m_speed;
        }
    }

    void OnTriggerExit2D(Collider2D other)
    {
        if (other.tag == "Player")
        {
            other.GetComponentInParent<DoryController>().m_speed = _playerPrevSpeed;
        }
    }
}
