using UnityEngine;
using UnityEngine.UI;
#if (ENTERTAINMENTAIRPLANE)
public class VirusSetting : MonoBehaviour
{
    public enum CreateVirusWay
    {
        SplitCreate,
        ControlCreate
    }
    public CreateVirusWay currCreateVirus = CreateVirusWay.ControlCreate;


    public enum VirusScale
    {
        Nromal,
        Bigger
    }
    public VirusScale currVirusScale = VirusScale.Nromal;

    public VirusKind currVirus;
    /// <summary>
    /// 病毒分裂的概率
    /// </summary>
    public float splitProb;
    ////自动跑血的概率
    public float addHpProb;

    //////血量
    private int currHp;
    public int hp;
    //入口自动加血
    bool isAutoAddHp = false;
    //计时器
    Cp_Timer hpTimer = new Cp_Timer();
    Cp_Timer hitTimer = new Cp_Timer();

    //////怪物血量生命值
    public Text hpText;


    [Header("移动速度")]
    float xMoveSpeed;
    float yMoveSpeed;
    float limitUpPos;
    float limitDownPos;
    float limitLeftPos;
    float limitRightPos;


    /// <summary>
    /// 初始化缩放值
    /// </summary>
    Vector3 initScale;

    public GameObject addHpEffect;

    /// <summary>
    /// 爆炸特效
    /// </summary>
    public DelayDestroy boomEffect;

    //动画
    Animator[] anim;
    bool isBeHit = false;


    // Start is called before the first frame update
    void Start()
    {
        //////////计算速度
        xMoveSpeed = UnityEngine.Random.Range(GameHelp.GetInstance().virusData.virusXSpeedMin[GameHelp.GetInstance().currLevel], GameHelp.GetInstance().virusData.virusXSpeedMax[GameHelp.GetInstance().currLevel]);
        yMoveSpeed = UnityEngine.Random.Range(GameHelp.GetInstance().virusData.virusYSpeedMin[GameHelp.GetInstance().currLevel], GameHelp.GetInstance().virusData.virusYSpeedMax[GameHelp.GetInstance().currLevel]);
        this.limitUpPos = UIManager.instance.canvasSize.y / 2 + 60;
        this.limitDownPos = -UIManager.instance.canvasSize.y / 2 - 150;
        this.limitLeftPos = GameHelp.GetInstance().virusData.virusLimitLeftPos;
        this.limitRightPos = GameHelp.GetInstance().virusData.virusLimitRightPos;
        xMoveSpeed = UnityEngine.Random.value >= 0.5f ? xMoveSpeed : -xMoveSpeed;
        //////////计算缩放
        this.initScale = transform.localScale;
        //////////初始化血量
        this.currHp = this.hp;
        addHpEffect.gameObject.SetActive(false);
        boomEffect.gameObject.SetActive(false);

        //入口自动加血
        if (UnityEngine.Random.value < this.addHpProb)
        {
            isAutoAddHp = true;
        }
        anim = GetComponentsInChildren<Animator>();
        if (currVirus == VirusKind.SupreVirus)
        {
            AudioManage.instance.PlayLoopAudio(KillVirusMusic.BossAppear,0,1,1);
            AudioManage.instance.StopLoopAudio(KillVirusMusic.Bg,true);
        }
    }

    // Update is called once per frame
    void Update()
    {
        MoveControl();
        ScaleControl();
        SetHpText();
        SetAutoAddHp();
        BeHitControl();
        SetBeSuperBubbleHit();
    }

    //////////位置控制
    void MoveControl()
    {
        float yPos;
        float xPos;
        bool isFastKill = false;
        if (GameMain.instance.aipPlane && GameMain.instance.aipPlane.ContainOneBuff(PropAddBuff.VirusSlowBuff))
        {
            isFastKill = true;
        }

        if (currCreateVirus == CreateVirusWay.ControlCreate)
        {
            //移动速度
            if (isFastKill||isBeHit)
            {
                yPos = transform.localPosition.y - Time.deltaTime * yMoveSpeed*0.25f;
                xPos = transform.localPosition.x + (Time.deltaTime * xMoveSpeed*0.5f);
            }
            else
            {
                yPos = transform.localPosition.y - Time.deltaTime * yMoveSpeed;
                xPos = transform.localPosition.x + (Time.deltaTime * xMoveSpeed);
            }
           
            transform.localPosition = new Vector3(xPos, yPos, transform.localPosition.z);
            //////////到达边界，反向移动
            if (xPos >= limitRightPos)
            {
                this.xMoveSpeed=-this.xMoveSpeed;
                transform.localPosition = new Vector3(limitRightPos,yPos,transform.localPosition.z);
            }
            if (xPos <= limitLeftPos)
            {
                xMoveSpeed = -xMoveSpeed;
                transform.localPosition = new Vector3(limitLeftPos, yPos, transform.localPosition.z);
            }
            if(yPos<=limitDownPos)
            {
                transform.localPosition = new Vector3(xPos, this.limitUpPos, transform.localPosition.z);
            }
        }
        else
        {
            //移动速度
            if (isFastKill)
            {
                yPos = transform.localPosition.y + Time.deltaTime * yMoveSpeed * 0.25f;
            }
            else
            {
                yPos = transform.localPosition.y + Time.deltaTime * yMoveSpeed;
            }

            if (yPos >= 450)
            {
                currCreateVirus = CreateVirusWay.ControlCreate;
            }
            transform.localPosition = new Vector3(transform.localPosition.x,yPos, transform.localPosition.z);
        }
       
    }



    void ScaleControl()
    {
        bool isFastKill = false;
        if (GameMain.instance.aipPlane&& GameMain.instance.aipPlane.ContainOneBuff(PropAddBuff.VirusBiggerBuff))
        {
            isFastKill = true;
        }
        if (isFastKill)
        {
            if (currVirusScale == VirusScale.Nromal)
            {
                iTween.ScaleTo(gameObject, this.initScale * 1.5f, 0.8f);
                currVirusScale = VirusScale.Bigger;
            }
        }
        else
        {
            if (currVirusScale == VirusScale.Bigger)
            {
                iTween.ScaleTo(gameObject, this.initScale, 0.8f);
                currVirusScale = VirusScale.Nromal;
            }
        }
    }

    void BeHitControl()
    {
        if(isBeHit&& hitTimer.IsTimeOut())
        {
            isBeHit = false;
            if(anim==null)
            {
                anim = GetComponentsInChildren<Animator>();
            }
            
            for (int i=0;i< anim.Length; i++)
            {
                if (!anim[i].GetCurrentAnimatorStateInfo(0).IsName("Idle"))
                {
                    anim[i].Play("Idle", 0, 0);
                }
            }
        }
    }


    //////////显示病毒数血量
    void SetHpText()
    {
        this.hpText.text=GameHelp.GetScoreString(this.currHp);
        //////////击杀病毒
        if (this.currHp <= 0)
        {
            GameMain.instance.allVirus.Remove(this);

            #region //创建金币
            GameMain.instance.AddCoin(this.hp/100);
            #endregion

            #region//创建子病毒
            if (UnityEngine.Random.value < splitProb)
            {
                int kind=0;
                Vector3[] pos;

                switch (currVirus)
                {
                    case VirusKind.SupreVirus:
                        kind = 4;
                        break;
                    case VirusKind.HugeVirus:
                        kind = 3;
                        break;
                    case VirusKind.BigVirus:
                        kind = 2;
                        break;
                    case VirusKind.MiddleVirus:
                        kind = 1;
                        break;
                    case VirusKind.SmallVirus:
                        kind = 0;
                        break;
                }

                pos = new Vector3[] { transform.localPosition + new Vector3(150, 0), transform.localPosition + new Vector3(-150, 0) };

                for (int i = 0; i < 2; i++)
                {
                    if (GameMain.instance.createVirusCount < GameMain.instance.createVirusNormalData.createCount)
                    {
                        GameMain.instance.CreateVirus(kind, (int)(this.hp * 0.5f),pos[i], 0, 0, CreateVirusWay.SplitCreate);
                    }
                }
            }

            #endregion

            #region//杀死怪物后产生爆炸效果
            boomEffect.gameObject.SetActive(true);
            boomEffect.transform.SetParent(UIManager.instance.canvas.transform);
            boomEffect.SetDelayDestroy(3);
            #endregion

            #region //删除
            Destroy(gameObject);
            #endregion
            //打死病毒音效
            AudioManage.instance.PlayOnceAudio(KillVirusMusic.VirusBoom, 0, 0.6f, 1);

            if (currVirus == VirusKind.SupreVirus)
            {
                AudioManage.instance.StopLoopAudio(KillVirusMusic.BossAppear, true);
                AudioManage.instance.PlayLoopAudio(KillVirusMusic.Bg,0,1,1);
            }
           
                //统计杀死病毒数
           GameMain.instance.killVirusCount++;

            //////////重置能量条
            if (GameMain.instance && GameMain.instance.aipPlane.bubbleKind == BubbleKind.NormalBubble)
            {
                UIManager.instance.energySliderUI.SetEnergySlider();
            }
        }
    }
    //入口自动加血
    void SetAutoAddHp()
    {
        if (isAutoAddHp && hpTimer.IsTimeOut())
        {
            if (this.currHp < this.hp)
            {
                if (!this.addHpEffect.gameObject.activeInHierarchy)
                {
                    this.addHpEffect.gameObject.SetActive(true);
                }
            }
            else
            {
                this.addHpEffect.gameObject.SetActive(false);
            }
            this.currHp += this.currHp / 15;
            this.currHp = Mathf.Min(hp, this.currHp);
            hpTimer.Set(0.25f);
        }
    }

    public void VirusWeakReduceHp(float reduceProp)
    {
        this.currHp -= (int)(this.currHp*reduceProp);
        this.currHp = this.currHp < 1 ? 1 : this.currHp;
    }

    //////////点击检测
    private void OnTriggerEnter(Collider other)
    {
        //////////碰撞到子弹，减血
        if (other.tag == "Bullet")
        {
            BulletSetting bullet = other.GetComponent<BulletSetting>();
          
            if (bullet)
            {
                    currHp -= (int)bullet.aipPlane.attackValue;
                    isBeHit = true;
                    hitTimer.Set(0.25f);
                    if (anim == null)
                    {
                        anim = GetComponentsInChildren<Animator>();
                    }

                    for (int i = 0; i < anim.Length; i++)
                    {
                        if (!anim[i].GetCurrentAnimatorStateInfo(0).IsName("BeHit"))
                        {
                            anim[i].Play("BeHit", 0, 0);
                        }
                    }

                //播放病毒击打特效
                int kind = 0;
                switch (currVirus)
                {
                    case VirusKind.SupreVirus:
                        kind = 5;
                        break;
                    case VirusKind.HugeVirus:
                        kind = 4;
                        break;
                    case VirusKind.BigVirus:
                        kind = 3;
                        break;
                    case VirusKind.MiddleVirus:
                        kind = 2;
                        break;
                    case VirusKind.SmallVirus:
                        kind = 1;
                        break;
                    case VirusKind.MiniVirus:
                        kind = 0;
                        break;
                }
                GameObject hitEffect = Instantiate(GameMain.instance.hitVirusEffect[kind]);
                hitEffect.transform.localPosition = other.ClosestPointOnBounds(transform.position);
                hitEffect.transform.localPosition += new Vector3(0f, 0, -0.1f);
                Destroy(hitEffect.gameObject, 2f);
                //入口自动加血
                if (isAutoAddHp)
                {
                    hpTimer.Set(3f);
                }
                this.addHpEffect.gameObject.SetActive(false);
            }
            Destroy(other.gameObject);
        }
        else if (other.tag == "Airplane")
        {
            AirplaneSetting airplane = other.GetComponent<AirplaneSetting>();
            if (airplane&&!airplane.isInvincle)
            {
                    GameMain.instance.ReduceHp();

                //病毒打击人物音效
                AudioManage.instance.PlayOnceAudio(KillVirusMusic.BeHit, 0, 1, 1);
                AudioManage.instance.PlayOnceAudio(KillVirusMusic.BeHit, 0, 1, 1);
                AudioManage.instance.PlayOnceAudio(KillVirusMusic.BeHit, 0, 1, 1);
                AudioManage.instance.PlayOnceAudio(KillVirusMusic.BeHit, 0, 1, 1);
            }
           
        }
    }


    //////////被发光弹攻击
    void SetBeSuperBubbleHit()
    {
        if (GameMain.instance.aipPlane==null)
        {
            return;
        }
        if (GameMain.instance.aipPlane.bubbleKind == BubbleKind.NormalBubble)
        {
            return;
        }
        //判断当前怪物是否到达上界限
        if (transform.localPosition.y >= UIManager.instance.canvasSize.y / 2)
        {
            return;
        }
        if (currVirus != VirusKind.SupreVirus)
        {
            this.currHp = 0;
        }
        else
        {
            this.currHp -= (int)(GameMain.instance.aipPlane.attackValue * Time.deltaTime *10);
        }

        isBeHit = true;
                hitTimer.Set(0.25f);
                if (anim == null)
                {
                    anim = GetComponentsInChildren<Animator>();
                }

                for (int i = 0; i < anim.Length; i++)
                {
                    if (!anim[i].GetCurrentAnimatorStateInfo(0).IsName("BeHit"))
                    {
                        anim[i].Play("BeHit", 0, 0);
                    }
                }

                //播放病毒击打特效
                int kind = 0;
                switch (currVirus)
                {
                    case VirusKind.SupreVirus:
                        kind = 5;
                        break;
                    case VirusKind.HugeVirus:
                        kind = 4;
                        break;
                    case VirusKind.BigVirus:
                        kind = 3;
                        break;
                    case VirusKind.MiddleVirus:
                        kind = 2;
                        break;
                    case VirusKind.SmallVirus:
                        kind = 1;
                        break;
                    case VirusKind.MiniVirus:
                        kind = 0;
                        break;
                }
                GameObject hitEffect = Instantiate(GameMain.instance.hitVirusEffect[kind]);
                hitEffect.transform.localPosition = this.transform.position;
                hitEffect.transform.localPosition += new Vector3(0f, 0, -0.1f);
                Destroy(hitEffect.gameObject, 2f);
    
    }
}
#endif
