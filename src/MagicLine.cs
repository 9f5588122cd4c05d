/*
 * Draws a pointer stroke as a LineRenderer and turns it into a firework. OnPointDown creates a
 * line in a new colour and records the start point; OnPointStay adds interpolated vertices as the
 * pointer moves; OnPointUp schedules the line's destruction and starts HideLine. HideLine sends a
 * pooled sprite along the recorded points, fades the line, and starts StartVFX at the last point.
 * StartVFX shows pooled burst effects and usually a growing, fading image that ChangeSprite flips
 * between its a and b sprites. The positions list is shared by the pointer methods and HideLine,
 * so calls must come in down, stay, up order.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MagicLine : MonoBehaviour
{
    [SerializeField]
    private GameObject line;
    [SerializeField]
    private GameObject linePool;
    private GameObject nowline;
    /// <summary>
    /// Holds world points at z 0, one for each pointer-down and each recorded move, not the
    /// interpolated vertices; HideLine reads it and clears it.
    /// </summary>
    private List<Vector3> positions = new List<Vector3>();
    private float linewidth = 2f;
    /// <summary>
    /// The previous line's colour, so the next line can pick a different one.
    /// </summary>
    private Color lineColor = Color.red;
    private Color[] colors = new Color[] { Color.red, Color.yellow, Color.green, Color.blue, Color.cyan, Color.magenta };
    /// <summary>
    /// Screen position of the last recorded point; move distances are measured from it in pixels.
    /// </summary>
    private Vector3 oldMousePos = Vector3.zero;
    [SerializeField]
    private GameObject startPool;
    [SerializeField]
    private GameObject colorStartPool;

    public void OnPointDown()
    {
        oldMousePos = Input.mousePosition;
        nowline = Instantiate(line, transform);
        nowline.GetComponent<LineRenderer>().positionCount = 2;
        // Adding 100 to z converts the screen point at 100 units in front of the camera. The line
        // is drawn at z 89, while positions stores z 0.
        var temp = Camera.main.ScreenToWorldPoint(Input.mousePosition + new Vector3(0f,0f,100f));
        positions.Add(new Vector3(temp.x,temp.y,0f));
        // Both vertices sit on the same point, so a tap shows a zero-length line until the pointer
        // moves.
        nowline.GetComponent<LineRenderer>().SetPosition(0, new Vector3(temp.x, temp.y, 89));
        nowline.GetComponent<LineRenderer>().SetPosition(1, new Vector3(temp.x, temp.y, 89));
        nowline.GetComponent<LineRenderer>().startWidth = linewidth;
        nowline.GetComponent<LineRenderer>().endWidth = linewidth;
        Color randomColor = Color.red;
        // Redraws until the colour differs from the last line's, so two lines in a row never share
        // a colour; with six colours, each try ends the loop 5 times in 6.
        do
        {
            randomColor = colors[Random.Range(0, colors.Length)];
        }
        while (randomColor == lineColor);
        lineColor = randomColor;
        nowline.GetComponent<LineRenderer>().startColor = lineColor;
        nowline.GetComponent<LineRenderer>().endColor = lineColor;
    }

    public void OnPointUp()
    {
        if (nowline != null)
        {
            // The line is destroyed 0.5 s later whatever HideLine is doing, which is why the fade
            // loop checks it for null.
            Destroy(nowline, 0.5f);
            StartCoroutine("HideLine", nowline);
        }
    }

    public void OnPointStay()
    {
        // Moves of 1 pixel or less are ignored without updating oldMousePos, so small movements
        // add up until they pass the threshold.
        var distance = Vector3.Distance(oldMousePos, Input.mousePosition);
        if (distance > 1f && nowline != null)
        {
            var temp = Camera.main.ScreenToWorldPoint(oldMousePos + new Vector3(0f, 0f, 100f));
            var newPos = Camera.main.ScreenToWorldPoint(Input.mousePosition + new Vector3(0f, 0f, 100f));
            positions.Add(new Vector3(newPos.x,newPos.y,0f));
            // Adds about one vertex per pixel moved, for example 5 vertices for a 5-pixel move.
            // The k-th vertex lies k / distance of the way from the old position to the new one.
            for (int i = 0; i < distance; i++)
            {
                nowline.GetComponent<LineRenderer>().positionCount += 1;
                nowline.GetComponent<LineRenderer>().SetPosition(
                    nowline.GetComponent<LineRenderer>().positionCount - 1,
                    new Vector3((newPos.x - temp.x) * (i + 1) / distance + temp.x, (newPos.y - temp.y) * (i + 1) / distance + temp.y, 89));
            }
            // Updated only after a recorded move, so the next distance is measured from the last
            // point drawn.
            oldMousePos = Input.mousePosition;
        }
    }

    private IEnumerator HideLine(GameObject line)
    {

        // The launch sound plays at once, before the sprite starts moving.
        AudioManager.instance.PlayShortClip("linefire");

        // The travelling sprite is taken from the pool and pushed back once, by the sequence
        // callback when its travel or wait is done.
        GameObject spe = linePool.GetComponent<GameObjPool>().PopObj();

        Sequence sequence = DOTween.Sequence();

        // More than one point means the pointer moved, so the sprite follows the path; a single
        // point from a tap only shows the sprite briefly at that spot.
        if (positions.Count>1)
        {

            // Total path length, used to share 0.3 s across segments in proportion: segments of
            // length 3 and 1 get 0.225 s and 0.075 s.
            float distance = 0;

            for (int i = 0; i < positions.Count - 1; i++)
            {
                distance += Vector3.Distance(positions[i], positions[i + 1]);
            }

            // Points are mapped to x·0.1, y·0.1+1 for the sprite; StartVFX undoes this mapping
            // (×10, then −10) for the glitter image.
            spe.transform.position = new Vector3(positions[0].x * 0.1f, positions[0].y * 0.1f + 1, 0f);

            for (int i = 1; i < positions.Count; i++)
            {
                // Declared inside the loop, so each callback captures its own pair of points.
                var pos0 = positions[i - 1];
                var pos1 = positions[i];
                sequence.AppendCallback(()=> {
                    // Vector3.Angle gives 0 to 180 degrees from the x axis, and the y comparison
                    // supplies the sign.
                    spe.transform.rotation = Quaternion.Euler(0f, 0f, Vector3.Angle(new Vector3(1, 0, 0), pos0 - pos1) * (pos0.y > pos1.y ? 1 : -1));
                });
                sequence.Append(spe.transform.DOMove(new Vector3(pos1.x * 0.1f, pos1.y * 0.1f + 1, 0f), Vector3.Distance(pos1, pos0)/distance * 0.3f));
            }

            // StartVFX waits 0.3 s, the same as the total travel time, so the burst appears as the
            // sprite arrives.
            StartCoroutine("StartVFX", new Vector3(positions[positions.Count - 1].x * 0.1f, positions[positions.Count - 1].y * 0.1f + 1, 0f));

            // The sprite returns to the pool only after its last move.
            sequence.AppendCallback(() => {
                linePool.GetComponent<GameObjPool>().PushObj(spe); 
            });
        }
        else
        {
            spe.transform.position = new Vector3(positions[0].x * 0.1f, positions[0].y * 0.1f + 1, 0f);
            // Only this branch calls SetActive(true) on the sprite.
            spe.SetActive(true);
            sequence.AppendInterval(0.1f);
            StartCoroutine("StartVFX", spe.transform.position);
            sequence.AppendCallback(() => {
                linePool.GetComponent<GameObjPool>().PushObj(spe);
                // In the tap case the line is also destroyed once the 0.1 s wait ends.
                Destroy(line);
            });
        }
        // Cleared before the first yield, so a new stroke can begin collecting points while this
        // line fades.
        positions.Clear();
        // The alpha-key array is a copy, so the edited keys are set back on the gradient and the
        // gradient back on the renderer.
        Gradient gradient = line.GetComponent<LineRenderer>().colorGradient;
        GradientAlphaKey[] alphaKeys = line.GetComponent<LineRenderer>().colorGradient.alphaKeys;
        // Each alpha key drops to 0.5 and then to 0 in two 0.01 s steps, one key after another.
        for (int i = 0; i <  alphaKeys.Length; i++)
        {
            for (float g = 1; g <= 2; g++)
            {
                alphaKeys[i].alpha = 1- g/2;
                gradient.alphaKeys = alphaKeys;
                // The line may already be destroyed by the 0.5 s timer from OnPointUp or by the
                // tap branch.
                if (line != null)
                {
                    line.GetComponent<LineRenderer>().colorGradient = gradient;
                }
                yield return new WaitForSeconds(0.01f);
            }
        }
        Destroy(line);

    }

    private IEnumerator PushVFX(GameObject obj)
    {
        yield return new WaitForSeconds(2);
        linePool.GetComponent<GameObjPool>().PushObj(obj);
    }

    private IEnumerator StartVFX(Vector3 pos)
    {
        // The wait matches HideLine's 0.3 s travel time.
        yield return new WaitForSeconds(0.3f);

        AudioManager.instance.PlayShortClip("boom");

        Sequence sequence = DOTween.Sequence();
        // Both burst effects are always taken from their pools and returned together when the
        // sequence ends.
        GameObject start = startPool.GetComponent<GameObjPool>().PopObj();
        GameObject colorStart = colorStartPool.GetComponent<GameObjPool>().PopObj();
        start.transform.position = pos;
        colorStart.transform.position = pos;
        // The integer Range excludes 8, so the value is 0 to 7. A 0, 1 time in 8, skips the
        // glitter image; 1 to 7 choose sprite figura1a to figura7a.
        int glitterIndex = Random.Range(0, 8);
        if (glitterIndex != 0)
        {

            GameObject GlitterCircle = new GameObject();
            GlitterCircle.transform.SetParent(transform);
            GlitterCircle.transform.localScale = Vector3.one;
            GlitterCircle.transform.position = new Vector3(pos.x * 10, pos.y * 10 - 10, 90f);
            GlitterCircle.AddComponent<UnityEngine.UI.Image>();
            // Turning off raycastTarget keeps the image from catching pointer events meant for new
            // strokes.
            GlitterCircle.GetComponent<UnityEngine.UI.Image>().raycastTarget = false;

            // colorStart is hidden while the glitter image shows, but it is still pushed back to
            // its pool later.
            colorStart.SetActive(false);

            GlitterCircle.GetComponent<UnityEngine.UI.Image>().sprite = Resources.Load<Sprite>( "Sprite/images/firework/figura" + glitterIndex.ToString() + "a");
            // Sizes the image to the sprite's own pixel rect.
            GlitterCircle.GetComponent<RectTransform>().sizeDelta = GlitterCircle.GetComponent<UnityEngine.UI.Image>().sprite.rect.size;

            // Started by name so StopCoroutine("ChangeSprite") can end it; that call stops every
            // ChangeSprite running on this component.
            StartCoroutine("ChangeSprite", GlitterCircle);

            GlitterCircle.transform.localScale = Vector3.zero;
            // Grows over 1 s, then fades from 1 s to 2 s. Four times in five it also rotates 45
            // degrees one way or the other over 2 s.
            sequence.Append(GlitterCircle.transform.DOScale(new Vector3(0.5f, 0.5f, 2f), 1f));
            sequence.Insert(1f, GlitterCircle.GetComponent<UnityEngine.UI.Image>().DOColor(new Color(1f, 1f, 1f, 0f), 1f));
            if (UnityEngine.Random.value>0.2f)
            {
                sequence.Insert(0f, GlitterCircle.transform.DORotate(new Vector3(0f, 0f, UnityEngine.Random.value > 0.5f ? -45 : 45), 2f));
            }
            // The image is destroyed after 3 s, whatever the sequence is doing.
            Destroy(GlitterCircle, 3f);
        }
        // The interval comes after the last tween, so the sequence lasts 3 s with glitter (2 s of
        // tweens + 1) and 1 s without, and then the effects are returned.
        sequence.AppendInterval(1);
        sequence.AppendCallback(() =>
        {
            StopCoroutine("ChangeSprite");
            startPool.GetComponent<GameObjPool>().PushObj(start);
            colorStartPool.GetComponent<GameObjPool>().PushObj(colorStart);
        });
    }

    private IEnumerator ChangeSprite(GameObject obj)
    {
        if (obj.GetComponent<UnityEngine.UI.Image>() == null)
        {
            StopCoroutine("ChangeSprite");
            yield return null;
        }
        UnityEngine.UI.Image sr = obj.GetComponent<UnityEngine.UI.Image>();
        // Drops the last letter of the current sprite name and loads both variants; for example,
        // figura3a gives figura3a and figura3b.
        Sprite spriteA = Resources.Load<Sprite>("Sprite/images/firework/" + sr.sprite.name.Remove(sr.sprite.name.Length - 1) + "a");
        Sprite spriteB = Resources.Load<Sprite>("Sprite/images/firework/" + sr.sprite.name.Remove(sr.sprite.name.Length - 1) + "b");
        while (true)
        {
            // Becomes true once the GameObject is destroyed, 3 s after StartVFX created it.
            if (obj==null)
            {
                StopCoroutine("ChangeSprite");
                break;
            }
            // Swaps to the other variant every 0.1 s, based on the current name's last letter.
            if (sr.sprite.name[sr.sprite.name.Length - 1] == 'a')
            {
                sr.sprite = spriteB;
            }
            else
            {
                sr.sprite = spriteA;
            }
            yield return new WaitForSeconds(0.1f);
        }
    }
}
