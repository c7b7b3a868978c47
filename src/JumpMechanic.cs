/*
 * Drives a scripted leap for the player character: BeginJump hands control, camera speed and
 * collision over to the jump, Update then pulls the character toward the PathTarget child each
 * frame, and the child CameraPathAnimator's AnimationFinishedEvent calls JumpCompleteHandler to
 * give everything back. _isJumping is the flag shared between these and is only cleared by that
 * finish event, so without a child CameraPathAnimator the jump never ends from here. Start and
 * finish both set the ambience AmbSwitch parameter, 0 during the leap and 2 after it.
 */
using UnityEngine;
using Fabric;

public class JumpMechanic : MonoBehaviour 
{
    public float m_lerpSpeed = 5f;
    public float m_cameraLerpSpeed = 7f;
    public Transform m_doryRotationTransform;

    public bool m_faceRightOnComplete = true;

    public CameraPathAnimator m_onCompleteCameraPath;
    public bool m_useFlopAnimation;

    public string[] m_fabricEvents;

    private string[] _jumpDialogEvents = new string[]
    {
        "DX/Tank/LeapOutEffort_46",
        "DX/Tank/LeapOutEffort_47",
        "DX/Tank/LeapOutEffort_48",
        "DX/Tank/LeapOutEffort_49",
        "DX/Tank/LeapOutEffort_50"
    };

    private Transform _doryTransform;
    private Transform _pathTarget;
    private CameraPathAnimator _jumpPath;
    private bool _isJumping;
    private float _normalCameraLerpSpeed;

	void Awake () 
    {
        _doryTransform = DoryController.Instance.transform;

        if (m_doryRotationTransform == null)
        {
            Debug.LogError("JumpMechanic::Awake() {" + name + "} _doryRotationTransform cannot be null");
        }

        _pathTarget = transform.FindChild("PathTarget");
        _jumpPath = GetComponentInChildren<CameraPathAnimator>();

        if (_jumpPath != null)
        {
            // Subscribed once here; JumpCompleteHandler is the only place that clears _isJumping
            // and restores the camera speed saved in BeginJump.
            _jumpPath.AnimationFinishedEvent += JumpCompleteHandler;
        }
	}

    public void BeginJump()
    {
        _isJumping = true;

        // 9 is the value LevelManager_10 writes into GlobalSettings.level._, so that level
        // switches the quarantine ambience instead of the tube one.
        if (GlobalSettings.level._ == 9)
            EventManager.Instance.SetParameter("SFX/Ambis/Quarantine", "AmbSwitch", 0);
        else
            EventManager.Instance.SetParameter("SFX/Ambis/TankHallwaysTube", "AmbSwitch", 0);

        EventManager.Instance.PostEvent("SFX/Tanks/DoryJumpsFromTank");
        if (m_fabricEvents != null)
        {
            for (int i = 0; i < m_fabricEvents.Length; i++)
            {
                EventManager.Instance.PostEvent(m_fabricEvents[i]);
            }
        }
        
        if (GameManager.Instance.m_currentGameType == GameManager.GameType.Scroller)
        {
            ScrollingCameraManager.Instance.StopCamera();
            ScrollingCameraManager.Instance.m_currentlyPlayingPath.Stop();
        }
        else
        {
            Debug.Log("JumpMechanic::BeginJump() fyi: jumping in non-scroller");
        }
      
        // Force do rotation while jumping.
        DoryController.Instance.ForceStandardRotation(true, false);

        // Saved before overriding so JumpCompleteHandler can restore the camera's own lerp speed;
        // swapping these two lines would save the jump speed instead.
        _normalCameraLerpSpeed = DoryCameraController.Instance.m_cameraLerpSpeed;
        DoryCameraController.Instance.m_cameraLerpSpeed = m_cameraLerpSpeed;

        if (_jumpPath != null)
        {
            // Rewinds to the start so every jump through this object replays the path from its
            // beginning.
            _jumpPath.Seek(0);
            _jumpPath.Play();
        }

        // Trigger mode lets the character pass through other colliders while being dragged along;
        // it is turned back off 0.2 s after the jump completes.
        DoryController.Instance.GetComponent<Collider2D>().isTrigger = true;
        DoryController.Instance.SetIsUserControlled(false);
        DoryController.Instance.EnableInvincibility(0.5f);

        PlayJumpAnimation();

        DoryCameraController.Instance.m_currentCameraTarget = DoryController.Instance.gameObject.transform.Find("DoryCameraTarget");
    }

    private void JumpCompleteHandler()
    {
        _isJumping = false;

        if (GlobalSettings.level._ == 9)
            EventManager.Instance.SetParameter("SFX/Ambis/Quarantine", "AmbSwitch", 2);
        else
            EventManager.Instance.SetParameter("SFX/Ambis/TankHallwaysTube", "AmbSwitch", 2);
        
        DoryCameraController.Instance.m_cameraLerpSpeed = _normalCameraLerpSpeed;
        DoryController.Instance.SetIsUserControlled(true);
        
        DoryController.Instance.animator.SetBool("Flopping", false);
        DoryController.Instance.animator.SetBool("Jumping", false);

        if (GameManager.Instance.m_currentGameType == GameManager.GameType.Scroller)
        {
            ScrollingCameraManager.Instance.ResumeCamera(m_onCompleteCameraPath);
        }

        // The delay keeps the collider passing through geometry for a moment after control
        // returns, before solid collisions resume.
        LeanTween.delayedCall(0.2f, () =>
        {
            DoryController.Instance.GetComponent<Collider2D>().isTrigger = false;
        });
    }

    void Update () 
    {
        if (!_isJumping)
        {
            return;
        }

        // Lerp with a per-frame fraction gives an easing pursuit: with m_lerpSpeed 5 and a 0.02 s
        // frame, t is 0.1, so 10% of the remaining gap closes each frame; a frame longer than 0.2
        // s makes t reach 1 and snaps to the target.
        _doryTransform.position = Vector3.Lerp(_doryTransform.position, _pathTarget.position, Time.deltaTime * m_lerpSpeed);
        m_doryRotationTransform.LookAt(_pathTarget.position);
       
	}

    public void PlayAnimation(string aniName)
    {
        DoryController.Instance.animator.Play(aniName);
    }

    public void PlayJumpAnimation()
    {
        // Exactly one of the two animator booleans is true, so the animator shows either the flop
        // or the jump; JumpCompleteHandler clears both.
        DoryController.Instance.animator.SetBool("Flopping", m_useFlopAnimation);
        DoryController.Instance.animator.SetBool("Jumping", !m_useFlopAnimation);
    }
}
