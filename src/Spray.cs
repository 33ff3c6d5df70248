/*
 * Drives a pepper spray held as a child of a draggable object. Each frame it pins itself at local
 * (0, 0, 1) and, while the parent's GeneralMovement is dragged, shows the spray animation and
 * keeps its sound playing. It acts only while dragged: a Trouble or Human entering the trigger
 * gets PepperSpray once per entry. A Thief inside is marked IsSpray on each stay and unmarked when
 * it leaves.
 */
using UnityEngine;

public class Spray : MonoBehaviour
{
    public static Spray Instance;

    public GameObject SprayAnimator;

    private bool working;
    private AudioSource sound;

    private void Start()
    {
        sound = GetComponent<AudioSource>();
    }

    private void Awake()
    {
        Instance = this;
    }

    private void Update()
    {
        transform.localPosition = new Vector3(0, 0, 1);

        if (transform.parent.GetComponent<GeneralMovement>().mouseDrag)
        {
            SprayAnimator.SetActive(true);
            if (!sound.isPlaying)
            {
                sound.Play();
            }
        }
        else
        {
            SprayAnimator.SetActive(false);
        }
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        // Trouble is tested first, so an object that has both components only gets the Trouble
        // call.
        if (transform.parent.GetComponent<GeneralMovement>().mouseDrag && collision.TryGetComponent(out Trouble trouble))
        {
            working = true;
            trouble.PepperSpray();
        }
        else if (transform.parent.GetComponent<GeneralMovement>().mouseDrag && collision.TryGetComponent(out Human human))
        {
            working = true;
            human.PepperSpray();
        }
    }

    private void OnTriggerStay2D(Collider2D collision)
    {
        if (transform.parent.GetComponent<GeneralMovement>().mouseDrag && collision.TryGetComponent(out Thief thief))
        {
            working = true;
            thief.IsSpray = true;
        }
    }

    private void OnTriggerExit2D(Collider2D collision)
    {
        if (collision.TryGetComponent(out Thief thief))
        {
            working = false;
            thief.IsSpray = false;
        }
        else if (collision.TryGetComponent(out Trouble trouble))
        {
            working = false;
        }
        else if (collision.TryGetComponent(out Human human))
        {
            working = false;
        }
    }
}
