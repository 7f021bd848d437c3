using UnityEngine;
#if (ENTERTAINMENTAIRPLANE)
public class PropSignUISetting : MonoBehaviour
{
    public PropAddBuff addBuff;
    [Header("移动速度")]
    float xMoveSpeed;
    float yMoveSpeed;
    float limitUpPos;
    float limitDownPos;
    float limitLeftPos;
    float limitRightPos;

    // Start is called before the first frame update
    void Start()
    {
        xMoveSpeed = UnityEngine.Random.Range(GameHelp.GetInstance().propData.propXSpeedMin[GameHelp.GetInstance().currLevel], GameHelp.GetInstance().propData.propXSpeedMax[GameHelp.GetInstance().currLevel]);
        yMoveSpeed = UnityEngine.Random.Range(GameHelp.GetInstance().propData.propYSpeedMin[GameHelp.GetInstance().currLevel], GameHelp.GetInstance().propData.propYSpeedMax[GameHelp.GetInstance().currLevel]);
        limitUpPos = UIManager.instance.canvasSize.y / 2 - GameHelp.GetInstance().propData.propSize.y / 2;
        limitDownPos = -UIManager.instance.canvasSize.y / 2 - GameHelp.GetInstance().propData.propSize.y / 2;
        limitLeftPos = GameHelp.GetInstance().propData.propLimitLeftPos;
        limitRightPos = GameHelp.GetInstance().propData.propLimitRightPos;
        xMoveSpeed = UnityEngine.Random.value >= 0.5f ? xMoveSpeed : -xMoveSpeed;
    }

    // Update is called once per frame
    void Update()
    {
        float yPos = transform.localPosition.y - Time.deltaTime * yMoveSpeed;
        float xPos = transform.localPosition.x + (Time.deltaTime * xMoveSpeed);
        //////////到达边界，反向移动
        if (xPos >= limitRightPos)
        {
            xMoveSpeed = -xMoveSpeed;
            transform.localPosition = new Vector3(limitRightPos, yPos, transform.localPosition.z);

        }
        else if (xPos <= limitLeftPos)
        {
            xMoveSpeed = -xMoveSpeed;
            transform.localPosition = new Vector3(limitLeftPos, yPos, transform.localPosition.z);

        }
        else
        {
            transform.localPosition = new Vector3(xPos, yPos, transform.localPosition.z);
        }
        if (yPos <= limitDownPos)
        {
            Destroy(gameObject);
        }
    }
}
#endif
