/*
 * Plays a cooldown-gated attack: Fire1 sets the animator's "state" flag and plays the sound, and
 * after cooldown seconds soğut clears the flag and re-arms cool.
 */
using UnityEngine;

public class attack : MonoBehaviour
{   
    bool cool = true;
    public float cooldown;

    Animator animator;
      public AudioSource sound;
    void Start()
    {
        animator = GetComponent<Animator>();
    }

    // Update is called once per frame
    void Update()
    {
        if(Input.GetButtonDown("Fire1") && cool)
        {
            animator.SetBool("state",true);
            Invoke("soğut", cooldown);
            sound.Play();
            cool = false;
        }
    }
    void soğut()
    {
        animator.SetBool("state",false);
        cool = true;
    }
}
