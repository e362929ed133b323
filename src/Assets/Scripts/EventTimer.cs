/*
 * Adds up frame time and raises _event once the total passes timer, with small helper actions for
 * that event to call.
 */
using UnityEngine;
using UnityEngine.Events;

public class EventTimer : MonoBehaviour {
    public float timer;
    public UnityEvent _event;
    float t = 0;
	
	// Update is called once per frame
	void LateUpdate () {
        t += Time.deltaTime;
        // Fires on every frame after the threshold until resetTimer sets t back to zero.
        if (timer < t) {
            _event.Invoke();
        }
	}

    public void resetTimer() {
        t = 0;
    }

    public void destroyGameObject(GameObject go) {
        Destroy(go);
    }
    public void resetLine(LineRenderer line) {
        line.SetPosition(1, Vector3.zero);
    }
    public void selfDestroy(float time) {
        Destroy(gameObject, time);
    }
}
