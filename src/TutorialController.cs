/*
 * Shows a tutorial animation on demand and ends it on the first touch. Awake hides the object,
 * StartTutorial shows it and fires PlayTutorial, and a one-shot handler on the DoryController
 * first-touch signal fires TutorialComplete.
 */
using UnityEngine;
using Bombe;

public class TutorialController : Disposer
{
    protected Animator _animator;

    protected virtual void Awake()
    {
        _animator = GetComponentInChildren<Animator>();

        gameObject.SetActive(false);
    }

    public virtual void Start()
    {
        // Because Awake deactivates the object, Start runs only once StartTutorial activates it,
        // so the touch listener is connected at that point.
        Singleton<DoryController>.Instance.firstTouchCompleteSignal.Connect (FirstTouchHandler).Once();
    }

    public virtual void StartTutorial()
    {
        gameObject.SetActive(true);

        _animator.SetTrigger("PlayTutorial");
    }

    protected virtual void FirstTouchHandler()
    {
        _animator.SetTrigger("TutorialComplete");
    }
}
