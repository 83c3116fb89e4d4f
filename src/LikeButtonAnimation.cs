using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class LikeButtonAnimation : MonoBehaviour
{

    Tweener tweener;
    bool paused = false;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    void Awake()
    {
        StartCoroutine(AnimateLike());
    }
    
    /// <summary>
    /// Shakes once after a 1.5 second pause and schedules the next cycle when it completes. Setting
    /// paused stops the chain at the next check.
    /// </summary>
    public IEnumerator AnimateLike()
    {
        yield return new WaitForSeconds(1.5f);

        if (!paused)
        {
            tweener = transform.DOShakePosition(0.6f, 6, 20).OnComplete(() =>
            {
                StartCoroutine(AnimateLike());
            });
        }
    }

    public void PauseAnimation()
    {
        paused = true;

        if(tweener != null)
        {
            tweener.Pause();
        }
    }

    /// <summary>
    /// After a pause, restarts the cycle only if a shake has already been created; a cycle still waiting
    /// from before the pause is stopped, so only one runs.
    /// </summary>
    public void ResumeAnimation()
    {
        if (!paused)
            return;
        paused = false;

        if(tweener != null)
        {
            StopAllCoroutines();
            StartCoroutine(AnimateLike());
        }
    }
   
}
