/*
 * Turns face-detector results into a target position on the UI canvas and a held-open-mouth
 * trigger. Update does work only after SetFaceMotionActive(true) and while UIManager.instance
 * exists. It handles each new detector result once, picks one face, and maps landmark 51 through
 * the main camera into canvas coordinates stored in targetPos. IsGetPlayer and IsOpenMouth read
 * the chosen faceInfo.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class FaceMotionMain : MonoBehaviour
{
    public static FaceMotionMain instance;

    public FaceMotionGame.FaceDetectionDlibOpenCVWebCamTextureOptim fd;

    List<string> debugStringList = new List<string>();
    private float lastUpdateTime;
    private bool isOpenFaceMotion;

    [NonSerialized]
    public Vector3 targetPos;

    private float addScale;

    public float mouthOpenLastTime = 1.0f;
    private FaceMotionGame.FaceInfo faceInfo;

    private float currMouseOpenTime;

    void Awake()
    {
        instance = this;
    }

    // Use this for initialization
    void Start()
    {
        DontDestroyOnLoad(gameObject);

        // Both components are equal, so addScale reduces to GetIncreaseRenderScale() +
        // GetAddRenderScale()/640: about 2.2404 + 314.092/640 ≈ 2.731, or ≈ 2.839 for
        // IphoneX_18x39. currScreenResolution must be set before Start runs.
        float addScaleX = GameHelp.GetIncreaseRenderScale() + GameHelp.GetAddRenderScale() / 640;
        float addScaleY = GameHelp.GetIncreaseRenderScale() + GameHelp.GetAddRenderScale() / 640;
        addScale = Mathf.Sqrt(addScaleX * addScaleX + addScaleY * addScaleY) / Mathf.Sqrt(2);
    }

    void Update()
    {
        if (!isOpenFaceMotion)
        {
            return;
        }

        if (UIManager.instance == null)
        {
            faceInfo = null;
            return;
        }

        float lastResultTimeStamp = fd.GetLastResultTimeStamp();

        // The timestamp check handles each detector result once; between results faceInfo and
        // targetPos keep their last values.
        if (lastResultTimeStamp > lastUpdateTime)
        {

            lastUpdateTime = lastResultTimeStamp;
            var num = fd.numOfFaceDetected;
            if (num <= 0)
            {
                faceInfo = null;
                return;
            }

            faceInfo = null;
            // With several faces, keeps the detected one whose landmarks 45 and 36 lie farthest
            // apart; with one face, the last detected entry wins.
            if (num > 1)
            {
                float max_dist_eyes = 0;
                for (int i = 0; i < num; ++i)
                {
                    if (fd.faceInfo[i].isDetected)
                    {
                        float v = Vector2.Distance(fd.faceInfo[i].landMarks[45], fd.faceInfo[i].landMarks[36]);
                        if (v > max_dist_eyes)
                        {
                            faceInfo = fd.faceInfo[i];
                            max_dist_eyes = v;
                        }
                    }
                }
            }
            else
            {
                for (int i = 0; i < num; ++i)
                {
                    if (fd.faceInfo[i].isDetected)
                    {
                        faceInfo = fd.faceInfo[i];
                    }
                }
            }
            if (faceInfo == null)
            {
                return;
            }

            //0~51
            float YPos = faceInfo.landMarks[51].x - 240;
            // Landmark 51 is recentred by subtracting 240 and 320, and its y is negated; for
            // example, (300, 200) gives 60 for the horizontal value and 120 for the vertical
            // value.
            float XPos = -(faceInfo.landMarks[51].y - 320);


            float tmpX = YPos * addScale * UIManager.instance.canvasScale;
            float tmpY = XPos * addScale * UIManager.instance.canvasScale;


            Vector3 point = Camera.main.WorldToViewportPoint(new Vector3(tmpX, tmpY, UIManager.instance.cameraViewRender.transform.position.z) + new Vector3(UIManager.instance.canvasOffset.x, UIManager.instance.canvasOffset.y, 0));
            // Viewport values in 0..1 are mapped to canvas coordinates centred on 0; with a canvas
            // width of 1080, viewport x 0.75 gives 270.
            float targetX = UIManager.instance.canvasSize.x * (point.x - 0.5f);
            float targetY = UIManager.instance.canvasSize.y * (point.y - 0.5f);
            targetPos = new Vector3(targetX, targetY, 0);
        }
    }


    public void SetFaceMotionActive(bool isOpen)
    {
        isOpenFaceMotion = isOpen;
        if (isOpen)
        {
            fd.gameObject.SetActive(true);
        }
        else
        {
            fd.gameObject.SetActive(false);
        }
    }

    public bool IsGetPlayer()
    {
        if (faceInfo == null)
        {
            return false;
        }
        return true;
    }

    //是否张嘴
    public bool IsOpenMouth()
    {
        // Call once per frame: the countdown drops only while the mouth stays open and resets on
        // any frame where the mouth is closed or no face is held. After it returns true it
        // restarts, so holding the mouth open fires once every mouthOpenLastTime seconds.
        if (faceInfo == null)
        {
            currMouseOpenTime = mouthOpenLastTime;
            return false;
        }
        else
        {
            if (!faceInfo.isMouthOpen)
            {
                currMouseOpenTime = mouthOpenLastTime;
                return false;
            }

            currMouseOpenTime -= Time.deltaTime;
            if (currMouseOpenTime <= 0f)
            {
                currMouseOpenTime = mouthOpenLastTime;
                return true;
            }
            return false;
        }
    }

    void OnGUI()
    {
    }


}
