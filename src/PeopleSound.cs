using UnityEngine;

public class PeopleSound : MonoBehaviour
{
    public AudioClip people;

    public AudioSource peopleAudio;

    public static PeopleSound instance;

    /// <summary>
    /// Unity calls Awake when the object is loaded, so instance is the first crowd sound in the scene.
    /// </summary>
    void Awake()
    {
        if(instance == null)
        {
            instance = this;
        }
    }
    // Start is called before the first frame update
    void Start()
    {
        peopleAudio = GetComponent<AudioSource>();
    }

    public void PlayPeople()
    {
        peopleAudio.PlayOneShot(people);
    }

    public void PeopleSoundDown()
    {
        // Each call lowers the volume by 0.05; once it falls below 0.5 it drops straight to 0.
        // From 1, the tenth call goes from 0.55 to 0.5 and the eleventh to 0.
        peopleAudio.volume -= 0.05f;
        if (peopleAudio.volume < 0.5f)
        {
            peopleAudio.volume = 0;
        }
    }
    // Update is called once per frame
    public void Update()
    {
    }
}
