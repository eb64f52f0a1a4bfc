/*
 * Zooms the orthographic camera between a per-level base size and a wider view of 25, and keeps
 * the background scaled to match. Init must run first with the level index. While the mouse button
 * is held, the view zooms out, CameraFollow is enabled and a 6-second timer restarts; once the
 * timer runs out, the view returns to the base size. After ChangeCameraSize marks the win, it goes
 * back to the base size whatever the input.
 */
using UnityEngine;

public class CameraResize : MonoBehaviour
{
    public Transform bg;
    private bool resize;

    private float targetSize = 16f;

    private float startOrthographicSize;
    public static CameraResize instance;
    public float resizetime = 3f;
    private float timer = 6f;
    bool gameIsWin;
    bool init;

    private void Awake()
    {
        instance = this;
    }

    public void Init(int level)
    {
        startOrthographicSize = CameraSizeManager.instance.cameraSize[level];
        GetComponent<Camera>().orthographicSize = startOrthographicSize;
        // Background scale is size / 16 * 2, so size 16 gives scale 2 and size 12 gives 1.5.
        float scaled = startOrthographicSize / 16 * 2;
        bg.localScale = new Vector3(scaled, scaled, scaled);
        init = true;
    }

    private void Update()
    {
        if (init)
        {
            if (!gameIsWin)
            {
                if (timer <= 0)
                {
                    targetSize = startOrthographicSize;
                }
                else
                {
                    targetSize = 25f;
                }


                if (Input.GetMouseButton(0))
                {
                    resize = true;
                    GetComponent<CameraFollow>().enabled = true;
                    timer = 6;
                }

                if (resize)
                {
                    // Mathf.Lerp clamps t to 0..1, so with resizetime at 1 or more the size jumps
                    // to the target in a single frame.
                    Camera.main.orthographicSize = Mathf.Lerp(Camera.main.orthographicSize,
                        targetSize, resizetime);
                    float scaled = Camera.main.orthographicSize / 16 * 2;
                    bg.localScale = new Vector3(scaled, scaled, scaled);
                }
                timer -= Time.deltaTime;
            }
            else
            {
                Camera.main.orthographicSize = Mathf.Lerp(Camera.main.orthographicSize,
                       startOrthographicSize, resizetime);
                float scaled = Camera.main.orthographicSize / 16 * 2;
                bg.localScale = new Vector3(scaled, scaled, scaled);
            }
        }
    }
    public void ChangeCameraSize()
    {
        gameIsWin = true;
    }
}
