/*
 * Makes the Image on this object ignore clicks wherever its pixel alpha is below 0.5.
 */
using UnityEngine;

public class AlphaEventSet : MonoBehaviour
{
    private void Start()
    {
        GetComponent<UnityEngine.UI.Image>().alphaHitTestMinimumThreshold = 0.5f;
    }
}
