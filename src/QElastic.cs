/*
 * Loops a squash and stretch forever from Start: 0.97×1.03, then 1.03×0.97 over 0.4 s each, then
 * back to normal in 0.2 s; SetLoops(-1) repeats without end.
 */
using DG.Tweening;
using UnityEngine;

public class QElastic : MonoBehaviour
{
    private void Start()
    {
        Sequence sequence = DOTween.Sequence();
        sequence.Append(transform.DOScale(new Vector3(0.97f, 1.03f, 1f), 0.4f));
        sequence.Append(transform.DOScale(new Vector3(1.03f, 0.97f, 1f), 0.4f));
        sequence.Append(transform.DOScale(Vector3.one, 0.2f));
        sequence.SetLoops(-1);
    }
}
