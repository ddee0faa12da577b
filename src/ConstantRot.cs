/*
 * Spins an object and runs an EEG headset display. ConstantRot either rewrites the local Euler
 * angles each frame or applies an incremental Rotate about one chosen axis. In EEGCurveManager,
 * clickEEG starts the ShowJM loop, which follows headset connection and signal quality and
 * switches the jm panels on or off. Once connected, ShowEEGCure draws a scrolling raw-wave line:
 * UpdataHeadsetData writes the clamped sample into type, and UpdateRawVector reads it. While jm3
 * is active, FixedUpdate eases eight band bars and a texture offset toward live values. Disable
 * stops everything, and isShow guards against starting the curve twice.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ConstantRot : MonoBehaviour
{
    /// <summary>
    /// localEulerAngles sets absolute angles each frame, while rotate adds a rotation in local
    /// space about the axis chosen by rForce.
    /// </summary>
    public enum rotType { localEulerAngles, rotate };
    public enum rotateForce { forward, right, up };
    public rotType rType;

    public rotateForce rForce;
   
    public bool lockX, lockY, lockZ;
    /// <summary>
    /// In localEulerAngles mode, unlocked angles fall by rotateSpeed degrees per second. At
    /// rotateSpeed 1 and 60 fps, rotX drops about 0.0167 each frame.
    /// </summary>
    public float rotX = 30f, rotY = 30f, rotZ = 30f;
    public float rotateSpeed = 1f;

    private bool _CanRotate = true;
    
    public bool CanRotate
    {
        get { return _CanRotate; }
        set { _CanRotate = value; }
    }

    // Update is called once per frame
    void Update()
    {
        if (_CanRotate && rType == rotType.localEulerAngles)
        {
            // A locked axis copies the transform's current angle, so it keeps whatever value it
            // already has.
            if (lockX) { rotX = this.transform.localEulerAngles.x; }
            else { rotX -= rotateSpeed * Time.deltaTime; }

            if (lockY) { rotY = this.transform.localEulerAngles.y; }
            else { rotY -= rotateSpeed * Time.deltaTime; }

            if (lockZ) { rotZ = this.transform.localEulerAngles.z; }
            else { rotZ -= rotateSpeed * Time.deltaTime; }

            this.transform.localEulerAngles = new Vector3(rotX, rotY, rotZ);
        }
        else if (_CanRotate && rType == rotType.rotate)
        {
            // rForce holds one value, so at most one of these three branches runs per frame.
            if (rForce == rotateForce.forward)
            {
                this.transform.Rotate(Vector3.forward * Time.deltaTime * rotateSpeed);
            }
            if (rForce == rotateForce.right)
            {
                this.transform.Rotate(Vector3.right * Time.deltaTime * rotateSpeed);
            }
            if (rForce == rotateForce.up)
            {
                this.transform.Rotate(Vector3.up * Time.deltaTime * rotateSpeed);
            }
        }
    }
}
public class EEGCurveManager : MonoBehaviour
{
	/// <summary>
	/// Set in Start, so the last instance to start is the one other code reaches.
	/// </summary>
	public static EEGCurveManager instance;

	private Camera curveCamera;

	public int segments = 50;   //绘制的段数
	public float moveSpeed;
	public Material lineMaterial;//线材质
	public float lineY;
	public float lineX;
	public float lineX2;
	public Vector2[] linepoints;

	public GameObject detection;

	public float lineWeiht = 2f;

	public UILabel sgValue;

	VectorLine line;
	public Vector2[] curvePoints;

	/// <summary>
	/// UpdateRawVector loops only while rawOnce is true. InitLine sets it, and medOnce and attOnce
	/// start false for the other two curve loops.
	/// </summary>
	bool   rawOnce = true;
	bool   medOnce = false;
	bool   attOnce = false;

	/// <summary>
	/// Selects what UpdataHeadsetData copies into type. Only 0, the raw wave, is handled.
	/// </summary>
	int    dataType;
	public double type;
	/// <summary>
	/// True while the curve coroutines run. ShowEEGCure returns early while it is set, and ShowJM
	/// clears it on disconnect.
	/// </summary>
	bool   isShow = false;
	public Camera ca;

	/// <summary>
	/// Screen height over 768. A 1536-pixel-high screen gives 2.
	/// </summary>
	float  seedOfScreen;
	public GameObject zeroLineX1;
	public GameObject zeroLineX2;


	public GameObject jm1;

	public GameObject jm2;

	public GameObject jm3;

	public GameObject jm4;

	public GameObject jm_5_1;

	public UISprite sprite1;
	public UISprite sprite2;
	public UISprite sprite3;
	public UISprite sprite4;
	public UISprite sprite5;
	public UISprite sprite6;
	public UISprite sprite7;
	public UISprite sprite8;

	public GameObject AllSprite;
	public GameObject attBrain;
	public GameObject medBrain;
	public GameObject CameraTGA;

	public int materialIndex = 0;

	public string textureName = "_MainTex";

	public Material brainM;

	public GameObject failSprite;
	public GameObject successSprite;

	Vector2 uvOffset = Vector2.zero;


	float num1;
	float num2;
	float num3;
	float num4;
	float num5;
	float num6;
	float num7;
	float num8;


	float beforeValue;
	float offsetBeforValue;

	public float valueNum = 1.0f;
	/// <summary>
	/// Step per FixedUpdate for uvOffset.y. It is negative, so adding it moves the offset down.
	/// </summary>
	float offset = -0.005f;
	float curValue;

	void Start()
	{
		instance = this;
		detection.SetActive(false);
		isShow = false;
	}

	/// <summary>
	/// Starts ShowJM by name so that Disable can stop it with StopCoroutine("ShowJM").
	/// </summary>
	void clickEEG(){
		detection.SetActive(true);
		jm1.SetActive(true);
		uvOffset.y = -0.001f;

		StartCoroutine("ShowJM");
		AllSprite.SetActive(false);
	}

	/// <summary>
	/// isJM is never set inside the loop, so this polls every frame until Disable stops it.
	/// </summary>
	IEnumerator ShowJM()
	{

		bool isJM = false;
		float brainCount = 0.0f;
		while (!isJM)
		{
			// With jm4 shown, the brain tint moves toward red when attention is at least
			// meditation, and toward blue otherwise. brainCount cycles 0.3, 0.6, 0.9, 1.2, and
			// Color.Lerp clamps t, so 1.2 reaches the full target.
			if (jm4.activeSelf)
			{
				if (ThinkGearManager.instance.GetAttention() >= ThinkGearManager.instance.GetMeditation())
				{
					if (brainM.GetColor("_TintColor").a != 220f / 255f)
					{
						if (brainCount >= 1.0f)
						{
							brainCount = 0f;
						}
						brainCount += 0.3f;
					}
					brainM.SetColor("_TintColor", Color.Lerp(brainM.GetColor("_TintColor"), new Color(220f / 255f, 50f / 255f, 50f / 255f), brainCount));
				}
				else
				{
					if (brainM.GetColor("_TintColor").a != 50f / 255f)
					{
						if (brainCount >= 1.0f)
						{
							brainCount = 0f;
						}
						brainCount += 0.3f;
					}
					brainM.SetColor("_TintColor", Color.Lerp(brainM.GetColor("_TintColor"), new Color(50f / 255f, 120f / 255f, 220f / 255f), brainCount));
				}
			}
			if (ThinkGearManager.instance.bAndroidHeadsetConnected)
			{
				print(isShow+"   iso");
				// Until the curve is running, this step repeats every frame. The curve starts only
				// once jm2's "Take 001" animation has stopped playing.
				if (!isShow)
				{
					uvOffset.y = -0.001f;
					successSprite.SetActive(true);
					failSprite.SetActive(false);

					jm2.SetActive(true);
					print("line show  " + jm2.GetComponent<Animation>().IsPlaying("Take 001"));
					if (!jm2.GetComponent<Animation>().IsPlaying("Take 001"))
					{
						ShowEEGCure();
					}
				}
				// Quality 0 shows jm3 and pauses this loop for 2 seconds before the bars and jm4
				// appear. This repeats on each pass while quality stays 0.
				if (ThinkGearManager.instance.GetWave_quality() == 0)  //可以开始体验头环功能
				{
					successSprite.SetActive(false);
					failSprite.SetActive(false);
					jm3.SetActive(true);

					yield return new WaitForSeconds(2.0f);

					AllSprite.SetActive(true);
					jm4.SetActive(true);
				}
				else
				{
					// Quality dropped after jm3 was shown, so the display falls back to the jm2
					// stage.
					if (jm3.activeSelf)
					{
						successSprite.SetActive(true);
						failSprite.SetActive(false);
						AllSprite.SetActive(false);
						jm3.SetActive(false);
						jm4.SetActive(false);
						jm2.SetActive(true);
					}
					
				}
			}
			else
			{
				// On disconnect, this hides the line and later panels and clears isShow, so a
				// reconnect restarts the curve.
				successSprite.SetActive(true);
				failSprite.SetActive(true);
				if (jm2.activeSelf)
				{
					jm2.SetActive(false);
					if (line != null && line.vectorObject != null)
					{
						line.active=false;
					}
					print(" jm2 false  line.active = " + (line != null && line.active));
				}
				if (jm3.activeSelf)
				{
					jm3.SetActive(false);
					AllSprite.SetActive(false);
					jm4.SetActive(false);
				}
				isShow = false;
			}
			yield return null;
		}
	}

	/// <summary>
	/// Moves each bar's fillAmount 0.005 per call toward its band share. A fill of 0.30 with target
	/// 0.32 takes 4 calls. The sprite-to-band mapping is not in index order.
	/// </summary>
	void SpriteJump() { 	
		num1 = SetHeadData () [7];
		num2 = SetHeadData () [6];
		num3 = SetHeadData () [1];
		num4 = SetHeadData () [0];
		num5 = SetHeadData () [3];
		num6 = SetHeadData () [2];
		num7 = SetHeadData () [5];
		num8 = SetHeadData () [4];


		if(sprite1.fillAmount > num1){
			sprite1.fillAmount -= 0.005f;

		}else if(sprite1.fillAmount < num1){
			sprite1.fillAmount += 0.005f;
		}
		if(sprite2.fillAmount > num2){
			sprite2.fillAmount -= 0.005f;
		}else if(sprite2.fillAmount < num2){
			sprite2.fillAmount += 0.005f;
		}
		if(sprite3.fillAmount > num3){
			sprite3.fillAmount -= 0.005f;
		}else if(sprite3.fillAmount < num3){
			sprite3.fillAmount += 0.005f;
		}
		if(sprite4.fillAmount > num4){
			sprite4.fillAmount -= 0.005f;
		}else if(sprite4.fillAmount < num4){
			sprite4.fillAmount += 0.005f;
		}
		if(sprite5.fillAmount > num5){
			sprite5.fillAmount -= 0.005f;
		}else if(sprite5.fillAmount < num5){
			sprite5.fillAmount += 0.005f;
		}
		if(sprite6.fillAmount > num6){
			sprite6.fillAmount -= 0.005f;
		}else if(sprite6.fillAmount < num6){
			sprite6.fillAmount += 0.005f;
		}
		if(sprite7.fillAmount > num7){
			sprite7.fillAmount -= 0.005f;
		}else if(sprite7.fillAmount < num7){
			sprite7.fillAmount += 0.005f;
		}
		if(sprite8.fillAmount > num8){
			sprite8.fillAmount -= 0.005f;
		}else if(sprite8.fillAmount < num8){
			sprite8.fillAmount += 0.005f;
		}



	}

	void FixedUpdate()
	{
		// Hides the renderer of the object named "Vector line" whenever detection is inactive.
		if (GameObject.Find ("Vector line") != null) {
			if (!detection.activeSelf) {
				GameObject.Find ("Vector line").GetComponent<MeshRenderer> ().enabled = false;
			}
		}

		if (jm3.activeSelf) {
			SpriteJump ();
			ScrollingUV ();
		}
	}

	/// <summary>
	/// The target offset is -attention/200, so attention 60 gives -0.3. The offset steps 0.005
	/// toward it and is clamped at the target.
	/// </summary>
	void ScrollingUV()
	{
		curValue = ThinkGearManager.instance.GetAttention () / 200f;

		if (uvOffset.y > -curValue)
		{
			uvOffset.y += offset;
			if (uvOffset.y <= -curValue)
			{
				uvOffset.y = -curValue;
			}

		}
		else if (uvOffset.y < -curValue)
		{
			uvOffset.y -= offset;
			if (uvOffset.y >= -curValue)
			{
				uvOffset.y = -curValue;
			}
		}

		if (jm_5_1.GetComponent<MeshRenderer>().GetComponent<Renderer>().enabled)
		{
			jm_5_1.GetComponent<MeshRenderer>().GetComponent<Renderer>().materials[materialIndex].SetTextureOffset(textureName, uvOffset);
		}
	}

	void ShowEEGCure()
	{
		print ("line show b" + isShow);
		if (isShow)
		{
			return;
		}

		// Builds the line on first use, or again if its object is gone.
		if (line == null || line.vectorObject == null)
		{
			InitLine();
		}

		line.active = true;

		// A disconnect clears isShow but leaves these running, so stop them before starting again.
		StopCoroutine("UpdateRawVector");
		StopCoroutine("UpdataHeadsetData");
		StartCoroutine("UpdateRawVector");
		StartCoroutine("UpdataHeadsetData");
		isShow = true;
	}


	/// <summary>
	/// StopCoroutine with a name stops only coroutines started by that name, which all three here
	/// were. The line itself is hidden by FixedUpdate once detection is off.
	/// </summary>
	public void Disable()
	{
		detection.SetActive(false);

		StopCoroutine("UpdateRawVector");
		StopCoroutine("UpdataHeadsetData");
		StopCoroutine("ShowJM");
		jm1.SetActive(false);
		jm2.SetActive(false);
		jm3.SetActive(false);
		jm4.SetActive(false);
	
		isShow = false;
	}
		

	/// <summary>
	/// Screen x runs from zeroLineX1 to zeroLineX2 and screen y from zeroLineX2, both through
	/// camera ca. The curve is built from segments+1 points all at lineY, so segments 50 gives a
	/// flat line of 51 points. It starts inactive until ShowEEGCure turns it on.
	/// </summary>
	void InitLine()
	{
		seedOfScreen = 1f / 768f * Screen.height; //计算常数，用于计算线的坐标

		linepoints = new Vector2[segments + 1];
		line = new VectorLine("line", linepoints, lineMaterial, lineWeiht, LineType.Continuous);
		Vector.SetColor(line, new Color(0f, (185f / 255f), (242f / 255f)));
		lineX = ca.WorldToScreenPoint(zeroLineX1.transform.position).x;
		lineX2 = ca.WorldToScreenPoint(zeroLineX2.transform.position).x;
		lineY = ca.WorldToScreenPoint(zeroLineX2.transform.position).y;
		curvePoints = new Vector2[4];
		curvePoints[0] = new Vector2(lineX, lineY);
		curvePoints[1] = new Vector2(lineX + (lineX2 - lineX) * 0.333f, lineY);
		curvePoints[2] = new Vector2(lineX2, lineY);
		curvePoints[3] = new Vector2(lineX + (lineX2 - lineX) * 0.666f, lineY);
		Vector.MakeCurveInLine(line, curvePoints, segments);
		Vector.DrawLine(line);
		rawOnce = true;
		Vector.SetVectorCamDepth(100);
		line.active = false;

	}

	/// <summary>
	/// Flattens every point back to lineY and keeps its x.
	/// </summary>
	void ResetVector()
	{
		for (int i = 0; i < linepoints.Length; i++)
		{
			if (i != linepoints.Length - 1)
			{
				linepoints[i] = new Vector2(linepoints[i].x, lineY);
			}
			else
			{
				linepoints[i] = new Vector2(linepoints[i].x, lineY);
			}
		}
		Vector.DrawLine(line);
	}

	void CheckingClickScreen()
	{
		Disable();
	}

	/// <summary>
	/// Every moveSpeed seconds, each point takes its right neighbour's y while x stays fixed, so
	/// the wave scrolls left. The last point gets the newest sample: type 1056 on a 768-high screen
	/// sits 52.8 pixels above lineY.
	/// </summary>
	IEnumerator UpdateRawVector()
	{

		while (rawOnce)
		{
			for (int i = 0; i < linepoints.Length; i++)
			{
				sgValue.text = ThinkGearManager.instance.GetWave_quality().ToString();
				if (i != linepoints.Length - 1)
				{
					linepoints[i] = new Vector2(linepoints[i].x, linepoints[i + 1].y);
				}
				else
				{
					linepoints[i] = new Vector2(linepoints[i].x, (float)(type * 0.01f)  * seedOfScreen * 5 + lineY);
				}
			}
			Vector.DrawLine(line);
			yield return new WaitForSeconds(moveSpeed);

		}

	}

	/// <summary>
	/// Same scroll as the raw curve, around mid-screen. Meditation 100 gives 10 pixels above the
	/// middle.
	/// </summary>
	IEnumerator UpdateMedVector()
	{

		while (medOnce)
		{
			for (int i = 0; i < linepoints.Length; i++)
			{
				if (i != linepoints.Length - 1)
				{
					linepoints[i] = new Vector2(linepoints[i].x, linepoints[i + 1].y);
				}
				else
				{
					linepoints[i] = new Vector2(linepoints[i].x, (ThinkGearManager.instance.GetMeditation() * 0.1f) + ((float)Screen.height / 2.0f));
				}
			}
			Vector.DrawLine(line);
			yield return new WaitForSeconds(moveSpeed);

		}

	}

	IEnumerator UpdateAttVector()
	{

		while (attOnce)
		{
			for (int i = 0; i < linepoints.Length; i++)
			{
				if (i != linepoints.Length - 1)
				{
					linepoints[i] = new Vector2(linepoints[i].x, linepoints[i + 1].y);
				}
				else
				{
					linepoints[i] = new Vector2(linepoints[i].x, ThinkGearManager.instance.GetAttention() * 0.01f + ((float)Screen.height / 2.0f));
				}
			}
			Vector.DrawLine(line);
			yield return new WaitForSeconds(moveSpeed);

		}

	}

	/// <summary>
	/// Polls every frame and clamps the raw reading to ±1056, so 1500 becomes 1056.
	/// </summary>
	IEnumerator UpdataHeadsetData()
	{

		while (true)
		{
			switch (dataType)
			{
			//原波
			case 0:
				type = ThinkGearManager.instance.GetRaw();
				if (type > 1056)
				{
					type = 1056;

				}
				if (type < -1056)
				{
					type = -1056;
				}
				break;
			}

			yield return null;
		}

	}
		

	/// <summary>
	/// Each band is weighted (alpha and beta ×3, gamma ×1, theta ÷6, delta ÷10) and divided by the
	/// weighted sum, so the eight shares add to 1. If all bands are equal, the sum is about 14.27
	/// times one band, and high alpha gets about 0.21.
	/// </summary>
	public float[] SetHeadData(){
		float[] eegValue = new float[8];

		float  sumValue = ThinkGearManager.instance.GetHighAlpha()*3f + ThinkGearManager.instance.GetLowAlpha()*3f +ThinkGearManager.instance.GetHighBeta()*3f + ThinkGearManager.instance.GetLowBeta()*3f + ThinkGearManager.instance.GetHighGamma () + ThinkGearManager.instance.GetLowGamma ()+ ThinkGearManager.instance.GetTheta()/6f  + ThinkGearManager.instance.GetDelta()/10f;
		eegValue[0]=ThinkGearManager.instance.GetHighAlpha()*3/sumValue;
		eegValue[1]=ThinkGearManager.instance.GetLowAlpha()*3/sumValue;
		eegValue[2]=ThinkGearManager.instance.GetHighBeta()*3/sumValue;
		eegValue[3]=ThinkGearManager.instance.GetLowBeta()*3/sumValue;
		eegValue[4]=ThinkGearManager.instance.GetHighGamma()/sumValue;
		eegValue[5]=ThinkGearManager.instance.GetLowGamma()/sumValue;
		eegValue[6]=ThinkGearManager.instance.GetTheta()/6f/sumValue;
		eegValue[7]=ThinkGearManager.instance.GetDelta()/10f/sumValue;
		return eegValue;
	}

}
