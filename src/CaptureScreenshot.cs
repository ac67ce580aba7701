/*
 * Grabs the screen as a texture and stamps the logo into a corner, keeping the result in
 * ScreenshotWithLogoTexture; it must run as a coroutine.
 */
using System.Collections;
using UnityEngine;

public class CaptureScreenshot : MonoBehaviour
{
    public static CaptureScreenshot instance;

    public Texture2D logo;

    public Texture2D ScreenshotWithLogoTexture { get; private set; }

    private void Awake()
    {
        instance = this;
    }

    public IEnumerator TakeScreenshotWithLogoCoroutine()
    {
        // The screen is complete only once the frame has been drawn.
        yield return new WaitForEndOfFrame();
        Texture2D screenshot = ScreenCapture.CaptureScreenshotAsTexture();
        // Texture rows start at the bottom, so x = width − logo.width and y = 0 is the
        // bottom-right corner.
        screenshot.SetPixels(screenshot.width - logo.width, 0, logo.width, logo.height, logo.GetPixels());
        screenshot.Apply();
        ScreenshotWithLogoTexture = screenshot;
    }
}
