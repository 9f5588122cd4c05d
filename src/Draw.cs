/*
 * Runs a drawing screen where a press on the canvas either places a sticker under the pointer or
 * starts a new LineRenderer stroke. Update keeps extending that stroke while the left button is
 * held over this object's collider. Every stroke and sticker is pushed onto lines, so undo pops
 * the newest and restart destroys them all. Choosing a brush width, colour or sticker sets the
 * shared linewidth, lineColor, isColoringLine and nowSticker fields that the next press reads.
 * Restart, sticker and screenshot panels scale in and out with DOTween, and a screenshot saved for
 * the current picture is reloaded into lastImg at start.
 */
using System.Collections;
using System.Collections.Generic;
using System.IO;
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class Draw : MonoBehaviour
{
    /// <summary>
    /// Shows the saved screenshot of the current picture; ChangeLastImg fills it and DeleteSave
    /// clears it.
    /// </summary>
    [SerializeField] RawImage lastImg;
    /// <summary>
    /// Prefab cloned once per stroke; it must carry a LineRenderer.
    /// </summary>
    [SerializeField] GameObject line;
    /// <summary>
    /// Particle prefab spawned where a stroke ends, tinted with lineColor.
    /// </summary>
    [SerializeField] GameObject starts;
    /// <summary>
    /// Picture being coloured; stickers are parented to it, and its sprite name is used when saving
    /// a screenshot.
    /// </summary>
    [SerializeField] GameObject baseImg;
    /// <summary>
    /// Cycles 1 → 3 → 6 → 1 in ChangeLineSize.
    /// </summary>
    private float linewidth = 1;
    public Color lineColor = Color.green;
    /// <summary>
    /// Sorting order for the next stroke, raised after each one so newer strokes render above older
    /// ones.
    /// </summary>
    private int count = 1;
    /// <summary>
    /// Undo stack of strokes and stickers in creation order; StickerControl also removes erased
    /// stickers from it.
    /// </summary>
    public List<GameObject> lines;
    /// <summary>
    /// Stroke being drawn, or null between strokes.
    /// </summary>
    private GameObject nowline;
    /// <summary>
    /// Screen position of the last point appended to nowline.
    /// </summary>
    private Vector3 oldMousePos = Vector3.zero;
    /// <summary>
    /// When true, new strokes get the ColoringLine coroutine instead of a fixed colour.
    /// </summary>
    private bool isColoringLine = false;

    [SerializeField] GameObject eraser;
    [SerializeField] GameObject backOneStepBtn;//撤銷按鈕
    [SerializeField] public GameObject eraserVFX;//橡皮特效
    #region 筆刷設置
    /// <summary>
    /// Index of the visible brush block: 0, 1 and 2 match widths 1, 3 and 6.
    /// </summary>
    private int showBrushType = 0;
    [SerializeField] GameObject content;
    [SerializeField] GameObject[] brushsPre;   //0實色筆刷 1漸變筆刷 2多彩筆刷 3實色選中框 4漸變色選中框 5多彩色選中框 
    /// <summary>
    /// Three blocks of 25 (a frame followed by 24 colour buttons), making 75 entries, with the
    /// eraser appended at index 75.
    /// </summary>
    private List<GameObject> brushs = new List<GameObject>();
    /// <summary>
    /// 24-colour palette; button i in each block gets colors[i - 1], and ColoringLine picks from it
    /// at random.
    /// </summary>
    public static List<Color> colors;
    #endregion

    #region 重新開始
    [SerializeField] GameObject restart_mask;
    #endregion

    #region 畫貼
    [SerializeField] Transform sticker_type_btn_mask;
    private int _stickerType;
    /// <summary>
    /// Setting it shows only the sticker buttons of that category, so it must only be set after
    /// CreateStickers has filled all five lists.
    /// </summary>
    private int stickerType
    {
        get => _stickerType;
        set
        {
            _stickerType = value;
            for (int i = 0; i < 5; i++)
            {
                for (int j = 0; j < stickers[i].Count; j++) stickers[i][j].SetActive(i == value);
            }
        }
    }
    [SerializeField] GameObject sticker_mask;
    /// <summary>
    /// Parent for sticker buttons, found under sticker_mask in Start.
    /// </summary>
    private Transform stickerBg;
    [SerializeField] GameObject stickerBtnPrefab;
    [SerializeField] GameObject stickerPrefab;
    /// <summary>
    /// While non-null, a press places this sprite instead of drawing; choosing a brush or colour
    /// clears it.
    /// </summary>
    [HideInInspector] public Sprite nowSticker;
    /// <summary>
    /// One list of sticker buttons per category, five categories.
    /// </summary>
    private List<List<GameObject>> stickers = new List<List<GameObject>>();

    #endregion

    #region 截圖
    [SerializeField] GameObject shot_screen_mask;
    [SerializeField] GameObject showImage;
    [SerializeField] GameObject showImageBG;
    [SerializeField] Camera _camera;
    [SerializeField] Transform saveBtn;
    /// <summary>
    /// Latest capture, kept so the next capture can destroy it and SaveShotScreen can write it.
    /// </summary>
    Texture2D tex;
    #endregion

    /// <summary>
    /// Builds the palette once, before any Start runs; entry order decides which button gets which
    /// colour.
    /// </summary>
    static Draw()
    {
        List<Color> list = new List<Color>();
        list.Add(HexToColor(255));
        list.Add(HexToColor(31998));
        list.Add(HexToColor(49407));
        list.Add(HexToColor(65535));
        list.Add(HexToColor(1168146));
        list.Add(HexToColor(5287936));
        list.Add(HexToColor(16175933));
        list.Add(HexToColor(15773696));
        list.Add(HexToColor(12874308));
        list.Add(HexToColor(10498160));
        list.Add(HexToColor(13395711));
        list.Add(HexToColor(16711935));
        list.Add(HexToColor(2949302));
        list.Add(HexToColor(0));
        list.Add(HexToColor(10855845));
        list.Add(HexToColor(10210814));
        list.Add(HexToColor(11777022));
        list.Add(HexToColor(36798));
        list.Add(HexToColor(1265808));
        list.Add(HexToColor(998510));
        list.Add(HexToColor(5296274));
        list.Add(HexToColor(951882));
        list.Add(HexToColor(16711680));
        list.Add(HexToColor(16776960));
        colors = list;
    }

    /// <summary>
    /// Brushes are built before the undo button is disabled, and stickerBg must be found before
    /// CreateStickers uses it.
    /// </summary>
    private void Start()
    {
        lines = new List<GameObject>();
        CreateBrushs();
        backOneStepBtn.GetComponent<Button>().interactable = false;


        stickerBg = sticker_mask.transform.GetChild(0).GetChild(1);
        CreateStickers();

        string imageName = PlayerPrefs.GetString("nowBaseImageName");
        // Loads Sprite/colecciones/<prefix>/<name>, where prefix is the text before the first
        // underscore, so "a_3" loads Sprite/colecciones/a/a_3.
        baseImg.GetComponent<Image>().sprite = Resources.Load<Sprite>("Sprite" + "/colecciones/" + imageName.Split('_')[0] + "/" + imageName);
        // Width scale is 0.5625 × width / height: a 1920×1080 screen gives 1, and wider screens
        // stretch the picture horizontally.
        baseImg.transform.localScale = new Vector3(0.5625f * UnityEngine.Screen.width / UnityEngine.Screen.height, 1, 1);
        StartCoroutine("ChangeLastImg");
    }

    /// <summary>
    /// Loads &lt;persistentDataPath&gt;/Screenshot/&lt;name&gt;.png into a new texture; LoadImage
    /// resizes it to the PNG's own size, so the 540-high start size only matters before loading.
    /// </summary>
    private IEnumerator ChangeLastImg()
    {
        string imageName = PlayerPrefs.GetString("nowBaseImageName");
        string filename = Application.persistentDataPath + "/Screenshot/" + imageName + ".png";
        // A missing folder only waits one frame; File.Exists is then false and nothing is loaded.
        if (!Directory.Exists(Application.persistentDataPath + "/Screenshot")) yield return null;
        if (File.Exists(filename))
        {
            Texture2D texture = new Texture2D(540 * UnityEngine.Screen.width / UnityEngine.Screen.height, 540);
            if(texture.LoadImage(File.ReadAllBytes(filename)))
            {
                lastImg.texture = texture;
            }
            else
            {
                Debug.Log("Load Error");
            }
        }
        yield return null;
    }

    #region 畫畫
    /// <summary>
    /// Any press enables undo, since either branch adds an entry to lines.
    /// </summary>
    public void OnPointDown()
    {
        AudioManager.instance.PlayShortClip("water");
        backOneStepBtn.GetComponent<Button>().interactable = true;//開啟撤銷按鈕
        if (nowSticker != null)
        {
            GameObject sticker = GameObject.Instantiate(stickerPrefab, baseImg.transform);
            sticker.GetComponent<Image>().sprite= nowSticker;
            // Adding 100 to z makes ScreenToWorldPoint project the pointer 100 units in front of
            // the camera; the sticker keeps its sprite's native size.
            sticker.transform.position = Camera.main.ScreenToWorldPoint(Input.mousePosition + new Vector3(0, 0, 100));
            sticker.GetComponent<RectTransform>().sizeDelta = nowSticker.rect.size;
            lines.Add(sticker);
        }
        else
        {
            oldMousePos = Input.mousePosition;
            // A stroke starts as two identical points at z 90, so it already has one drawable
            // segment before the pointer moves.
            nowline = GameObject.Instantiate(line, transform);
            lines.Add(nowline);
            nowline.GetComponent<LineRenderer>().sortingOrder = count;
            count = count + 1;
            nowline.GetComponent<LineRenderer>().positionCount = 2;
            Vector3 p = Camera.main.ScreenToWorldPoint(Input.mousePosition + new Vector3(0, 0, 100));
            nowline.GetComponent<LineRenderer>().SetPosition(0, new Vector3(p.x, p.y, 90));
            nowline.GetComponent<LineRenderer>().SetPosition(1, new Vector3(p.x, p.y, 90));
            nowline.GetComponent<LineRenderer>().startWidth = linewidth;
            nowline.GetComponent<LineRenderer>().endWidth = linewidth;
            // Random-colour strokes get their colour from the coroutine instead of lineColor.
            if (isColoringLine) StartCoroutine("ColoringLine", nowline);
            else
            {
                nowline.GetComponent<LineRenderer>().startColor = lineColor;
                nowline.GetComponent<LineRenderer>().endColor = lineColor;
            }
        }
    }

    /// <summary>
    /// Ends the stroke: spawns particles at its last point, scaled by 0.1 and raised by 1, and
    /// clears nowline so OnPointStay stops appending.
    /// </summary>
    public void OnPointExit()
    {
        if (nowSticker != null) return;
        Vector3 local = nowline.GetComponent<LineRenderer>().GetPosition(nowline.GetComponent<LineRenderer>().positionCount - 1);
        GameObject g = GameObject.Instantiate(starts);
        g.transform.position = new Vector3(local.x * 0.1f, local.y * 0.1f + 1, 0);
        ParticleSystem.MainModule main = g.GetComponent<ParticleSystem>().main;
        main.startColor = lineColor;
        nowline = null;
    }

    /// <summary>
    /// Once the pointer has moved more than 1 pixel, appends about one point per pixel between the
    /// old and new positions; for distance 3, i = 0, 1, 2 gives fractions 1/3, 2/3 and 1, ending
    /// exactly at the pointer.
    /// </summary>
    public void OnPointStay()
    {
        if (nowSticker != null) return;
        float distance = Vector3.Distance(oldMousePos, Input.mousePosition);
        if (distance > 1 && nowline != null)
        {
            Vector3 p1 = Camera.main.ScreenToWorldPoint(oldMousePos + new Vector3(0, 0, 100));
            Vector3 p2 = Camera.main.ScreenToWorldPoint(Input.mousePosition + new Vector3(0, 0, 100));
            // A white line counts as the eraser; its effect follows the pointer, and
            // StickerControl checks whether that effect is active.
            if(lineColor == Color.white)//橡皮的位置
            {
                eraserVFX.transform.position = new Vector3(p2.x * 0.1f, p2.y * 0.1f + 1, 0);
                eraserVFX.SetActive(true);
            }
            for (int i = 0; i < distance; i++)
            {
                nowline.GetComponent<LineRenderer>().positionCount = nowline.GetComponent<LineRenderer>().positionCount + 1;
                nowline.GetComponent<LineRenderer>().SetPosition(nowline.GetComponent<LineRenderer>().positionCount - 1, new Vector3((p2.x - p1.x) * (i + 1) / distance + p1.x, (p2.y - p1.y) * (i + 1) / distance + p1.y, 90));
            }
            oldMousePos = Input.mousePosition;
        }
        else eraserVFX.SetActive(false);
    }
    /// <summary>
    /// A raycast with a zero direction hits only colliders under the pointer, so drawing continues
    /// only while the pointer stays over this object.
    /// </summary>
    private void Update()
    {
        if (Input.GetMouseButton(0))
        {
            RaycastHit2D hit = Physics2D.Raycast(Camera.main.ScreenToWorldPoint(Input.mousePosition), Vector2.zero);
            if (hit && hit.collider.gameObject == this.gameObject) OnPointStay();
        }
    }
    public void PauseEraserVFX()
    {
        eraserVFX.SetActive(false);
    }
    /// <summary>
    /// Removes the newest stroke or sticker. The undo button stays enabled while any child remains
    /// under baseImg, where stickers live.
    /// </summary>
    public void DeleteOneStep()//撤銷
    {
        if (lines.Count >= 1)
        {
            Destroy(lines[lines.Count - 1]);
            lines.RemoveAt(lines.Count - 1);
        }
        if (lines.Count == 0 && baseImg.transform.childCount == 0)
        {
            backOneStepBtn.GetComponent<Button>().interactable = false;
        }

    }
    #endregion

    #region 切換筆刷
    //切換筆刷粗細----------------------------------------------
    IEnumerator ColoringLine(GameObject obj)
    {
        while (true)
        {
            if (obj == null) break;
            obj.GetComponent<LineRenderer>().startColor = colors[UnityEngine.Random.Range(0, colors.Count)];
            obj.GetComponent<LineRenderer>().endColor = obj.GetComponent<LineRenderer>().startColor;
            yield return new WaitForSeconds(0.5f);
        }
    }
    /// <summary>
    /// Leaves sticker mode and cycles the width, with thresholds of 1.1 and 3.1 to tolerate float
    /// error. Then only block showBrushType of the first 75 entries is shown; the eraser at index
    /// 75 is not touched.
    /// </summary>
    public void ChangeLineSize()
    {
        nowSticker = null;
        if (linewidth <=1.1f)
        {
            linewidth = 3;
            showBrushType = 1;
        }
        else if (linewidth <= 3.1f)
        {
            linewidth = 6;
            showBrushType = 2;
        }
        else
        {
            linewidth = 1f;
            showBrushType = 0;
        }
        for(int i = 0; i < 3; i++)
        {
            for(int j = 0; j < 25; j++)
            {
                brushs[i * 25 + j].SetActive(showBrushType == i);
            }
        }

    }
    /// <summary>
    /// Takes the colour of the selected UI object's Image, without changing isColoringLine.
    /// </summary>
    public void ChangLineColor()
    {
        GameObject curbtn = EventSystem.current.currentSelectedGameObject;
        lineColor = curbtn.GetComponent<Image>().color;
    }

    /// <summary>
    /// For each block j, clones frame brushsPre[3 + j] and then 24 buttons from brushsPre[j],
    /// tinted colors[0] to colors[23]. The coloured Image is child 0 for blocks 0 and 1 and child 1
    /// for block 2. Only block 0 starts visible.
    /// </summary>
    private void CreateBrushs()
    {
        for (int j = 0; j < 3; j++)
        {
            GameObject b = GameObject.Instantiate(brushsPre[3+j], content.transform);
            b.transform.GetChild(0).GetComponent<Button>().onClick.AddListener(ChangeColor);
            b.SetActive(j < 1);
            brushs.Add(b);
        
            for (int i = 1; i < 25; i++)
            {
                GameObject obj = GameObject.Instantiate(brushsPre[j], content.transform);
                if (j < 2)
                {
                    obj.transform.GetChild(0).GetComponent<Image>().color = colors[i - 1];
                    obj.transform.GetChild(0).GetComponent<Button>().onClick.AddListener(ChangeColor);
                }
                else
                {
                    obj.transform.GetChild(1).GetComponent<Image>().color = colors[i - 1];
                    obj.transform.GetChild(1).GetComponent<Button>().onClick.AddListener(ChangeColor);
                }
                obj.SetActive(j < 1);
                brushs.Add(obj);
            }
        }
        // k runs through 5, 30 and 55, so the sixth entry of each block starts at x = -40, the
        // offset ChangeColor uses to mark a selection.
        for (int k = 5; k < brushs.Count; k += 25)
        {
            for (int i = 0; i < brushs[k].transform.childCount; i++)
            {
                brushs[k].transform.GetChild(i).GetComponent<RectTransform>().SetLocalPositonX(-40);
            }
        }
        // The eraser is appended last so ChangeColor can recognise it as index brushs.Count - 1.
        brushs.Add(eraser);
    }

    #region 顏色
    /// <summary>
    /// The low byte gives red, the middle byte green and the value divided by 65536 gives blue.
    /// Alpha is always 1.
    /// </summary>
    public static Color HexToColor(int hex)
    {
        // For example, 66051 gives red 3, green 515 / 256 = 2 and blue 1, each divided by 255.
        return new Color((hex % 256) / 255f, (hex % (256 * 256)) / 256 / 255f, (hex / (256 * 256)) / 255f, 1f);
    }
    #endregion

    /// <summary>
    /// A button whose parent name starts with "severalColor" before the first underscore turns on
    /// random colours; any other takes its Image colour. The children of every entry except the
    /// clicked one move to x = -70.
    /// </summary>
    public void ChangeColor()
    {
        nowSticker = null;
        GameObject curbtn = EventSystem.current.currentSelectedGameObject;
        if (curbtn.transform.parent.name.Split('_')[0] == "severalColor")
        {
            isColoringLine = true;
        }
        else
        {
            isColoringLine = false;
            lineColor = curbtn.GetComponent<Image>().color;
        }
        //移动缩放
        int index = -1;
        for (int i = 0; i < brushs.Count; i++)
        {
            if (brushs[i] == curbtn.transform.parent.gameObject)
            {
                index = i;
            }
            else
            {
                for (int j = 0; j < brushs[i].transform.childCount; j++)
                {
                    brushs[i].transform.GetChild(j).GetComponent<RectTransform>().SetLocalPositonX(-70);
                }
            }
        }
        // The same column is marked in all three blocks: clicked index 32 gives 32 % 25 = 7, so
        // entries 7, 32 and 57 move to -40 and the choice survives a width change. The eraser only
        // moves its first child.
        if (index != brushs.Count - 1)//点击的是橡皮之外的按钮
        {
            for (int j = index % 25; j < brushs.Count - 1; j += 25)
            {
                for (int i = 0; i < brushs[j].transform.childCount; i++)
                {
                    brushs[j].transform.GetChild(i).GetComponent<RectTransform>().SetLocalPositonX(-40);
                }
            }
        }
        else
        {
            brushs[index].transform.GetChild(0).GetComponent<RectTransform>().SetLocalPositonX(-40);
        }

    }
    #endregion

    #region 删除所有
    /// <summary>
    /// Pops the panel from zero to full scale over 1 s with an overshoot.
    /// </summary>
    public void ShowRestartMask()
    {
        restart_mask.SetActive(true);
        restart_mask.transform.GetChild(0).localScale = Vector3.zero;
        restart_mask.transform.GetChild(0).DOScale(Vector3.one, 1).SetEase(Ease.OutBack);
    }
    /// <summary>
    /// OnKill runs when the 0.5 s shrink completes or is killed, and it deactivates the panel and
    /// restores its scale so the next Show starts from scale one.
    /// </summary>
    public void HideRestartMask()
    {
        restart_mask.transform.GetChild(0).DOScale(Vector3.zero, 0.5f).SetEase(Ease.InBack).OnKill(
            () =>
            {
                restart_mask.SetActive(false);
                restart_mask.transform.GetChild(0).localScale = Vector3.one;
            });
    }
    /// <summary>
    /// Destroys every stroke and sticker, clears lastImg, deletes the saved PNG of the current
    /// picture and then closes the panel.
    /// </summary>
    public void DeleteSave()
    {
        lastImg.texture = null;
        foreach (GameObject obj in lines)
        {
            Destroy(obj);

        }
        lines.Clear();
        string imageName = PlayerPrefs.GetString("nowBaseImageName");
        string filename = Application.persistentDataPath + "/Screenshot/" + imageName + ".png";
        if (Directory.Exists(Application.persistentDataPath + "/Screenshot") && File.Exists(filename))
        {
            File.Delete(filename);
        }
        HideRestartMask();
    }
    #endregion

    #region 創建畫貼
    /// <summary>
    /// Reports the event to AdManager before opening the panel.
    /// </summary>
    public void ShowStickerMask()
    {
        AdManager.instance.gamePause(Settings.GAME_PASS, "showStick");
        sticker_mask.SetActive(true);
        sticker_mask.transform.GetChild(0).localScale = Vector3.zero;
        sticker_mask.transform.GetChild(0).DOScale(Vector3.one, 1).SetEase(Ease.OutBack);
    }
    public void HideStickerMask()
    {
        sticker_mask.transform.GetChild(0).DOScale(Vector3.zero, 0.5f).SetEase(Ease.InBack).OnKill(
            () =>
            {
                sticker_mask.SetActive(false);
                sticker_mask.transform.GetChild(0).localScale = Vector3.one;
            });
    }
    /// <summary>
    /// Moves the highlight onto the clicked button, resets its scale and centre, then switches the
    /// visible sticker category.
    /// </summary>
    public void ChangeStickerType(int value)
    {
        GameObject curBtn = EventSystem.current.currentSelectedGameObject;
        //移动
        sticker_type_btn_mask.SetParent(curBtn.transform);
        sticker_type_btn_mask.localScale = Vector3.one;
        sticker_type_btn_mask.localPosition = Vector3.zero;
        //变化类型
        stickerType = value;
    }
    /// <summary>
    /// One button per sprite found in Resources under sellos_color/col_0 to col_4; only the current
    /// category, 0 at start, is visible.
    /// </summary>
    private void CreateStickers()
    {
        for (int i = 0; i < 5; i++)
        {
            stickers.Add(new List<GameObject>());
            Sprite[] sprites = Resources.LoadAll<Sprite>("Sprite/sellos_color/col_" + i);
            foreach (Sprite sprite in sprites)
            {
                GameObject go = GameObject.Instantiate(stickerBtnPrefab, stickerBg);
                go.GetComponent<Image>().sprite = sprite;
                go.GetComponent<Button>().onClick.AddListener(OnStickerBtnClick);
                stickers[i].Add(go);
                go.SetActive(stickerType == i);
            }
        }
    }

    /// <summary>
    /// Moves every brush child to -70 so no brush looks selected, then enters sticker mode with the
    /// clicked sprite.
    /// </summary>
    private void OnStickerBtnClick()
    {
        //重置画笔位置
        for (int i = 0; i < brushs.Count; i++)
        {
            for (int j = 0; j < brushs[i].transform.childCount; j++)
            {
                brushs[i].transform.GetChild(j).GetComponent<RectTransform>().SetLocalPositonX(-70);
            }
        }
        //选择当前图片
        GameObject go = EventSystem.current.currentSelectedGameObject;
        nowSticker = go.GetComponent<Image>().sprite;
        //关闭遮罩
        HideStickerMask();
    }

    #endregion

    #region 截图
    /// <summary>
    /// Re-enables saving and hides the saved marker. The capture is 540 high and its width is
    /// scaled by the aspect ratio and truncated, so 1920×1080 gives 960×540.
    /// </summary>
    public void ShowShotScreenMask()
    {
        AdManager.instance.gamePause(Settings.GAME_PASS, "showShot");
        saveBtn.GetComponent<Button>().interactable = true;
        saveBtn.GetChild(0).GetComponent<Image>().enabled = false;
        float scrw = UnityEngine.Screen.width;
        float scrh = UnityEngine.Screen.height;
        float picw = (int)(540f * scrw / scrh);
        float pich = 540f;


        //截屏
        // The last snapshot's texture and sprite are released before the new one replaces them.
        if (tex != null)
        {
            Destroy(tex);
            Destroy(showImage.transform.GetChild(0).GetComponent<Image>().sprite);
        }
        // PrintScreen renders _camera into a texture of that size.
        tex = shot_screen_mask.GetComponent<PrintScreen>().CaptureCamera(_camera, new Rect(0,0, picw,pich));
        Sprite s = Sprite.Create(tex,new Rect(0,0, picw,pich), Vector2.zero);

        //显示遮罩
        shot_screen_mask.SetActive(true);
        shot_screen_mask.transform.GetChild(0).localScale = Vector3.zero;
        shot_screen_mask.transform.GetChild(0).DOScale(Vector3.one, 1).SetEase(Ease.OutBack);

        showImage.transform.GetChild(0).GetComponent<Image>().sprite = s;
        // Uses the same aspect scaling as baseImg in Start.
        showImage.GetComponent<RectTransform>().localScale = new Vector3(0.5625f * UnityEngine.Screen.width / UnityEngine.Screen.height, 1, 1);
        showImageBG.GetComponent<RectTransform>().localScale = new Vector3(0.5625f * UnityEngine.Screen.width / UnityEngine.Screen.height, 1, 1);

    }
    /// <summary>
    /// Writes the capture once, then disables the button and shows its marker until the next
    /// ShowShotScreenMask.
    /// </summary>
    public void SaveShotScreen()
    {
        if (tex != null)
        {
            shot_screen_mask.GetComponent<PrintScreen>().SaveTexture2D(tex, baseImg.GetComponent<Image>().sprite.name);
            saveBtn.GetChild(0).GetComponent<Image>().enabled = true;
            saveBtn.GetComponent<Button>().interactable = false;
            AdManager.instance.gamePause(Settings.GAME_PAUSE, "save");
        }
    }
    /// <summary>
    /// Same close pattern as HideRestartMask.
    /// </summary>
    public void HideShotScreenMask()
    {
        shot_screen_mask.transform.GetChild(0).DOScale(Vector3.zero, 0.5f).SetEase(Ease.InBack).OnKill(
            () =>
            {
                shot_screen_mask.SetActive(false);
                shot_screen_mask.transform.GetChild(0).localScale = Vector3.one;
            });
    }
    #endregion
}
