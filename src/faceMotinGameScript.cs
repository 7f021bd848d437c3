/*
 * Logs each detected face's eye horizontal value whenever the face detector publishes a new
 * result. The latest lines are kept in a rolling list and drawn in red on screen through IMGUI.
 */
using System.Collections.Generic;
using UnityEngine;

public class faceMotinGameScript : MonoBehaviour
{
	//  检测器
	public GameObject faceDetector;
	private FaceMotionGame.FaceDetectionDlibOpenCVWebCamTextureOptim fd;
	private float lastUpdateTime = 0;

	private List<string> debugStringList = new List<string>();

	void Awake()
	{
		// Looked up once in Awake, so faceDetector must carry this detector component.
		fd = faceDetector.GetComponent<FaceMotionGame.FaceDetectionDlibOpenCVWebCamTextureOptim>();
	}

	// Use this for initialization
	void Start()
	{

	}

	// Update is called once per frame
	void Update()
	{
		float curTime = fd.GetLastResultTimeStamp();

		// Only a newer result timestamp triggers logging, so a result that spans several frames is
		// logged once.
		if (curTime > lastUpdateTime)      //每帧过一次
		{
			lastUpdateTime = curTime;
			int count = fd.numOfFaceDetected;

			for (int i = 0; i < count; i++)
			{
				if (fd.faceInfo[i].isDetected)
				{
					Debug.Log("[" + i + "] Eye horizontal angle: " + fd.faceInfo[i].eyeHorizontalLv);
					// Removing before adding caps the list at 51 entries: at 51 the oldest is
					// dropped, and the new line brings it back to 51.
					if (debugStringList.Count > 50)
					{
						debugStringList.RemoveAt(0);
					}
					debugStringList.Add("[" + i + "] Eye horizontal angle: " + fd.faceInfo[i].eyeHorizontalLv);
				}
			}
		}
	}

	void OnGUI()
	{
		int w = Screen.width;
		int h = Screen.height;

		GUIStyle style = new GUIStyle();
		style.alignment = TextAnchor.UpperLeft;
		style.normal.background = null;
		style.normal.textColor = new Color(1.0f, 0.0f, 0.0f);
		style.fontSize = h * 2 / 150;

		string outputStr = "";
		for (int i = 0; i < debugStringList.Count; i++)
		{
			outputStr += debugStringList[i] + "\n";
		}
		Rect newPos = new Rect(0, h * 2 / 30 + 50, w, h * 2 / 30);
		GUI.Label(newPos, outputStr, style);
	}
}
