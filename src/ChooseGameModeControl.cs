/*
 * After waitTime seconds, scales each child of this object to full size with a bouncing ease. The
 * children start one every 0.25 s in child order, and each tween lasts 0.5 s.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

public class ChooseGameModeControl : MonoBehaviour
{
    [SerializeField] private float waitTime = 1.5f;

    void Start()
    {
        StartCoroutine("ShowGameModes");

    }

    IEnumerator ShowGameModes()
    {
        yield return new WaitForSeconds(waitTime);
        for (int i = 0; i < transform.childCount; i++)
        {
            transform.GetChild(i).DOScale(Vector3.one,0.5f).SetEase(Ease.OutBounce);
            yield return new WaitForSeconds(0.25f);
        }
    }

}
