using UnityEngine;

public class wall : MonoBehaviour
{
    /// <summary>
    /// y is not read in this class.
    /// </summary>
    public float y;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
