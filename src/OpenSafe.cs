using UnityEngine;

// 금고 여는 동작
public class OpenSafe : MonoBehaviour
{
    Animator animator;

    public GameObject SafeDoor;

    // Start is called before the first frame update
    void Start()
    {
        animator = GetComponent<Animator>();
    }

    public void OpenDoor()
    {
        // "IsOpen" must match the animator's parameter name exactly, or the call does nothing.
        animator.SetBool("IsOpen", true);
    }
}
