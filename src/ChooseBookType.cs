/*
 * Stores the chosen book type in PlayerPrefs, where the book picker and the back button read it.
 */
using UnityEngine;

public class ChooseBookType : MonoBehaviour
{
   public void SetBookType(int type)
   {
        PlayerPrefs.SetInt("BookType", type);
   }
}
