/*
 * Fires a ranged weapon: Fire1 spawns bullet at bulletlocate's pose, plays the muzzle particles,
 * and holds the animator's "fire" flag until soğut re-arms after cooldown. Fire2 toggles the "aim"
 * flag.
 */
using UnityEngine;

public class ranged : MonoBehaviour
{
    bool cool = true;
    public GameObject bullet;
    public Transform bulletlocate;
    public float cooldown;
    Animator animator;
    public GameObject muzzle;
    // Start is called before the first frame update
    void Start()
    {
        animator = GetComponent<Animator>();
    }

    // Update is called once per frame
    void Update()
    {
        if(Input.GetButtonDown("Fire1") && cool)
        {
            Instantiate(bullet,bulletlocate.position,bulletlocate.rotation);
            cool = false;
            Invoke("soğut",cooldown );
            animator.SetBool("fire",true);
            muzzle.GetComponent<ParticleSystem>().Play();
        }
        // Checks the current flag first, so each Fire2 press flips aim exactly once.
        if(Input.GetButtonDown("Fire2") && animator.GetBool("aim"))
        {
            animator.SetBool("aim",false);
        }else if(Input.GetButtonDown("Fire2"))
        {
            animator.SetBool("aim",true);
        }
    }
    void soğut()
    {
        cool = true;
        animator.SetBool("fire",false);
    }
}
