/*
 * Plays a press animation that shrinks to 0.8 over 0.3 s and grows back over 0.3 s, ignoring
 * further calls until the final callback clears isPlaying.
 */
using DG.Tweening;
using UnityEngine;

public class BtnScaleAni : MonoBehaviour
{
    private bool isPlaying = false;

    public void BtnAni_Scale()
    {
        if (!isPlaying)
        {
            isPlaying = true;
            Sequence sequence = DOTween.Sequence();
            sequence.Append(transform.DOScale(new Vector3(0.8f, 0.8f, 1f), 0.3f));
            sequence.Append(transform.DOScale(Vector3.one, 0.3f));
            sequence.AppendCallback(()=> { isPlaying = false; });
        }
    }
}
