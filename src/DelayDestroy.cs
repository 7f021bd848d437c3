/*
 * Destroys its own GameObject after a delay, either at Start when autoPlay is set or when
 * SetDelayDestroy is called with a duration.
 */
using UnityEngine;

/// <summary>
/// 延长销毁对象处理
/// </summary>
public class DelayDestroy : MonoBehaviour {
    public float lifeTime;
    public bool autoPlay;

    void Start() {
        if (autoPlay) {
            Invoke("SetDestroy", lifeTime);
        }
    }

    void Update() {

    }

    /// <summary>
    /// 设置延迟自我消灭
    /// </summary>
    public void SetDelayDestroy(float durtion) {
        lifeTime = durtion;

        Invoke("SetDestroy", lifeTime);
    }

    //设置对象销毁
    void SetDestroy() {
        Destroy(gameObject);
    }
}
