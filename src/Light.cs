using UnityEngine;

/// <summary>
/// This name hides UnityEngine.Light in any file that uses it without a namespace.
/// </summary>
public class Light : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
