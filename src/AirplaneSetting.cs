/*
 * Drives a player plane each frame: it moves the plane by tilt, by touch drag or toward a
 * face-tracked target depending on the play mode, fires bullets on a timer, ends invincibility
 * when its timer runs out, and starts the super bubble when the energy bar is full. The main plane
 * (isCanMove true) reads input. A twin made by AddTwinAirPlane is a scaled clone parented under
 * the main plane with isCanMove false, so it follows the main plane, skips movement and the super
 * bubble trigger, but still fires. Pickups arrive through OnTriggerEnter and go to AddBuff, whose
 * plane-size buffs call SetCurrentAirPlane. SetCurrentAirPlane fills the bullet angle and
 * spawn-point arrays, and until it runs SendBullet spawns nothing.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
public class AirplaneSetting : MonoBehaviour
{
    [Header("按键移动")]
    public bool isCanMove = true;
    /// <summary>
    /// Transform that input actually moves; every movement path writes its localPosition and clamps
    /// it to the limits computed in Start.
    /// </summary>
    public Transform moveObj;
    /// <summary>
    /// Gap between the plane and the finger's canvas point, captured on press, so dragging keeps
    /// that gap instead of snapping the plane under the finger.
    /// </summary>
    private Vector3 offset;
    [Header("移动速度")]
    public float xMoveSpeed;
    public float yMoveSpeed;

    /// <summary>
    /// Dead zone for accelerometer axes: a reading whose magnitude (after the y shift in
    /// MoveControl) does not exceed this leaves that axis still.
    /// </summary>
    public float gyroThreshold = 0.07f;

    [Header("飞机发射的子弹")]
    public BubbleKind bubbleKind;
    private Transform[] createBulletPos;
    /// <summary>
    /// Starts empty, so the firing loop spawns nothing until SetCurrentAirPlane copies the active
    /// plane's angles; entry i pairs with createBulletPos[i].
    /// </summary>
    private float[] bulleAngle = new float[0];
    public BulletSetting bulletPrefab;
    public GameObject superBubblePrefab;
    [HideInInspector]
    public bool isSentSuperBubble = false;
    private float createBulletTime;
    /// <summary>
    /// Gates each volley; ReadySentSuperBubble also sets it on every plane under the main one, and
    /// a twin copies the main plane's remaining time in Start.
    /// </summary>
    public Cp_Timer bulletTime = new Cp_Timer();
    /// <summary>
    /// Separate timer for the shot sound, reset to 0.15 s after each play, independent of the fire
    /// interval.
    /// </summary>
    private Cp_Timer bulletMusicTime = new Cp_Timer();

    /// <summary>
    /// Clamp bounds for moveObj's local position, filled in Start from the canvas height and the
    /// configured airplane data.
    /// </summary>
    private float limitUpPos , limitDownPos , limitLeftPos , limitRightPos;

    [Header("飞机攻击力,无敌,特效")]
    public ThreeAirplane[] threeAirplane;
    [HideInInspector]
    public float attackValue;
    [HideInInspector]
    public bool isInvincle = false;
    private Cp_Timer invincleTime = new Cp_Timer();
    public Animator invincleAnim;
    public GameObject invincleCircleEffect;

    [HideInInspector]
    public AirplaneSetting twinAirplane;

    public GameObject deadEffect;

    /// <summary>
    /// Resets both timers, rolls the speeds, derives the limits, then splits on isCanMove: the
    /// player plane is placed at its start point, while a twin syncs the super bubble state and
    /// drops its cloned DaZhao child.
    /// </summary>
    void Start()
    {
        bulletTime.Set(0);
        bulletMusicTime.Set(0);
        SetAirPlaneSpeed();
        // Keeps the plane's whole height on screen, e.g. a canvas height of 1920 and a plane
        // height of 200 give limitUpPos 960 - 100 = 860 and limitDownPos -860.
        limitUpPos = UIManager.instance.canvasSize.y / 2f - GameHelp.GetInstance().airplaneData.airplaneSize.y / 2f ;
        limitDownPos = -UIManager.instance.canvasSize.y / 2f + GameHelp.GetInstance().airplaneData.airplaneSize.y / 2f ;
        limitLeftPos = GameHelp.GetInstance().airplaneData.airplaneLeftLimitPos ;
        limitRightPos = GameHelp.GetInstance().airplaneData.airplaneRightLimitPos ;
        createBulletTime = GameHelp.GetInstance().bulletData.createBulletTime;
        if (isCanMove)
        {
            // Face mode starts at the tracked target; other modes start centred horizontally at
            // the lowest allowed y.
            if (GameHelp.GetInstance().currPlayGameMode == PlayGameMode.FaceMotion)
            {
                this.transform.localPosition = new Vector3(FaceMotionMain.instance.targetPos.x , FaceMotionMain.instance.targetPos.y , -1);
            }else
                this.transform.localPosition = new Vector3(0, limitDownPos, -1);
        }else
        {
            // Only a twin reaches here; it adopts the main plane's super bubble state and
            // remaining bullet time so both return to normal fire together.
            if (GameMain.instance.aipPlane.bubbleKind == BubbleKind.SuperBubble)
            {
                this.bubbleKind = BubbleKind.SuperBubble;
                this.bulletTime.Set(GameMain.instance.aipPlane.bulletTime.GetTimeLeft());
            }
            // Instantiating the main plane also clones any DaZhao super bubble child it holds; the
            // first such child is removed from the twin.
            for (int i = 0; i < this.transform.childCount; i++)
            {
                if (this.transform.GetChild(i).name == "DaZhao")
                {
                    Destroy(this.transform.GetChild(i).gameObject);
                    break;
                }
            }
        }
        // Stays hidden until SetDead shows it.
        deadEffect.SetActive(false);
    }

    /// <summary>
    /// Per-frame order: move, fire, expire invincibility, then check the super bubble trigger.
    /// </summary>
    void Update()
    {
        MoveControl();
        SendBullet();
        BeginInvincle();
        ReadySentSuperBubble();
    }
    /// <summary>
    /// Picks each speed uniformly within the current level's configured range; currLevel indexes
    /// the min and max arrays, so it must stay within their length.
    /// </summary>
    public void SetAirPlaneSpeed()
    {
        xMoveSpeed = Random.Range(GameHelp.GetInstance().airplaneData.airplaneXSpeedMin[GameHelp.GetInstance().currLevel], GameHelp.GetInstance().airplaneData.airplaneXSpeedMax[GameHelp.GetInstance().currLevel]);
        yMoveSpeed = Random.Range(GameHelp.GetInstance().airplaneData.airplaneYSpeedMin[GameHelp.GetInstance().currLevel], GameHelp.GetInstance().airplaneData.airplaneYSpeedMax[GameHelp.GetInstance().currLevel]);
    }
    /// <summary>
    /// Does nothing after the game ends or on a twin. Gyro and touch modes are handled explicitly,
    /// and every other mode takes the face-tracking branch.
    /// </summary>
    private void MoveControl()
    {
        if (GameMain.instance.isEnd) return;
        if (!isCanMove) return;
        #region 陀螺仪控制
        if (GameHelp.GetInstance().currPlayGameMode == PlayGameMode.Gyro)
        {
            Vector3 acceleration = Input.acceleration;
            debugList.Add(acceleration);
            if (debugList.Count > 15)
                debugList.RemoveAt(0);
            // A reading past the threshold moves left when negative and right when positive, at
            // xMoveSpeed per second.
            if (Mathf.Abs(acceleration.x) > gyroThreshold)
            {
                if (acceleration.x < 0)
                {
                    AirplaneMoveLeft();
                }else
                    AirplaneMoveRight();
            }
            // y is shifted by 0.7 before the test, so with threshold 0.07 the plane rests for y
            // between -0.77 and -0.63, moves down below -0.77 and moves up above -0.63.
            if (Mathf.Abs(acceleration.y + 0.7f) > gyroThreshold)
            {
                if (acceleration.y + 0.7f < 0)
                {
                    AirplaneMoveDown();
                }else
                    AirplaneMoveUp();
            }
        }
        #endregion

        #region 触控触摸移动
        else if (GameHelp.GetInstance().currPlayGameMode == PlayGameMode.PhoneTouch)
        {
            // Viewport (0..1) maps to canvas units centred on 0, e.g. viewport x 0.75 on a
            // 1080-wide canvas gives 1080 * 0.25 = 270.
            if (Input.GetMouseButtonDown(0))
            {
                Vector3 v3 = Camera.main.ScreenToViewportPoint(Input.mousePosition);
                float xOffset = UIManager.instance.canvasSize.x * (v3.x - 0.5f);
                float yOffset = UIManager.instance.canvasSize.y * (v3.y - 0.5f) ;
                offset = moveObj.localPosition - new Vector3(xOffset, yOffset, moveObj.localPosition.z);
            }
            // While held, follow the finger with the press offset, then clamp to the limits.
            if (Input.GetMouseButton(0))
            {
                Vector3 v3 = Camera.main.ScreenToViewportPoint(Input.mousePosition);
                float xOffset = UIManager.instance.canvasSize.x * (v3.x - 0.5f);
                float yOffset = UIManager.instance.canvasSize.y * (v3.y - 0.5f) ;
                moveObj.localPosition = new Vector3(xOffset, yOffset, moveObj.localPosition.z) + offset;
                moveObj.localPosition = new Vector3(Mathf.Clamp(moveObj.localPosition.x , limitLeftPos , limitRightPos), Mathf.Clamp(moveObj.localPosition.y, limitDownPos, limitUpPos), moveObj.localPosition.z);
            }
        }
        #endregion
        #region 张嘴移动
        else
        {
            // The target is the tracked point moved 250 down and clamped; each frame closes 10% of
            // the remaining distance, so the motion is smoothed and depends on frame rate.
            Vector3 temp = FaceMotionMain.instance.targetPos + new Vector3(0, -250, 0);
            temp.x = Mathf.Clamp(temp.x, limitLeftPos, limitRightPos);
            temp.y = Mathf.Clamp(temp.y, limitDownPos, limitUpPos);
            temp.z = this.moveObj.localPosition.z;
            moveObj.localPosition = Vector3.Lerp(moveObj.localPosition , temp , 0.1f);
        }
        #endregion
    }
    /// <summary>
    /// Each move step adds speed × deltaTime and uses Min or Max rather than Clamp, since only one
    /// bound can be crossed in that direction.
    /// </summary>
    private void AirplaneMoveUp()
    {
        float yPos = Mathf.Min(moveObj.localPosition.y + Time.deltaTime * yMoveSpeed, limitUpPos);
        moveObj.localPosition = new Vector3(moveObj.localPosition.x, yPos, moveObj.localPosition.z);
    }
    private void AirplaneMoveDown()
    {
        float yPos = Mathf.Max(moveObj.localPosition.y - Time.deltaTime * yMoveSpeed, limitDownPos);
        moveObj.localPosition = new Vector3(moveObj.localPosition.x, yPos, moveObj.localPosition.z);
    }
    private void AirplaneMoveLeft()
    {
        float xPos = Mathf.Max(moveObj.localPosition.x - Time.deltaTime * xMoveSpeed, limitLeftPos);
        moveObj.localPosition = new Vector3(xPos, moveObj.localPosition.y, moveObj.localPosition.z);
    }
    private void AirplaneMoveRight()
    {
        float xPos = Mathf.Min(moveObj.localPosition.x + Time.deltaTime * xMoveSpeed, limitRightPos);
        moveObj.localPosition = new Vector3(xPos, moveObj.localPosition.y, moveObj.localPosition.z);
    }
    // 飞机匀速发射子弹
    private void SendBullet()
    {
        if (GameMain.instance.isEnd) return;
        // In normal mode, expiry spawns one bullet per angle at the matching spawn point, parents
        // it to the canvas, links it back to this plane and restarts the timer with the configured
        // interval.
        if (bulletTime.IsTimeOut())
        {
            if (bubbleKind == BubbleKind.NormalBubble)
            {
                for (int i = 0; i < bulleAngle.Length; i++)
                {
                    var bullet = Instantiate(bulletPrefab);
                    bullet.transform.position = createBulletPos[i].position;
                    bullet.angleOffset = bulleAngle[i];
                    bullet.transform.SetParent(UIManager.instance.canvas.transform);
                    bullet.aipPlane = this;
                }
                bulletTime.Set(createBulletTime);
            }else
            {
                // Expiry in super bubble mode (set to 2.2 s by ReadySentSuperBubble) returns to
                // normal fire and delays the next volley by 0.5 s.
                this.bubbleKind = BubbleKind.NormalBubble;
                bulletTime.Set(0.5f);
            }
        }
        // Only the moving plane plays the shot sound, so a twin adds no extra audio.
        if (isCanMove && bubbleKind == BubbleKind.NormalBubble && bulletMusicTime.IsTimeOut())
        {
            AudioManage.instance.PlayOnceAudio(KillVirusMusic.Bullet, 0, 0.5f, 1);
            bulletMusicTime.Set(0.15f);
        }
        
    }
    
    /// <summary>
    /// Maps the kind to an index into threeAirplane (small 0, mid 1, big 2; an unlisted kind stays
    /// 0), plays a change effect removed after 2 s, shows only that plane, and copies its bullet
    /// angles, spawn points and attack value here; threeAirplane needs at least index + 1 entries.
    /// </summary>
    public void SetCurrentAirPlane(AirplaneKind kind)
    {
        int index = 0;
        switch (kind)
        {
            case AirplaneKind.SmallAirplane:
                index = 0;
                break;
            case AirplaneKind.MidAirplane:
                index = 1;
                break;
            case AirplaneKind.BigAirplane:
                index = 2;
                break;
        }

        var effect = Instantiate(changePlaneEffect);
        effect.transform.SetParent(this.transform);
        effect.transform.localPosition = new Vector3(0, 0, -10);
        effect.transform.localScale = changePlaneEffect.transform.localScale;
        Destroy(effect, 2f);
        for (int i = 0; i < threeAirplane.Length; i++)
        {
            if (i == index)
            {
                threeAirplane[i].gameObject.SetActive(true);
            }else
            {
                threeAirplane[i].gameObject.SetActive(false);
            }
        }
        bulleAngle = threeAirplane[index].bulleAngle;
        createBulletPos = threeAirplane[index].createBulletPos;
        // attackValue is read only after SetAttackValue has been called on the chosen plane.
        threeAirplane[index].SetAttackValue();
        this.attackValue = threeAirplane[index].attackValue;
    }
    public GameObject changePlaneEffect;
    #region 双飞机 
    /// <summary>
    /// Does nothing if a twin exists. Otherwise it clones the main plane (GameMain's aipPlane,
    /// which need not be this one) as its child 100 units left at 70% scale, turns off its
    /// movement, and gives it the kind of whichever of this plane's threeAirplane is active. It
    /// also strips the twin's SphereCollider.
    /// </summary>
    public void AddTwinAirPlane()
    {
        if (this.twinAirplane == null)
        {
            twinAirplane = Instantiate(GameMain.instance.aipPlane);
            twinAirplane.transform.SetParent(GameMain.instance.aipPlane.transform);
            twinAirplane.transform.localScale = Vector3.one * 0.7f;
            twinAirplane.transform.localPosition = new Vector3(-100, 0, 0);
            twinAirplane.isCanMove = false;
            for (int i = 0; i < threeAirplane.Length; i++)
            {
                if (threeAirplane[i].gameObject.activeInHierarchy)
                {
                    twinAirplane.SetCurrentAirPlane(this.threeAirplane[i].airplaneKind);
                    break;
                }
            }
            Destroy(twinAirplane.GetComponent<SphereCollider>());
        }
    }
    #endregion
    #region 无敌
    /// <summary>
    /// Polled every frame: once the timer expires it restarts the Idle animation from its first
    /// frame, hides the circle and clears the flag.
    /// </summary>
    private void BeginInvincle()
    {
        if (isInvincle && invincleTime.IsTimeOut())
        {
            this.invincleAnim.Play("Idle" , 0 , 0);
            invincleCircleEffect.gameObject.SetActive(false);
            isInvincle = false;
        }
    }
    /// <summary>
    /// Passing false only clears the flag and leaves the animation and circle as they are; passing
    /// true runs the timer for time seconds (default 0) and plays BeHit.
    /// </summary>
    public void SetInvincle(bool isHit , float time = 0)
    {
        isInvincle = isHit;
        if (isInvincle)
        {
            invincleTime.Set(time);
            this.invincleAnim.Play("BeHit" , 0 , 0);
            invincleCircleEffect.gameObject.SetActive(true);
        }
    }
    #endregion
    #region Buff
    /// <summary>
    /// Refreshes the first buff of that type to lastTime and rebuilds its UI; does nothing if no
    /// such buff exists.
    /// </summary>
    public void AddBuffLastTime(PropAddBuff buffType , float lastTime)
    {
        for (int i = 0; i < allBuff.Count; i++)
        {
            if (allBuff[i].propAddBuff == buffType)
            {
                allBuff[i].buffLastTime = lastTime;
                allBuff[i].CreateBuffUI();
                return;
            }
        }
    }
    /// <summary>
    /// Returns the first buff of that type in allBuff, or null.
    /// </summary>
    public GameBuffSetting ContainOneBuff(PropAddBuff buffType)
    {
        GameBuffSetting gb = null;
        for (int i = 0; i < allBuff.Count; i++)
        {
            if (allBuff[i].propAddBuff == buffType)
            {
                gb = allBuff[i];
                break;
            }
        }
        return gb;
    }
    /// <summary>
    /// Every type follows one pattern: if present, refresh it to the configured duration; otherwise
    /// create one from GameMain's prefab, set its type and time, build its UI and add it to
    /// allBuff. The mid and big plane buffs first remove each other and then switch the model, the
    /// twin buff spawns the twin, and the weak buff hits current viruses.
    /// </summary>
    public void AddBuff(PropAddBuff buffType)
    {
        GameBuffSetting currBuff = ContainOneBuff(buffType);
        float lastTime = GameHelp.GetInstance().propData.buffLastTime;
        switch (buffType)
        {
            case PropAddBuff.MiddleAirplaneBuff:
                GameBuffSetting highBuff = ContainOneBuff(PropAddBuff.HighAirplaneBuff);
                if (highBuff != null)
                {
                    highBuff.RemoveBuff();
                }
                if (currBuff != null)
                {
                    // A repeat mid pickup only refreshes the time and does not call
                    // SetCurrentAirPlane again.
                    AddBuffLastTime(PropAddBuff.MiddleAirplaneBuff, lastTime);
                    break;
                }
                var gb = Instantiate(GameMain.instance.gameBuffPrefab);
                gb.buffLastTime = lastTime;
                gb.propAddBuff = buffType;
                gb.CreateBuffUI();
                allBuff.Add(gb);
                SetCurrentAirPlane(AirplaneKind.MidAirplane);
                break;
            case PropAddBuff.HighAirplaneBuff:
                GameBuffSetting middleBuff = ContainOneBuff(PropAddBuff.MiddleAirplaneBuff);
                if (middleBuff != null)
                {
                    middleBuff.RemoveBuff();
                }
                if (currBuff != null)
                {
                    AddBuffLastTime(PropAddBuff.HighAirplaneBuff, lastTime);
                    break;
                }
                var gb1 = Instantiate(GameMain.instance.gameBuffPrefab);
                gb1.buffLastTime = lastTime;
                gb1.propAddBuff = buffType;
                gb1.CreateBuffUI();
                allBuff.Add(gb1);
                SetCurrentAirPlane(AirplaneKind.BigAirplane);
                break;
            case PropAddBuff.TwinAirplaneBuff:
                if (currBuff != null)
                {
                    AddBuffLastTime(PropAddBuff.TwinAirplaneBuff, lastTime);
                    break;
                }
                var gb2 = Instantiate(GameMain.instance.gameBuffPrefab);
                gb2.buffLastTime = lastTime;
                gb2.propAddBuff = buffType;
                gb2.CreateBuffUI();
                allBuff.Add(gb2);
                AddTwinAirPlane();
                break;
            case PropAddBuff.VirusSlowBuff:
                if (currBuff != null)
                {
                    AddBuffLastTime(PropAddBuff.VirusSlowBuff, lastTime);
                    break;
                }
                var gb3 = Instantiate(GameMain.instance.gameBuffPrefab);
                gb3.buffLastTime = lastTime;
                gb3.propAddBuff = buffType;
                gb3.CreateBuffUI();
                allBuff.Add(gb3);
                break;
            case PropAddBuff.VirusBiggerBuff:
                if (currBuff != null)
                {
                    AddBuffLastTime(PropAddBuff.VirusBiggerBuff, lastTime);
                    break;
                }
                var gb4 = Instantiate(GameMain.instance.gameBuffPrefab);
                gb4.buffLastTime = lastTime;
                gb4.propAddBuff = buffType;
                gb4.CreateBuffUI();
                allBuff.Add(gb4);
                break;
            case PropAddBuff.VirusWeakBuff:
                if (currBuff != null)
                {
                    AddBuffLastTime(PropAddBuff.VirusWeakBuff, lastTime);
                    break;
                }
                var gb5 = Instantiate(GameMain.instance.gameBuffPrefab);
                gb5.buffLastTime = lastTime;
                gb5.propAddBuff = buffType;
                gb5.CreateBuffUI();
                allBuff.Add(gb5);
                // Applied once at pickup, to the viruses that exist now.
                for (int i = 0; i < GameMain.instance.allVirus.Count; i++)
                {
                    GameMain.instance.allVirus[i].VirusWeakReduceHp(0.1f);
                }
                break;
        }
    }
    #endregion
    #region 碰撞检测
    /// <summary>
    /// Only Buff-tagged objects are handled. A prop with a PropSignUISetting grants its buff and
    /// leaves the game's prop list, and every Buff-tagged object is destroyed whether or not it has
    /// that component.
    /// </summary>
    void OnTriggerEnter(Collider other)
    {
        if (GameMain.instance.isEnd) return;
        if (other.tag == "Buff")
        {
            Debug.Log(this.transform.name + "获得道具: " + other.gameObject.name);
            var prop = other.GetComponent<PropSignUISetting>();
            if (prop)
            {
                AudioManage.instance.PlayOnceAudio(KillVirusMusic.EatProp, 0 ,1 ,1);
                AudioManage.instance.PlayOnceAudio(KillVirusMusic.EatProp, 0 ,1 ,1);
                AddBuff(prop.addBuff);
                GameMain.instance.allPropList.Remove(prop);
            }
            Destroy(other.gameObject);
        }
    }
    #endregion
    #region 跪了
    /// <summary>
    /// Removes all buffs, then moves the dead effect to the canvas before destroying the plane so
    /// the effect outlives it; its DelayDestroy, if present, removes it after 2 s.
    /// </summary>
    public void SetDead()
    {
        deadEffect.gameObject.SetActive(true);
        deadEffect.transform.SetParent(UIManager.instance.canvas.transform);
        var delayDestroy = deadEffect.GetComponent<DelayDestroy>();
        if (delayDestroy)
        {
            delayDestroy.SetDelayDestroy(2f);
        }
        for (int i = 0; i < allBuff.Count; i++)
        {
            allBuff[i].RemoveBuff();
        }
        AudioManage.instance.PlayOnceAudio(KillVirusMusic.AirplaneBoom, 0, 1, 1);
        AudioManage.instance.PlayOnceAudio(KillVirusMusic.AirplaneBoom, 0, 1, 1);
        Destroy(this.gameObject);
    }
    #endregion
    #region 超级泡泡准备发射
    /// <summary>
    /// Runs only on the main plane while one exists. Face mode fires whenever the bar is full and
    /// the mouth is open; other modes also need isSentSuperBubble, set elsewhere and cleared here.
    /// </summary>
    private void ReadySentSuperBubble()
    {
        if (GameMain.instance.aipPlane == null) return;
        if (!isCanMove) return;
        bool isReady = false;
        if (GameHelp.GetInstance().currPlayGameMode == PlayGameMode.FaceMotion)
        {
            if(UIManager.instance.energySliderUI.IsEnergySliderFull() && FaceMotionMain.instance.IsOpenMouth())
            {
                isReady = true;
            }
        }else
        {
            if (UIManager.instance.energySliderUI.IsEnergySliderFull() && isSentSuperBubble)
            {
                isReady = true;
                isSentSuperBubble = false;
            }
        }
        if (isReady)
        {
            // GetComponentsInChildren returns this plane and any twin under it; each enters super
            // bubble mode for 2.2 s, which SendBullet later turns back into normal fire.
            AirplaneSetting[] allAirplane = this.GetComponentsInChildren<AirplaneSetting>();
            for (int i = 0; i < allAirplane.Length; i++)
            {
                allAirplane[i].bubbleKind = BubbleKind.SuperBubble;
                allAirplane[i].bulletTime.Set(2.2f);
                // The shake, the delayed vibration and the energy reset run once per plane found,
                // so with a twin they run twice.
                iTween.ShakePosition(Camera.main.gameObject , new Vector3(0.15f, 0.15f , 0.15f) , 2.2f);

                StartCoroutine(ShakePhone(1.5f));
                UIManager.instance.energySliderUI.ResetEnergySlider();
                // Only the moving plane spawns the bubble, at its first spawn point, destroyed
                // after 4 s; the DaZhao name lets a twin made later find and remove its clone.
                if (allAirplane[i].isCanMove)
                {
                    var super = Instantiate(superBubblePrefab);
                    super.transform.position = createBulletPos[0].position;
                    super.transform.SetParent(this.transform);
					super.name = "DaZhao";
                    super.transform.localScale = superBubblePrefab.transform.localScale;
                    Destroy(super.gameObject, 4f);

                    // Staggered delays layer the bubble and boom sounds over about 1.4 s.
                    AudioManage.instance.PlayOnceAudio(KillVirusMusic.SuperBubble, 0, 1, 1);
                    AudioManage.instance.PlayOnceAudio(KillVirusMusic.SuperBubble, 0.3f , 1 , 1);
                    AudioManage.instance.PlayOnceAudio(KillVirusMusic.SuperBubble, 0.6f , 1 , 1);
                    AudioManage.instance.PlayOnceAudio(KillVirusMusic.SuperBubble, 0.9f , 1 , 1);
                    AudioManage.instance.PlayOnceAudio(KillVirusMusic.SuperBubble, 1.1f , 1 , 1);
                    AudioManage.instance.PlayOnceAudio(KillVirusMusic.SuperBoom, 0.5f , 1 , 1);
                    AudioManage.instance.PlayOnceAudio(KillVirusMusic.SuperBoom, 0.8f , 1 , 1);
                    AudioManage.instance.PlayOnceAudio(KillVirusMusic.SuperBoom, 1.1f , 1 , 1);
                    AudioManage.instance.PlayOnceAudio(KillVirusMusic.SuperBoom, 1.4f , 1 , 1);
                    AudioManage.instance.PlayOnceAudio(KillVirusMusic.SuperBoom, 1.43f , 1 , 1);
                    AudioManage.instance.PlayOnceAudio(KillVirusMusic.SuperBoom, 1.43f , 1 , 1);
                    AudioManage.instance.PlayOnceAudio(KillVirusMusic.SuperBoom, 1.43f , 1 , 1);
                    AudioManage.instance.PlayOnceAudio(KillVirusMusic.SuperBoom, 1.43f , 1 , 1);
                }
            }
        }
    }
    /// <summary>
    /// Vibrates the device once after delay seconds.
    /// </summary>
    private IEnumerator ShakePhone(float delay)
    {
        yield return new WaitForSeconds(delay);
        Handheld.Vibrate();
    }

    #endregion
    void OnGUI()
    {
    }

    /// <summary>
    /// This plane's buffs; AddBuff adds at most one entry per type, and SetDead calls RemoveBuff on
    /// each.
    /// </summary>
    public List<GameBuffSetting> allBuff = new List<GameBuffSetting>();

    public List<Vector3> debugList = new List<Vector3>();
}
