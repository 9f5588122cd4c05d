/*
 * Controls a placed sticker: dragging moves it to the pointer, a plain click cycles its scale, and
 * moving onto it while Draw's eraser effect is active deletes it.
 */
using DG.Tweening;
using UnityEngine;

public class StickerControl : MonoBehaviour
{
    GameObject draw;
    private bool isDrag;
    void Start()
    {
        // The Draw object must exist at this path when the sticker starts.
        draw = GameObject.Find("Canvas/draw");
    }

    public void OnDrag()
    {
        // The flag lets OnClick ignore the click that ends a drag.
        isDrag = true;
        transform.position = Camera.main.ScreenToWorldPoint(Input.mousePosition + new Vector3(0, 0, 100));
    }

    public void OnClick()
    {
        if (isDrag)//过滤拖拽产生的鼠标点击
        {
            isDrag = false;
            return;
        }
        // Scale cycles 1 → 1.5 → 2 → 0.75 → 1.
        float scale = transform.localScale.x;
        if (scale < 0.8f) transform.localScale = Vector3.one;
        else if(scale < 1.3f) transform.localScale = Vector3.one * 1.5f;
        else if(scale < 1.8f) transform.localScale = Vector3.one*2f;
        else transform.localScale = Vector3.one * 0.75f;
    }

    public void OnPointEnter()
    {
        if (draw.GetComponent<Draw>().eraserVFX.activeSelf)
        {
            // Removing it from lines keeps undo from targeting it; destroying after 0.5 s lets the
            // 0.3 s shrink finish.
            draw.GetComponent<Draw>().lines.Remove(transform.gameObject);

            AudioManager.instance.PlayShortClip("erase_sticker");

            transform.DOScale(Vector3.zero, 0.3f);
            Destroy(transform.gameObject, 0.5f);
        }
    }
}
