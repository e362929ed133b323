/*
 * Implements a floating virtual stick. onDown moves the stick to the touch point and zeroes input.
 * onDrag turns the offset from that point into input and moves the knob, which is the stick's
 * first child. onUp clears input and returns the stick to its position from Start.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class joystick : MonoBehaviour
{
    public GameObject joystickObj;
    public Vector2 input;
    public float senstivity=100;
    private bool dragging = false;
    private Vector2 defaultJoystickPos;
    private Vector2 startPos;

    // Start is called before the first frame update
    void Start()
    {
        defaultJoystickPos = joystickObj.GetComponent<RectTransform>().position;
        
    }

    public void onDown(BaseEventData e)
    {
        dragging = true;
        PointerEventData p = e as PointerEventData;

        startPos = p.position;
        joystickObj.transform.position = p.position;
        RectTransform bObj = joystickObj.transform.GetChild(0).GetComponent<RectTransform>();

        input = Vector2.zero;
        bObj.localPosition = Vector2.zero;
        
    }

    public void onDrag(BaseEventData e)
    {
        PointerEventData p = e as PointerEventData;

        // Drags are ignored until onDown has run.
        if (dragging)
        {
            // For example, with senstivity 100, a 50 px drag right gives (0.5, 0), and a 300 px
            // drag gives (3, 0), which is normalized to (1, 0).
            Vector2 dir = new Vector2((p.position.x-startPos.x)/senstivity,(p.position.y-startPos.y)/senstivity);

            input = dir.magnitude > 1 ? dir.normalized : dir;

            RectTransform bObj = joystickObj.transform.GetChild(0).GetComponent<RectTransform>();
            // The knob offset scales input by half the stick's sizeDelta per axis, so full input
            // reaches the edge. For example, with a 200×200 stick and input (0.5, 0), the offset
            // is 50 px.
            bObj.localPosition = input*joystickObj.GetComponent<RectTransform>().sizeDelta/2;

        }
    }

    public void onUp(BaseEventData e)
    {
        dragging = false;
        input = Vector2.zero;
        joystickObj.GetComponent<RectTransform>().position = defaultJoystickPos;
        RectTransform bObj = joystickObj.transform.GetChild(0).GetComponent<RectTransform>();
        bObj.localPosition = Vector2.zero;
    }
}
