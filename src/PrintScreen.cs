/*
 * Captures a camera image. PrintScreenAndShow sizes a 540-pixel-high capture to the screen's
 * aspect ratio and wraps it in a Sprite. CaptureCamera renders the camera once into a temporary
 * RenderTexture, reads it back, and returns the camera to screen output. SaveTexture2D writes PNG
 * bytes under persistentDataPath/Screenshot.
 */
using System.IO;
using UnityEngine;
using UnityEngine.UI;

public class PrintScreen : MonoBehaviour {

    [SerializeField]
    private Camera _camera;

    /// <summary>
    /// 截图并显示图片
    /// </summary>
    /// <returns></returns>
    public Sprite PrintScreenAndShow(string name)
    {
        // Keeps the screen's aspect at a height of 540, truncated to whole pixels; a 1920×1080
        // screen gives 960.
        float width = (int)(540f * Screen.width / Screen.height);
        return Sprite.Create(CaptureCamera(_camera, new Rect(0f, 0f, width, 540)),new Rect(0f, 0f, width, 540),Vector2.zero);
    }

    /// <summary>
    /// 相机截图
    /// </summary>
    /// <param name="rect">Rect.</param>
    public Texture2D CaptureCamera(Camera camera, Rect rect)
    {
        // 创建一个RenderTexture对象  
        RenderTexture rt = new RenderTexture((int)rect.width, (int)rect.height, 0);

        // 临时设置相关相机的targetTexture为rt, 并手动渲染相关相机  
        camera.targetTexture = rt;
        camera.Render();

        // 激活这个rt, 并从中中读取像素。  
        RenderTexture.active = rt;
        // RGB24 has no alpha channel, and false means no mipmaps.
        Texture2D screenShot = new Texture2D((int)rect.width, (int)rect.height, TextureFormat.RGB24, false);
        screenShot.ReadPixels(rect, 0, 0);// 注：这个时候，它是从RenderTexture.active中读取像素  
        screenShot.Apply();

        // 重置相关参数，以使用camera继续在屏幕上显示  
        camera.targetTexture = null;
        RenderTexture.active = null; // added to avoid errors  
        Destroy(rt);

        return screenShot;
    }

    /// <summary>
    /// 保存
    /// </summary>
    /// <param name="screenShot">Screen shot.</param>
    /// <param name="name">Name.</param>
    public void SaveTexture2D(Texture2D screenShot, string name)
    {

        // 最后，将这个Texture2D上的像素数据保存到文件。  
        byte[] bytes = screenShot.EncodeToPNG();
        string filename = Application.persistentDataPath + "/Screenshot/" + name+".png";
        // WriteAllBytes does not create the Screenshot folder, so it throws
        // DirectoryNotFoundException if the folder is missing.
        File.WriteAllBytes(filename, bytes);

        Debug.Log(string.Format("截屏了一张照片: {0}", filename));
    }
}
