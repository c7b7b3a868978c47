/*
 * Reloads the active scene, fading from clear to black over 1.5 s, when an object tagged "Player"
 * enters this 2D trigger; any other collider is ignored.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class OnTriggerResetLevel : MonoBehaviour
{
  void OnTriggerEnter2D(Collider2D other)
  {
    Debug.Log("OnTriggerResetLevel::OnTriggerEnter() ");
    if(other.gameObject.tag == "Player")
    {
      TransitionWithFade.transitionWithFade(SceneManager.GetActiveScene().name, Color.clear, Color.black, 1.5f);
    }
  }
}
