/*
 * Moves Hank along a camera path once Dory first touches, adjusting the path speed to keep Hank
 * inside the view. Outside prop moments, Update slows the path when Hank's viewport x exceeds 0.9
 * and speeds it up below 0.5, within the min and max speeds. PropMomentStart, Hide and
 * PropMomentComplete take over the speed, pause the path, and resume it.
 */
using UnityEngine;

public class HankLevel8Controller : Singleton<HankLevel8Controller>
{
    public CameraPathAnimator m_cameraPath;
    public Camera m_camera;
    public float m_minPathSpeed = 4;
    public float m_maxPathSpeed = 12;
    private float _pathSpeed = 6;

    private Animator _anim;
    private bool _inPropMoment;
    private Bombe.Disposer _disposer;

    // Use this for initialization
    void Start()
    {
        _anim = gameObject.GetComponentInChildren<Animator>();
        if (m_camera == null) m_camera = Camera.main;
        m_cameraPath.Seek(0);

        _disposer = gameObject.AddComponent<Bombe.Disposer>();
        // Movement starts only in DoryFirstTouch. The signal connection is added to a Disposer on
        // this object.
        _disposer.Add(Singleton<DoryController>.Instance.firstTouchCompleteSignal.Connect(DoryFirstTouch, false).Once());

        _pathSpeed = Singleton<ScrollingCameraManager>.Instance.m_defaultCameraSpeed;
    }

    void Update()
    {
        if (!_inPropMoment)
        {
            Vector3 vPos = m_camera.WorldToViewportPoint(gameObject.transform.position);
            // The speed changes by 2 per second. For example, at speed 6 with Hank at viewport x
            // 0.95 for half a second, it drops to 5.
            if (vPos.x > 0.9f) _pathSpeed -= 2 * Time.deltaTime;
            else if (vPos.x < 0.5f) _pathSpeed += 2 * Time.deltaTime;

            _pathSpeed = Mathf.Clamp(_pathSpeed, m_minPathSpeed, m_maxPathSpeed);
            m_cameraPath.pathSpeed = _pathSpeed;
        }
    }

    void DoryFirstTouch()
    {
        _anim.SetBool("IsMoving", true);
        m_cameraPath.Play();
    }

    public void PropMomentStart()
    {
        Debug.Log("Hank::PropMomentStart");
        // While this flag is set, Update stops adjusting the speed, so the fixed 30 holds.
        _inPropMoment = true;
        m_cameraPath.pathSpeed = 30;
    }

    public void Hide()
    {
        _anim.SetBool("Tucked" , true);
        m_cameraPath.Pause();
        // While paused, pathSpeed is set to the scrolling camera's current speed. _inPropMoment
        // stays set until PropMomentComplete.
        m_cameraPath.pathSpeed = Singleton<ScrollingCameraManager>.Instance.currentPathSpeed;
    }

    public void PropMomentComplete()
    {
        Debug.Log("Hank::PropMomentComplete");
        _anim.SetBool("Tucked", false);
        m_cameraPath.Play();
        _inPropMoment = false;
    }

    public void Stop()
    {
        _anim.Stop();
        Fabric.EventManager.Instance.PostEvent("SFX/Anim/Hank/Hank_Scared_Crawl", Fabric.EventAction.StopSound, _anim.gameObject);
    }

}
