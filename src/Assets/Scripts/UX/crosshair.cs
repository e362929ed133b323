/*
 * Each frame this fades the four arm images toward visible and the centre toward active, tints
 * them all red while firing, and spreads the arms by curSpace. changeColor's colours on those
 * images are overwritten by the next Update.
 */
using UnityEngine;
using UnityEngine.UI;

public class crosshair : MonoBehaviour
{
    public bool active = true;
    public bool visible = true;
    public float minSpace = 30;
    public float maxSpace = 50;
    public float curSpace = 1;
    public bool firing = false;
    public bool walking = false;
    private float runningSpace = 0;
    public RectTransform up, down, left, right;
    public Image center;

    void Update()
    {
        setImgVisible(up.GetComponent<Image>(), visible);
        setImgVisible(down.GetComponent<Image>(), visible);
        setImgVisible(left.GetComponent<Image>(), visible);
        setImgVisible(right.GetComponent<Image>(), visible);
        setImgVisible(center, active);
        runningSpace = Mathf.Lerp(runningSpace, (walking? minSpace:0), 0.2f);
        // The value fed back already includes runningSpace. Walking without firing (minSpace 30),
        // runningSpace settles at 30 and curSpace settles where x = x/2 + 15 + 30, which is 90.
        // Standing still, it settles at 30.
        curSpace = Mathf.Lerp(curSpace, (firing?maxSpace*2:minSpace), 0.5f) + runningSpace;
        setSpaces();
    }

    private void setSpaces()
    {
        up.anchoredPosition = new Vector2(0, curSpace);
        down.anchoredPosition = new Vector2(0, -curSpace);
        left.anchoredPosition = new Vector2(-curSpace, 0);
        right.anchoredPosition = new Vector2(curSpace, 0);
    }

    private void setImgVisible(Image _img,bool visibility)
    {
        // Green and blue drop to 0 while firing, and alpha moves halfway toward 1 or 0 each frame.
        _img.color = new Color(1, firing?0:1, firing?0:1,
            Mathf.Lerp(_img.color.a, (visibility ? 1 : 0), 0.5f));
    }

    public void changeColor(Color color)
    {
        Image[] imgs = GetComponentsInChildren<Image>();
        foreach (var img in imgs)
        {
            img.color = color;
        }
    }
}
