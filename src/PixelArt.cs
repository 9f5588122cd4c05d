/*
 * Runs a colour-by-pixel puzzle. It reads the picture named in PlayerPrefs, samples a 10x10 grid
 * of target colours from it, and lets the player paint cells by dragging with the chosen palette
 * colour. Each newly touched cell triggers a full comparison against the stored targets. Once all
 * 100 match, painting stops and a title animation plays before the ChoosePixelArt scene loads.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
public class PixelArt : MonoBehaviour
{
    [SerializeField]
    private RawImage show;
    [SerializeField]
    private Transform pixels;
    [SerializeField]
    private GameObject pixel;
    [SerializeField]
    private Transform btnBase;
    private Collider2D lastCollider2D;
    /// <summary>
    /// Holds one target colour per cell in grid order, so its length must stay widthcount *
    /// heightcount.
    /// </summary>
    private Color[] imgColors = new Color[100];
    private Color pixelColor = Draw.HexToColor(0x32c832);
    private int widthcount = 10;
    private int heightcount = 10;
    private bool isSuccess;
    [SerializeField]
    private GameObject success;
    [SerializeField]
    private RectTransform title;

    private void Start()
    {
        
        AdManager.instance.setBannerVisibility(false);
        
        transform.localScale = new Vector3
            (0.5625f / Screen.height * Screen.width, 1, 1);
        show.texture = Resources.Load<Texture>("Sprite/pixel_art/" +
            PlayerPrefs.GetString("nowPixelImageName"));
        CreatePixelArr();
    }

    private void CreatePixelArr()
    {
        pixels.GetComponent<GridLayoutGroup>().constraintCount = widthcount;
        for (int i = 0; i < widthcount * heightcount; i++)
        {
            GameObject Go = Instantiate(pixel, pixels.transform);
            Go.name = i.ToString();
        }

        Texture2D tex = show.texture as Texture2D;
        // Sampling starts half a cell in and steps a full cell, hitting cell centres: a
        // 200-pixel-tall texture is read at rows 10, 30, ... 190.
        int oneHeight = tex.height / (heightcount * 2);
        for (int i = oneHeight, row = 0; i < tex.height; i+= tex.height / heightcount, row++)
        {
            int oneWidth = tex.width / (widthcount*2);
            for (int j = oneWidth, column = 0; j < tex.width; j += tex.width / widthcount, column++)
            {
                // Texture rows start at the bottom but the grid fills from the top, so sampled
                // row number row goes to grid row 9 - row.
                pixels.GetChild(column + (heightcount -1 - row) * widthcount).GetChild(0).GetComponent<Image>().color = tex.GetPixel(j, i);
                // imgColors is what CheckIfSuccess compares against, and the child image tinted
                // above is what ShowHelp reveals.
                imgColors[column + (heightcount - 1 - row) * widthcount] = tex.GetPixel(j, i);
            }
        }
    }

    public void ChangeColor()
    {
        GameObject Go = EventSystem.current.currentSelectedGameObject;
        btnBase.position = Go.transform.position;
        pixelColor = Go.GetComponent<Image>().color;
    }

    public void ShowHelp()
    {
        // Reveals the target colours by turning on each cell's first child, tinted in
        // CreatePixelArr.
        for(int i = 0; i < widthcount*heightcount; i++)
        {
            pixels.GetChild(i).GetChild(0).gameObject.SetActive(true);
        }
    }


    void Update()
    {
        if (Input.GetMouseButton(0) && !isSuccess)
        {
            RaycastHit2D ray = Physics2D.Raycast(Camera.main.ScreenToWorldPoint(Input.mousePosition), Vector2.zero);
            if (ray && ray.collider.tag == "pixel")
            {
                // Remembering the last collider stops a held pointer from repainting and
                // rechecking the same cell every frame. Clearing it off-grid lets a return to that
                // cell paint again.
                if (ray.collider != lastCollider2D)
                {
                    lastCollider2D = ray.collider;
                    ray.collider.GetComponent<Image>().color = pixelColor;
                    CheckIfSuccess();
                }
            }
            else
            {
                lastCollider2D = null;
            }
        }
    }

    private void CheckIfSuccess()
    {
        for (int i =0; i < widthcount*heightcount;i++)
        {
            // Checks the cell's own Image, the one Update paints, not the hint child.
            if(pixels.GetChild(i).GetComponent<Image>().color != imgColors[i])
            {
                return;
            }
        }
        ShowSuccess();
    }

    private void ShowSuccess()
    {
        AudioManager.instance.PlayShortClip("success");
        isSuccess = true;
        success.SetActive(true);
        // The title starts above y = 270 by half its height, bounces to the centre in 1 s, holds 1
        // s, then drops to the mirrored spot below in 0.5 s before the callback runs.
        title.localPosition = new Vector3(0, 270 + title.rect.height/2, 0);
        Sequence sq = DOTween.Sequence();
        sq.Append(title.DOLocalMove(Vector3.zero, 1).SetEase(Ease.OutBounce));
        sq.AppendInterval(1);
        sq.Append(title.DOLocalMove(new Vector3(0, -270 - title.rect.height / 2, 0), 0.5f).SetEase(Ease.InBack));
        sq.AppendCallback(()=> {
            AdManager.instance.setBannerVisibility(true);
            AdManager.instance.gamePause(Settings.GAME_PASS, "success");
            SceneManager.LoadScene("ChoosePixelArt");
        });
    }
}
