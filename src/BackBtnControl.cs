/*
 * Navigates back according to the stored BookType: 4 loads ChooseGameMode, and any other value,
 * including the unset default 0, loads ColoringBook.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class BackBtnControl : MonoBehaviour
{
   public void BackScene()
   {
        if (PlayerPrefs.GetInt("BookType") == 4)
        {
            SceneManager.LoadScene("ChooseGameMode");
        }
        else
        {
            SceneManager.LoadScene("ColoringBook");
        }
   }
}
