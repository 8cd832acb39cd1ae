/*
 * After a one-second wait, builds a DOTween sequence on cube that moves, rotates and recolors it,
 * then plays it back and forth forever.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class Sequences : MonoBehaviour 
{

	public Transform cube;
    public float duration = 4;

	IEnumerator Start ()
    {
        yield return new WaitForSeconds(1);

        Sequence s = DOTween.Sequence();
        s.Append(cube.DOMoveX(6, duration).SetRelative().SetEase(Ease.InOutQuad));
        // Inserted at 0, so it runs alongside the move; two Yoyo loops of half the duration turn
        // out and back within the move's time.
        s.Insert(0, cube.DORotate(new Vector3(0, 45, 0), duration / 2).SetEase(Ease.InQuad).SetLoops(2, LoopType.Yoyo));
        // Starts halfway through and ends with the move.
        s.Insert(duration / 2, cube.GetComponent<Renderer>().material.DOColor(Color.yellow, duration / 2));
        // Yoyo looping plays the whole sequence forward, then in reverse, endlessly.
        s.SetLoops(-1, LoopType.Yoyo);
	}
}
