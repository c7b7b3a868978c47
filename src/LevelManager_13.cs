/*
 * Level thirteen chase: a Bailey object kept near the screen edge by AttachToScreenEdge, whose
 * horizontal offset drifts each frame, grows on hits, resets on speed boosts and triggers an
 * escape at its maximum. Start parks Bailey off screen with tracking disabled and BeginGame slides
 * it in; prop moments and the prop outro push it 50 local units right with tracking paused.
 * Swimming is limited to the right.
 */
using UnityEngine;
using System.Collections;
using Fabric;

public class LevelManager_13 : LevelManager_Scroller
{
    public AttachToScreenEdge m_bailey;
    public float m_baileyContinualXAdjustment = -0.01f;
    public float m_moveBaileyForward = 0.5f;
    public float m_moveBaileyBackward = 0.5f;
    public float m_minBaileyX;
    public float m_maxBaileyX;

    public PropMoment m_midGamePropMoment;

    public override void Start()
    {
        _levelMusicEvent = "MX/Music_Level13";
        _levelAmbienceEvent = "SFX/Ambis/KelpForest";
        base.Start();

        _doryOnlySwimRight = true;

        _disposer.Connect(DoryController.Instance.m_sigDoryHit, OnDoryHit);
        _disposer.Connect<bool>(DoryController.Instance.speedBoostSignal, OnDorySpeedBoost);

        _disposer.Connect(m_midGamePropMoment.m_momentStarted, OnPropMomentStarted);
        _disposer.Connect(m_midGamePropMoment.m_momentEnded, OnPropMomentEnded);

        // Viewport x 0, y 0.5 is the left edge at mid-height; 10 more units left puts Bailey off
        // screen before the intro.
        Vector3 newPos = m_bailey.m_camera.ViewportToWorldPoint(new Vector3(0, 0.5f, m_bailey.m_offset.z));

        newPos.x += -10;

        m_bailey.transform.position = newPos;
        m_bailey.enabled = false;
    }

    protected override void BeginGame()
    {
        base.BeginGame();

        StartCoroutine(BaileyIntro());
    }

    void OnPropMomentStarted()
    {
        m_bailey.enabled = false;
        LeanTween.moveLocalX(m_bailey.gameObject, m_bailey.transform.localPosition.x + 50, 3f);
    }

    void OnPropMomentEnded()
    {
        LeanTween.moveLocalX(m_bailey.gameObject, m_bailey.transform.localPosition.x - 50, 3f).setOnComplete(() =>
        {
            m_bailey.enabled = true;
        });
    }

    IEnumerator BaileyIntro()
    {
        // Waits one frame, then half a second, before tweening Bailey to its tracked position over
        // 2 s and returning control.
        yield return null;

        yield return new WaitForSeconds(0.5f);

        LeanTween.moveLocal(m_bailey.gameObject, m_bailey.GetTargetPosition(), 2f).setEase(LeanTweenType.easeOutQuad).setOnComplete(() =>
        {
            m_bailey.enabled = true;
            DoryController.Instance.SetIsUserControlled(true);
        });
    }

    protected override void Update()
    {
        base.Update();
        // Drift per second: with the default -0.01 the offset falls 0.01 each second until clamped
        // at m_minBaileyX; reaching m_maxBaileyX counts as escaping.
        m_bailey.m_offset.x += m_baileyContinualXAdjustment * Time.deltaTime;

        if (m_bailey.m_offset.x <= m_minBaileyX)
        {
            m_bailey.m_offset.x = m_minBaileyX;
        }
        else if (m_bailey.m_offset.x >= m_maxBaileyX)
        {
            BaileyEscaped();
        }
    }

    public override void DoryFellOffScreenEdgeHandler()
    {
        base.DoryFellOffScreenEdgeHandler();

        BaileyEscaped();
    }

    public void BaileyEscaped()
    {
        // The handler runs on the next checkpoint recovery and resets the offset to 0, bringing
        // Bailey back to its tracked spot.
        ScrollingCameraManager.Instance.checkpointRecoveryCompleteSignal.Connect(CheckpointRecoveryCompleteHandler, false).Once();

        // Move bailey's offset to off the screen and wait for the player event to resume the cam.
        m_bailey.m_offset.x = m_maxBaileyX * 3;
    }

    void CheckpointRecoveryCompleteHandler()
    {
        m_bailey.m_offset.x = 0;
    }

    void OnDoryHit()
    {
        // Each hit adds m_moveBaileyForward, e.g. 0.5, moving Bailey toward the escape limit.
        m_bailey.m_offset.x += m_moveBaileyForward;
    }

    void OnDorySpeedBoost(bool isEnter)
    {
        // Entering a boost snaps Bailey back to the minimum offset; leaving changes nothing.
        if (isEnter)
            m_bailey.m_offset.x = m_minBaileyX;
    }

    public override void PlayPropOutro()
    {
        base.PlayPropOutro();

        m_bailey.enabled = false;
        LeanTween.moveLocalX(m_bailey.gameObject, m_bailey.transform.localPosition.x + 50, 3f);
    }

    public override void DoryLevelExitCompleteHandler()
    {
        base.DoryLevelExitCompleteHandler();
    }

    public override void PlayLevelOutro()
    {
        base.PlayLevelOutro();

        EventManager.Instance.PostEvent(_levelAmbienceEvent, EventAction.StopSound);
    }
}
