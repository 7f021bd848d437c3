/*
 * Moves a fired bullet upward at the level's bullet speed while drifting sideways by the tangent
 * of its angle, and removes it in two stages. At the canvas top its collider is removed so it can
 * no longer hit. Past the x limits or 150 units above the top, the object is destroyed.
 */
using UnityEngine;

public class BulletSetting : MonoBehaviour {
    public AirplaneSetting aipPlane;
    public float angleOffset;
    public float moveSpeed;
    private float limitUpPos;
    private float limitDestoryPos;
    private float limitLeftPos;
    private float limitRightPos;
    void Start()
    {
        this.transform.eulerAngles = new Vector3(0 , 0 , angleOffset);
        limitUpPos = UIManager.instance.canvasSize.y / 2f ;
        limitDestoryPos = UIManager.instance.canvasSize.y / 2f + 150;
        limitLeftPos = GameHelp.GetInstance().bulletData.bulletLimitLeftPos ;
        limitRightPos = GameHelp.GetInstance().bulletData.bulletLimitRightPos ;
        this.moveSpeed = GameHelp.GetInstance().bulletData.bulletSpeed[GameHelp.GetInstance().currLevel];
    }
    void Update()
    {
        MoveControl();
    }
    private void MoveControl()
    {
        float yPos = this.transform.localPosition.y + Time.deltaTime * moveSpeed ;
        // e.g. angleOffset 10° gives tan ≈ 0.176, so each unit of rise shifts x 0.176 left;
        // negative angles drift right.
        float xPos = this.transform.localPosition.x - Time.deltaTime * moveSpeed * Mathf.Tan(angleOffset * Mathf.PI / 180);
        this.transform.localPosition = new Vector3(xPos , yPos , this.transform.localPosition.z );
        if (this.transform.localPosition.y >= limitUpPos)
        {
            var collider = this.transform.GetComponent<Collider>();
            if (collider)
            {
                Destroy(collider);
            }
        }
        if ((this.transform.localPosition.x >= limitRightPos) || 
            (this.transform.localPosition.x <= limitLeftPos) || 
            (this.transform.localPosition.y >= limitDestoryPos))
        {
            Destroy(this.gameObject);
        }
    }
}
