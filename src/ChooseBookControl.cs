/*
 * Builds a horizontally paged picture picker for the book chosen in PlayerPrefs "BookType". It
 * loads every sprite of that book from Resources, clones the page template once per page, fills
 * each slot with a sprite and hides leftover slots. For each filled slot, it overlays a previously
 * saved screenshot of that picture when one exists on disk. Tapping a slot stores the sprite name
 * and loads the Draw scene.
 */
using System.Collections;
using System.Collections.Generic;
using EasyUI.Toast;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class ChooseBookControl : MonoBehaviour
{
    [SerializeField]
    private GameObject onePage;
    [SerializeField]
    private Transform content;
    /// <summary>
    /// Indexed by BookType, so stored types must stay in the range 0–4.
    /// </summary>
    private string[] booksName = {
        "frog" ,"cloth" ,"scatter" ,"makeup" ,"free"
    };

    void Awake()
    {
        CreatePage();
    }

    public void CreatePage()
    {
        // Slots per page are the children of the template's first child, and every clone shares
        // that layout.
        int perCnt = onePage.transform.GetChild(0).childCount;
        int bookType = PlayerPrefs.GetInt("BookType");
        // Page width in a 540-unit-tall space matching the screen aspect; for example, 1920×1080
        // gives 960.
        float width = (540.0f * Screen.width) / Screen.height;
        Sprite[] imageList = Resources.LoadAll<Sprite>("Sprite/colecciones/" + booksName[bookType]);
        int totalCnt = imageList.Length;
        // The page count is the ceiling of totalCnt/perCnt: 13 sprites at 6 per page gives 2 + 1 =
        // 3 pages, so the content is 3×960 wide.
        content.GetComponent<RectTransform>().sizeDelta = new Vector2(width * ((totalCnt / perCnt) + ((totalCnt % perCnt == 0) ? 0 : 1)), 540);
        content.GetComponent<GridLayoutGroup>().cellSize = new Vector2(width, 540);

        for (int i = 0; i < (totalCnt / perCnt) + ((totalCnt % perCnt == 0) ? 0 : 1); ++i)
        {
            GameObject pg = Instantiate(onePage, content);

            Transform page = pg.transform.GetChild(0);
            // 0.5625 is 9/16, so the page keeps scale 1 on a 16:9 screen and stretches
            // horizontally on wider ones (2340×1080 gives about 1.22).
            page.localScale = new Vector3((0.5625f / Screen.height) * Screen.width, 1, 1);
            pg.name = i.ToString();
            for (int j = 0; j < page.childCount; ++j)
            {
                page.GetChild(j).GetComponent<Button>().onClick.AddListener(StartDraw);
                if (i * perCnt + j < totalCnt)
                {
                    page.GetChild(j).GetChild(0).GetChild(0).GetComponent<Image>().sprite = imageList[i * perCnt + j];
                    // Started by method name, so each filled slot checks the disk for its own
                    // saved image.
                    StartCoroutine("ChangeSaveImg", page.GetChild(j));
                }
                else
                {
                    page.GetChild(j).gameObject.SetActive(false);
                }
            }
        }
    }

    IEnumerator ChangeSaveImg(Transform nowImg)
    {
        // Saved pictures are matched by sprite name under persistentDataPath/Screenshot.
        string filePath = Application.persistentDataPath + "/Screenshot/" + nowImg.GetChild(0).GetChild(0).GetComponent<Image>().sprite.name + ".png";
        string folderPath = Application.persistentDataPath + "/Screenshot";

        if (!System.IO.Directory.Exists(folderPath))
        {
            System.IO.Directory.CreateDirectory(folderPath);
        }

        if (System.IO.File.Exists(filePath))
        {
            var tex = new Texture2D((540 * Screen.width) / Screen.height, 540);
            // LoadImage replaces the placeholder size with the PNG's own dimensions; on failure
            // the overlay stays hidden.
            if (tex.LoadImage(System.IO.File.ReadAllBytes(filePath)))
            {
                nowImg.GetChild(0).GetChild(1).GetComponent<RawImage>().texture = tex;
                nowImg.GetChild(0).GetChild(1).gameObject.SetActive(true);
            }
            else
            {
                Debug.Log("Load Error");
            }
        }
        yield return null;
    }

    void StartDraw()
    {
        AudioManager.instance.PlayShortClip("clic_bling");
        // Identifies the tapped slot from the event system's current selection, because every slot
        // button shares this one listener.
        GameObject clicked = EventSystem.current.currentSelectedGameObject;
        PlayerPrefs.SetString("nowBaseImageName", clicked.transform.GetChild(0).GetChild(0).GetComponent<Image>().sprite.name);
        gameObject.GetComponent<LoadScene>().LoadSceneByName("Draw");
    }
}
