/*
 * Makes this object chase a target with DOTween: Start builds one reusable two-second move tween,
 * and Update retargets and restarts it whenever the target has moved.
 */
using UnityEngine;
using DG.Tweening;

public class Follow : MonoBehaviour
{
    public Transform target;
    private Vector3 targetLastPos;

    private Tweener tween;

    void Start()
    {
        // SetAutoKill(false) keeps the tween alive after it completes so Update can restart it.
        tween = transform.DOMove(target.position, 2).SetAutoKill(false);
        targetLastPos = target.position;
    }


    private void Update()
    {
        if (targetLastPos == target.position) return;
        // With true, the start value snaps to the current position, so each restart takes the full
        // two seconds from here.
        tween.ChangeEndValue(target.position, true).Restart();
        targetLastPos = target.position;
    }
}
