/*
 * Updates the scene's Conditions component when the player enters this trigger, choosing which
 * value to change from the stage number read off the scene name.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class NarrationTrigger : MonoBehaviour
{
    private int stageNum;

    // Start is called before the first frame update
    private Conditions con;
    private void Start()
    {
        string temp = SceneManager.GetActiveScene().name;
        // Only the first character of the scene name is read, so a name starting with 4 gives
        // stage 4, and a non-digit first character makes int.Parse throw.
        stageNum = int.Parse(temp[0].ToString());

        // Get Conditions script
        con = FindObjectOfType<Conditions>().GetComponent<Conditions>();
        if (con == null)
        {
            Debug.Log("CONDITIONS IS NULL");
        }
    }

    private void OnTriggerEnter(Collider other)
    {
        // Only colliders tagged Player count. Stages 1 and 7 raise Mirror on every entry, stage 4
        // raises Kfc from 0 to 1 once, and stage 8 sets Enter.
        if (stageNum == 1 && other.tag == "Player"
            || stageNum == 7 && other.tag == "Player")
        {
            if (con.Mirror == 0)
            {
                con.Mirror = con.Mirror + 1;
            }
            else
                con.Mirror = con.Mirror + 1;
        }
        else if (stageNum == 4 && other.tag == "Player")
        {
            if (con.Kfc == 0)
            {
                con.Kfc = con.Kfc + 1;
            }
        }
        else if (stageNum == 8 && other.tag == "Player")
        {
            con.Enter = true;
        }
    }
}
