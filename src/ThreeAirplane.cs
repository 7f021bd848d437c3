using UnityEngine;
#if (ENTERTAINMENTAIRPLANE)
public class ThreeAirplane : MonoBehaviour
{
    [Header("飞机发射的子弹")]
    public float[] bulleAngle;
    public Transform[] createBulletPos;
    public AirplaneKind airplaneKind;
    public float attackValue;
    // Start is called before the first frame update
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void SetAttackValue()
    {
        switch (airplaneKind)
        {
            case AirplaneKind.BigAirplane:
                this.attackValue = GameHelp.GetInstance().airplaneData.bigAirplaneAttackValue / 3;
                break;
            case AirplaneKind.MidAirplane:
                this.attackValue = GameHelp.GetInstance().airplaneData.midAirplaneAttackValue / 2;
                break;
            case AirplaneKind.SmallAirplane:
                this.attackValue = GameHelp.GetInstance().airplaneData.smallAirplaneAttackValue;
                break;
        }
    }
}
#endif
