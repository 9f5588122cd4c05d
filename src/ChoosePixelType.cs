/*
 * Builds a horizontally paged picker with one button per sprite under Resources/Sprite/pixel_art.
 * A pressed button's sprite name is saved in PlayerPrefs, then the LoadScene component on this
 * object opens the PixelArt scene, whose Start loads that same name.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
public class ChoosePixelType : MonoBehaviour
{
    [SerializeField]
    private GameObject onePage;
    [SerializeField]
    private Transform content;
    private void Awake()
    {
        CreatePage();
    }

    public void CreatePage()
    {
        // Slots per page are the children of the page template's first child.
        int cellCount = onePage.transform.GetChild(0).childCount;
        float cellWidth = 540f * Screen.width / Screen.height;
        Sprite[] sprites = Resources.LoadAll<Sprite>("Sprite/pixel_art");
        int spriteCount = sprites.Length;
        // Page count is a rounded-up division: 23 sprites with 9 slots gives 2 + 1 = 3 pages, so
        // content is three cells wide.
        content.GetComponent<RectTransform>().sizeDelta = new Vector2(cellWidth *
            (spriteCount / cellCount +  (spriteCount % cellCount == 0 ? 0 : 1)), 540);
        content.GetComponent<GridLayoutGroup>().cellSize = new Vector2(cellWidth, 540);
        for (int i = 0; i < spriteCount / cellCount + (spriteCount % cellCount == 0 ? 0 : 1); i++)
        {
            GameObject Go = Instantiate(onePage, content);
            Transform cell = Go.transform.GetChild(0);
            // The horizontal scale is 1 on a 1920x1080 screen (0.5625 * 1920 / 1080).
            cell.localScale = new Vector3(0.5625f / Screen.height * Screen.width, 1, 1);
            Go.name = i.ToString();
            for (int j = 0; j < cell.childCount; j++)
            {
                cell.GetChild(j).GetComponent<Button>().onClick.AddListener(StartDraw);
                // Slots past the last sprite on the final page are hidden rather than removed.
                if (i * cellCount + j < spriteCount)
                {
                    cell.GetChild(j).GetComponent<Image>().sprite = sprites[i * cellCount + j];
                }
                else
                {
                    cell.GetChild(j).gameObject.SetActive(false);
                }
            }
        }
    }

    private void StartDraw()
    {
        AudioManager.instance.PlayShortClip("clic_bling");
        GameObject Go = EventSystem.current.currentSelectedGameObject;
        PlayerPrefs.SetString("nowPixelImageName", 
            Go.transform.GetComponent<Image>().sprite.name);
        GetComponent<LoadScene>().LoadSceneByName("PixelArt");
    }
}
