/*
 * At start, picks one of two layouts from LoadingControl.IsIphoneX(). One insets the backgrounds
 * 75 units per side, shows the side objects and shifts both UI groups 80 units inward. The other
 * resets all of these.
 */
using UnityEngine;

public class SetIphonex : MonoBehaviour
{
    [SerializeField]
    private GameObject right;
    [SerializeField]
    private GameObject left;
    [SerializeField]
    private GameObject rightUI;
    [SerializeField]
    private GameObject leftUI;
    [SerializeField]
    private GameObject[] bg;

    private void Start()
    {
        if (LoadingControl.IsIphoneX())
        {
            foreach (var b in bg)
            {
                b.GetComponent<RectTransform>().SetRight(75);
                b.GetComponent<RectTransform>().SetLeft(75);
            }
            right.SetActive(true);
            left.SetActive(true);

            // The Vector3 converts to the Vector2 anchoredPosition, dropping z; -80 moves the
            // right group left and +80 moves the left group right.
            rightUI.GetComponent<RectTransform>().anchoredPosition = new Vector3(-80,0,0);
            leftUI.GetComponent<RectTransform>().anchoredPosition = new Vector3(80, 0, 0);
        }
        else
        {
            foreach (var b in bg)
            {
                b.GetComponent<RectTransform>().SetRight(0);
                b.GetComponent<RectTransform>().SetLeft(0);
            }
            right.SetActive(false);
            left.SetActive(false);

            rightUI.GetComponent<RectTransform>().anchoredPosition = new Vector3(0, 0, 0);
            leftUI.GetComponent<RectTransform>().anchoredPosition = new Vector3(0, 0, 0);
        }
    }

}
