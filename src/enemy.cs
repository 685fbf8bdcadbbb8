/*
 * Runs one enemy's life cycle. It turns aggressive when the "player" object comes within 13 units
 * or after taking any damage, then chases through the NavMeshAgent and switches to attack
 * animation within 3 units. Tagged trigger hits subtract health; at zero it plays death, drops a
 * coin with effects, and finally decrements machine.Instance.enemyNumber as it destroys itself.
 */
using UnityEngine;
using UnityEngine.AI;
public class enemy : MonoBehaviour
{   
    NavMeshAgent agent;
    bool offense;
    public float healt = 10;
    public float maxhealt = 10;
    bool izin = true;
    bool izin2 = true;
    bool izin3 = true;
        Animator animator;
    public AudioSource sound;
     public GameObject fx;
        public GameObject Coin;
        Vector3 location;
   
    // Start is called before the first frame update
    void Start()
    {
       agent = GetComponent<NavMeshAgent>();
        animator = GetComponent<Animator>();
    }

    // Update is called once per frame
    void Update()
    {
        // izin makes the aggro switch and its sound happen once; offense then stays on until death
        // clears it.
        if( 13f >  (gameObject.transform.position - GameObject.Find("player").transform.position).magnitude  || healt < maxhealt)
        {  if(izin)
            {
                offense = true;animator.SetFloat("state",1);
            sound.Play();
            izin =false;
            }
            
        }
        if(offense == true)
        {
            agent.destination = GameObject.Find("player").transform.position;
            animator.SetFloat("state",1);
                // Inside 3 units the animation goes to state 2, and the sound repeats at most
                // every three seconds because soundCooldown reopens izin2.
                if( 3f >  (gameObject.transform.position - GameObject.Find("player").transform.position).magnitude  )
                {animator.SetFloat("state",2);
                        if(izin2)
                {
                   sound.Play();
                    izin2 = false;Invoke("soundCooldown",3);
                }
                }
        }
        if(healt <= 0)
        {
            // izin3 limits the death sequence to one run; the effect and coin come at 4.5 seconds,
            // just before removal at 5.
            if(izin3)
            {
                animator.SetFloat("state",3);Invoke("destroy", 5);Invoke("vfx", 4.5f);sound.Play();izin3 =false;
            offense =false;
            // Setting the destination to its own position stops the agent from moving further.
            agent.destination = gameObject.transform.position;
            }
            
        }
    }
    void soundCooldown()
    {
        izin2 = true;
    }
    void destroy()
    {
        // Keeps machine's live count in step so it can spawn a new wave.
        machine.Instance.enemyNumber--;
        Destroy(gameObject);
    }
 void vfx()
    {
        // The coin appears two units above the body.
        location = gameObject.transform.position + new Vector3(0, 2, 0);
        fx.GetComponent<ParticleSystem>().Play();
        Instantiate(Coin,location,Quaternion.Euler(0,0,0));

    }
    void OnTriggerEnter(Collider collision)
  { 
      // From the default 10 health, one "shot" hit (10) is enough, while "bullet" (7), "spear" (6)
      // or "arrow" (8) take two hits.
      if(collision.gameObject.CompareTag("bullet") )
      {
        healt -= 7;
      }
      if(collision.gameObject.CompareTag("spear") )
      {
        healt -= 6;
      }  
      if(collision.gameObject.CompareTag("arrow") )
      {
        healt -= 8;
      }
       if(collision.gameObject.CompareTag("shot") )
      {
        healt -= 10;
      }
  }
}
