/*
 * Saves a PNG of the screen to the user's Pictures folder whenever P is pressed.
 */
using System;
using UnityEngine;

public class ScreenshotTaker : MonoBehaviour
{
    /// <summary>
    /// Multiplier for CaptureScreenshot; 2 saves the image at twice the screen's width and height.
    /// </summary>
    public int superSize = 1;

    void Update()
    {
        try
        {
            if (Input.GetKeyDown(KeyCode.P)) // Tuşa bastın mı bi screenshot alıyorum
            {
                string pictures = Environment.GetFolderPath(Environment.SpecialFolder.MyPictures);
                string filename = $"{pictures}/{DateTime.Now:yyyyMMdd_HHmmss}.png";
                ScreenCapture.CaptureScreenshot(filename, superSize);
                Debug.Log("Screenshot alındı: " + filename);
            }
        }
        catch { }
    }
}
