/*
 * Tells the BaseballGame singleton the ball entered this trigger, matching only a collider named
 * exactly "Ball_Default".
 */
using UnityEngine;

public class BallZoneTrigger : MonoBehaviour {

    public BallZoneTrigger()
    {
        
    }
    void OnTriggerEnter(Collider col) {
        if (col.name == "Ball_Default") {
          Singleton<BaseballGame>.Instance.InBallZone();
        } 
    }
    void OnTriggerStay(Collider col) {

    }
    void OnTriggerExit(Collider col) {
    }
}
