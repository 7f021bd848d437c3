/*
 * Draws an aiming guide for face-motion play. Each frame, in face-motion mode and once the face
 * tracker and the plane both exist, it puts a circle at the tracked target point and stretches a
 * line image from the plane to that point. Both images show only while the tracker reports a
 * player, but they are still moved while hidden. Two public methods start and stop a pulsing scale
 * tween on the circle.
 */
using UnityEngine;
using UnityEngine.UI;

public class AirplaneLineUISetting : MonoBehaviour
{
    public Image mouthCircleUI;
    public Image lineUI;

    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        if (GameHelp.GetInstance().currPlayGameMode != PlayGameMode.FaceMotion)
        {
            return;
        }

        if (FaceMotionMain.instance == null)
        {
            return;
        }

        if (GameMain.instance.aipPlane == null)
        {
            return;
        }

        if (FaceMotionMain.instance.IsGetPlayer())
        {
            mouthCircleUI.gameObject.SetActive(true);
            lineUI.gameObject.SetActive(true);
        }
        else
        {
            mouthCircleUI.gameObject.SetActive(false);
            lineUI.gameObject.SetActive(false);
        }

        mouthCircleUI.GetComponent<RectTransform>().anchoredPosition3D = FaceMotionMain.instance.targetPos;

        Vector2 mPos0 = FaceMotionMain.instance.targetPos;
        Vector2 mPos1 = GameMain.instance.aipPlane.transform.localPosition;

        // The line is centred on the midpoint and its width is set to the distance, so its ends
        // meet the two points. For example, points (0,100) and (0,0) give centre (0,50) and width
        // 100.
        lineUI.GetComponent<RectTransform>().anchoredPosition3D = (mPos0 + mPos1) / 2.0f;

        Vector2 mSizeDelta = lineUI.GetComponent<RectTransform>().sizeDelta;
        lineUI.GetComponent<RectTransform>().sizeDelta = new Vector2(Vector3.Distance(mPos0, mPos1), mSizeDelta.y);

        Vector3 mDir = mPos0 - mPos1;
        // Vector3.Angle has no sign, and this cross product's z equals -mDir.y. A target above the
        // plane therefore gets a positive (counterclockwise) angle; for example, direction (0,100)
        // gives z -100 and a 90-degree rotation.
        if (Vector3.Cross(mDir, new Vector3(1, 0, 0)).z <= 0)
        {
            lineUI.transform.localEulerAngles = new Vector3(0, 0, Vector3.Angle(mDir, new Vector3(1, 0, 0)));
        }
        else
        {
            lineUI.transform.localEulerAngles = new Vector3(0, 0, -Vector3.Angle(mDir, new Vector3(1, 0, 0)));
        }
    }

    public void SetMoutCircleUIActive()
    {
        // The circle grows to twice its size in 0.15 s and shrinks back, looping until
        // SetMoutCircleUINormal stops it.
        iTween.ScaleTo(mouthCircleUI.gameObject, iTween.Hash("scale", Vector3.one * 2.0f, "time", 0.15f, "looptype", iTween.LoopType.pingPong, "easetype", iTween.EaseType.linear));
    }

    public void SetMoutCircleUINormal()
    {
        iTween.Stop(mouthCircleUI.gameObject);
        // Stopping the tween can leave the scale anywhere in between, so it is reset to 1.
        mouthCircleUI.transform.localScale = Vector3.one;
    }
}
