/*
 * Fades this object's SpriteRenderer alpha in response to LevelManager events, using a
 * frame-counted state machine. PrepareLevelEvent starts a fade toward transparent. LevelEndEvent
 * starts a wait and then a fade toward opaque. Update advances the active state by one frame per
 * call.
 */
using UnityEngine;

public class CurtainController : MonoBehaviour
{
    public delegate void CurtainStartsFadeOutDelegate();
    /// <summary>
    /// Static, so listeners subscribe without a reference to the curtain; it is raised from
    /// FadingIn once that counter reaches zero.
    /// </summary>
    public static event CurtainStartsFadeOutDelegate CurtainStartsFadeOutEvent;


    [Tooltip("Curtain will wait this many frames after receiving LevelManager.LevelEndEvent before fading in.")]
    public int WaitTimeInFramesBeforeFadeIn;
    public int FadeOutTimeInFrames;
    public int FadeInTimeInFrames;

    enum CurtainState
    {
        FadingOut,
        WaitingForFadeIn,
        FadingIn,
        NoOp
    }

    SpriteRenderer sprite;
    CurtainState state;
    int frameNumber;

    void Awake()
    {
        // The handlers are detached in OnDestroy so the static events do not keep calling a
        // destroyed curtain.
        LevelManager.PrepareLevelEvent += OnPrepareLevel;
        LevelManager.LevelEndEvent += OnLevelEnd;
        // Update does nothing until the first LevelManager event arrives.
        state = CurtainState.NoOp;
    }

    void OnDestroy()
    {
        LevelManager.PrepareLevelEvent -= OnPrepareLevel;
        LevelManager.LevelEndEvent -= OnLevelEnd;
    }

    void Start()
    {
        sprite = GetComponent<SpriteRenderer>();
    }

    void Update()
    {
        switch (state)
        {
            case CurtainState.FadingOut:
                Color editColor = sprite.color;
                // With FadeOutTimeInFrames = 30, frameNumber counts from 30 to 1, so alpha steps
                // from 1.0 down to 1/30.
                editColor.a = (float)frameNumber / (float)FadeOutTimeInFrames;
                sprite.color = editColor;
                frameNumber -= 1;
                if (frameNumber <= 0)
                {
                    state = CurtainState.NoOp;
                }
                break;
            case CurtainState.WaitingForFadeIn:
                frameNumber -= 1;
                if (frameNumber <= 0)
                {
                    state = CurtainState.FadingIn;
                    frameNumber = FadeInTimeInFrames;
                }
                break;
            case CurtainState.FadingIn:
                editColor = sprite.color;
                // With FadeInTimeInFrames = 30, alpha rises 0, 1/30, …, 29/30.
                editColor.a = 1 - (float)frameNumber / (float)FadeInTimeInFrames;
                sprite.color = editColor;
                frameNumber -= 1;
                if (frameNumber <= 0 && CurtainStartsFadeOutEvent != null)
                {
                    CurtainStartsFadeOutEvent();
                }
                break;
        }
    }

    void OnPrepareLevel(int levelNumber)
    {
        state = CurtainState.FadingOut;
        frameNumber = FadeOutTimeInFrames;
    }

    void OnLevelEnd()
    {
        state = CurtainState.WaitingForFadeIn;
        frameNumber = WaitTimeInFramesBeforeFadeIn;
    }

}
