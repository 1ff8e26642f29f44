/*
 * Plays a screen-burn transition. It captures the main camera into a sprite, fades that sprite to
 * grayscale, captures again, dissolves the new image with the burning material, and then disables
 * itself. Midway it calls Reborn.ResetOnExil, so the reset happens behind the captured image. Each
 * capture creates a new texture and sprite, which the coroutine destroys once they are replaced or
 * finished.
 */
using UnityEngine;
using System.Collections;

public class ScreenshotCamera : MonoBehaviour
{
    public static int resWidth = 1024;
    public static int resHeight = 640;
    public SpriteRenderer screen;

    public Material grayscale;
    public Material burning;
    public static float scale = 1.5625f ;

    private void OnEnable()
    {
        // Forces normal speed, since both fade loops run on scaled deltaTime.
        Time.timeScale = 1;
        grayscale.SetFloat("_Intensity", 0);
        screen.material = grayscale;
        screen.sprite = null;
        screen.sprite = TakeScreen();
        // Sprite.Create here uses the default 100 pixels per unit, so 1024×640 pixels become
        // 10.24×6.4 units; scale 1.5625 makes that 16×10.
        screen.transform.localScale = new Vector3(scale, scale, 1f);
        StartCoroutine(paper_anim());
    }

    public static Sprite TakeScreen()
    {
        RenderTexture render = new RenderTexture(resWidth, resHeight, 24);
        Camera cam = Camera.main;
        // Renders the main camera into an off-screen 1024×640 target with a 24-bit depth buffer
        // and copies it into a CPU-side texture. It then restores the camera and the active target
        // so normal rendering resumes.
        cam.targetTexture = render;
        Texture2D screenShot = new Texture2D(resWidth, resHeight, TextureFormat.RGB24, false);
        cam.Render();
        RenderTexture.active = render;
        screenShot.ReadPixels(new Rect(0, 0, resWidth, resHeight), 0, 0);
        screenShot.Apply();
        cam.targetTexture = null;
        RenderTexture.active = null;
        Destroy(render);
        return Sprite.Create(screenShot, new Rect(0, 0, resWidth, resHeight), new Vector2(0.5f, 0.5f));
    }

    IEnumerator paper_anim()
    {
        float dtMax = 1f;
        float dt = dtMax;
        float speed = 1.5f;
        while (dt > 0)
        {
            yield return null;
            // With speed 1.5, dt runs from 1 to 0 in about 0.67 seconds, raising _Intensity from 0
            // to 1.
            dt -= Time.deltaTime * speed;
            if (dt < 0) dt = 0;
            grayscale.SetFloat("_Intensity", 1 - dt/dtMax);
        }
        grayscale.SetFloat("_Intensity", 1);

        yield return null;
        Destroy(screen.sprite.texture);
        Destroy(screen.sprite);
        // The second capture is taken only after the grayscale intensity has reached 1.
        screen.sprite = TakeScreen();
        burning.SetFloat("_DissolveValue", 0.5f);
        screen.material = burning;

        yield return null;
        GameManager.Instance.Reborn.ResetOnExil();

        yield return null;
        dtMax = 1.25f;
        dt = dtMax;
        while (dt > 0)
        {
            yield return null;
            dt -= Time.deltaTime;
            if (dt < 0) dt = 0;
            // The dissolve value falls from 0.5 to 0 over 1.25 seconds, for example 0.25 at the
            // halfway point.
            screen.material.SetFloat("_DissolveValue", 0.5f * dt / dtMax);
        }
        Destroy(screen.sprite.texture);
        Destroy(screen.sprite);
        gameObject.SetActive(false);

    }

}
