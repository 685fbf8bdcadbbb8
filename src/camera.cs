using UnityEngine;

public class camera : MonoBehaviour
{   
    public Animator animator;
    // Start is called before the first frame update
    void Start()
    {
        animator = GetComponent<Animator>();
    }

    // Update is called once per frame
    void Update()
    {
        // Fire2 toggles aim, so checking the current value first keeps one press from flipping it
        // twice in a frame.
        if(Input.GetButtonDown("Fire2") && animator.GetBool("aim"))
        {
            animator.SetBool("aim",false);
        }else if(Input.GetButtonDown("Fire2"))
        {
            animator.SetBool("aim",true);
        }
    }
}
