/*
 * Turns touch drags into FreeLook camera rotation. onDown records the pointer position, and each
 * onDrag uses only the movement since the previous event, because startPos is then reset.
 */
using Cinemachine;
using UnityEngine;
using UnityEngine.EventSystems;

public class cameraJoystick : MonoBehaviour
{
    public CinemachineFreeLook cineCam;
    public Vector2 target;
    public float senstivityX = 100;
    public float senstivityY = 100;
    private Vector2 startPos;

    public void onDown(BaseEventData e)
    {
        PointerEventData p = e as PointerEventData;
        startPos = p.position;
    }

    public void onDrag(BaseEventData e)
    {
        PointerEventData p = e as PointerEventData;
        float deltaX = p.position.x - startPos.x;
        float deltaY = p.position.y - startPos.y;

        // For example, a 2 px drag with senstivityX 100 sets the target 200 ahead, and the 0.1
        // lerp moves the axis 20 toward it.
        target = new Vector2(cineCam.m_XAxis.Value + deltaX * senstivityX,
            cineCam.m_YAxis.Value + deltaY * senstivityY);
        cineCam.m_XAxis.Value = Mathf.Lerp(cineCam.m_XAxis.Value,target.x,0.1f);
        cineCam.m_YAxis.Value = Mathf.Lerp(cineCam.m_YAxis.Value, target.y, 0.1f);
        startPos = p.position;
    }
}
