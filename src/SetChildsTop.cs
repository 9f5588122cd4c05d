/*
 * Reorders children by the number after the first underscore in their names, highest number first.
 */
using UnityEngine;
public class SetChildsTop : MonoBehaviour
{
    public void SetChilsPos()
    {
        // Children are copied first because moving them changes what GetChild returns.
        Transform[] childs = new Transform[transform.childCount];
        for (int i = 0; i < transform.childCount; i++)
        {
            childs[i] = transform.GetChild(i);
        }

        foreach (Transform child in childs)
        {
            child.SetSiblingIndex(transform.childCount - 1 - int.Parse(child.name.Split('_')[1]));
        }
    }
}
