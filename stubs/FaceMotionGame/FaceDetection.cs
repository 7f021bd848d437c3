// Plain stand-in for the webcam face detector (camera and dlib), not the detector's code. Its
// camera is the host's `face` command: a face at camera pixel X,Y of a 480x640 frame gives one
// detected face with 68 landmarks about that point (51 at X,Y; 36 and 45 the eye corners), the
// mouth open or shut, and a new result time stamp; no face gives none.
using System;
using UnityEngine;

namespace FaceMotionGame
{
    public class FaceInfo
    {
        public bool isDetected;
        public Vector2[] landMarks;
        public bool isMouthOpen;
        public float eyeHorizontalLv;
    }

    public class FaceDetectionDlibOpenCVWebCamTextureOptim : MonoBehaviour
    {
        public int numOfFaceDetected;
        public FaceInfo[] faceInfo = new FaceInfo[0];
        [NonSerialized] public GameObject webCamTextureObject;
        [NonSerialized] public float increaseRenderScale, addRenderScale;
        float lastResultTimeStamp;

        static bool seenChanged, faceSeen, mouthOpen;
        static Vector2 facePoint;

        /// <summary>The host: what the camera sees from now on.</summary>
        public static void SetCameraView(bool face, float x = 0f, float y = 0f, bool open = false)
        {
            faceSeen = face;
            facePoint = new Vector2(x, y);
            mouthOpen = open;
            seenChanged = true;
        }

        public float GetLastResultTimeStamp() => lastResultTimeStamp;

        public void SetWebCamTextureObject(GameObject target) => webCamTextureObject = target;

        public void SetRenderObjectScale(float increaseScale, float addScale)
        {
            increaseRenderScale = increaseScale;
            addRenderScale = addScale;
        }

        void Update()
        {
            if (!seenChanged) return;
            seenChanged = false;
            lastResultTimeStamp = Time.time;
            if (!faceSeen)
            {
                numOfFaceDetected = 0;
                faceInfo = new FaceInfo[0];
                return;
            }
            Vector2[] marks = new Vector2[68];
            for (int i = 0; i < marks.Length; i++)
            {
                double a = i * 2 * Math.PI / marks.Length;
                marks[i] = new Vector2(facePoint.x + 90f * (float)Math.Cos(a), facePoint.y - 40f + 110f * (float)Math.Sin(a));
            }
            marks[51] = facePoint;
            marks[36] = new Vector2(facePoint.x - 45f, facePoint.y - 70f);
            marks[45] = new Vector2(facePoint.x + 45f, facePoint.y - 70f);
            Vector2 eyes = marks[45] - marks[36];
            faceInfo = new[] { new FaceInfo
            {
                isDetected = true,
                landMarks = marks,
                isMouthOpen = mouthOpen,
                eyeHorizontalLv = (float)(Math.Atan2(eyes.y, eyes.x) * 180 / Math.PI),
            } };
            numOfFaceDetected = 1;
        }
    }
}
