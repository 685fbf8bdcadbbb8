/*
 * Drives a first-person player body from per-frame input: movement, mouse yaw, jumping,
 * stamina-limited sprinting and weapon switching gated by collected coins. Collision callbacks
 * feed back into that loop: a "flat" object re-enables jumping, a "coin" object raises coin and
 * updates the task hint, and staying against an "enemy" drains health until the "main" scene
 * reloads. A repeating FootSound call plays steps, and SoundSetting pauses or resumes global
 * audio.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
public class charactermovement : MonoBehaviour
{   
    public float speed = 5;
    public float rotationspeed;
    float xrotation;
    bool control = true;
    bool       runControl = true;
    bool        runControl2 = true;
          public Image healtBar;
    public Image staminaBar;
    public float stamina = 1;
    public float healt = 1;
    public float dikey,yatay;
    public float jumppower;
    bool        soundopen = true;
    public AudioSource sound;
    Rigidbody rb;
    [SerializeField] public Text a;
        public GameObject gun1,gun2,gun3,gun4,gun5,gun6;
    float coin;
        float task;
    public    Text texttask;
  
    // Start is called before the first frame update
    void Start()
    {
        rb = GetComponent<Rigidbody>();
        Cursor.lockState = CursorLockMode.Locked;
        InvokeRepeating("FootSound", 1,0.5f);
    }

    // Update is called once per frame
    void Update()
    {
        // Input is scaled by speed and frame time, so the sprint block's switch between 5 and 10
        // doubles movement; FootSound reads dikey and yatay to tell whether the player moved.
        dikey=Input.GetAxis("Vertical")*speed*Time.deltaTime;
        yatay = Input.GetAxis("Horizontal")*speed*Time.deltaTime;
        transform.Translate (yatay,0, dikey);
        if(Input.GetKeyDown(KeyCode.Alpha1))
        {
            gun1.SetActive(true);gun2.SetActive(false);gun3.SetActive(false);gun4.SetActive(false);gun5.SetActive(false);gun6.SetActive(false);
        }
        // Each slot needs strictly more coins than its threshold: slot 2 opens at 3 coins and slot
        // 6 at 15, matching the hints Task shows at those counts.
        if(Input.GetKeyDown(KeyCode.Alpha2)&& coin>2)
        {
            gun1.SetActive(false);gun2.SetActive(true);gun3.SetActive(false);gun4.SetActive(false);gun5.SetActive(false);gun6.SetActive(false);
        }
        if(Input.GetKeyDown(KeyCode.Alpha3)&& coin>5)
        {
            gun1.SetActive(false);gun2.SetActive(false);gun3.SetActive(true);gun4.SetActive(false);gun5.SetActive(false);gun6.SetActive(false);
        }
        if(Input.GetKeyDown(KeyCode.Alpha4)&& coin>8)
        {
            gun1.SetActive(false);gun2.SetActive(false);gun3.SetActive(false);gun4.SetActive(true);gun5.SetActive(false);gun6.SetActive(false);
        }
        if(Input.GetKeyDown(KeyCode.Alpha5)&& coin>11)
        {
            gun1.SetActive(false);gun2.SetActive(false);gun3.SetActive(false);gun4.SetActive(false);gun5.SetActive(true);gun6.SetActive(false);
        }
        if(Input.GetKeyDown(KeyCode.Alpha6)&& coin>14  )
        {
            gun1.SetActive(false);gun2.SetActive(false);gun3.SetActive(false);gun4.SetActive(false);gun5.SetActive(false);gun6.SetActive(true);
        }

        float mouse = Input.GetAxis ("Mouse X") * rotationspeed * Time.deltaTime;
        // The sum is negated again in the Euler call, so the body yaws by the running total of
        // mouse X input.
        xrotation -= mouse;
        transform.localRotation = Quaternion.Euler (0, -xrotation, 0);
        if(Input.GetButtonDown("Jump") && control)
        {
            rb.AddForce(Vector3.up*jumppower,ForceMode.Impulse);
            // Stays false until touching a "flat"-tagged object, which blocks repeated jumps and
            // silences FootSound in the meantime.
            control = false;
        }


      // Sprinting also needs runControl reopened by RunCooldown and runControl2 not switched off
      // with LeftControl; at 0.2 per second a full bar lasts about five seconds.
      if(Input.GetKey(KeyCode.LeftShift)  && stamina > 0 && runControl && runControl2)
        {
         speed = 10;
            stamina -= 0.2f*Time.deltaTime  ;
        staminaBar.fillAmount = stamina;
        }
        else if(stamina < 1)
        {
            // This branch runs on every non-sprinting frame with stamina below 1, so it clears
            // runControl and queues another RunCooldown each time; sprinting resumes only when a
            // queued call has just reopened it.
            stamina += 0.2f*Time.deltaTime ;
            staminaBar.fillAmount = stamina;
            speed = 5;
            runControl = false;
            Invoke("RunCooldown",3);
        }
      
        // Toggles whether sprinting is allowed; headscript uses the same key for crouching.
        if(Input.GetKeyDown(KeyCode.LeftControl ))
        {   
            if(runControl2 ){runControl2 = false;}
            else{runControl2 = true;}
        }
    }
    void RunCooldown()
    {
        runControl = true;
    }
    void FootSound()
    {
        // Runs every half second after one second, so steps sound only while grounded and after a
        // frame with movement input.
        if( control)
        {   
            if(dikey != 0 || yatay != 0 )
            {
                sound.Play();
            }
        }
    }
    void OnCollisionStay(Collision collision)
  { 
      if(collision.gameObject.CompareTag("enemy") )
      {   
         // At 0.2 per second of contact, health starting at 1 falls below zero after about five
         // seconds against enemies.
         healt -= 0.2f*Time.deltaTime;
      healtBar.fillAmount = healt;
      }
      if(healt <0)
      {
          SceneManager.LoadScene("main");}
  }
    void OnCollisionEnter(Collision collision)
  { 

      if(collision.gameObject.CompareTag("flat") )
      {
        control =true;
      }
      if(collision.gameObject.CompareTag("coin") )
      {
          coin++;
          Task();
      }
  }
  /// <summary>
  /// At counts of 3, 6, 9, 12 and 15 it names the newly unlocked key, above 15 it reports all
  /// collected, and otherwise it asks for three more boxes.
  /// </summary>
  public void Task ()
  {
     task++;
     if(task == 3)
     {
        texttask.text = "Press 2 to use new weapon";
     }else if( task == 6)
     {
        texttask.text = "Press 3 to use new weapon";
     }else if( task == 9)
     {
        texttask.text = "Press 4 to use new weapon";
     }else if( task == 12)
     {
        texttask.text = "Press 5 to use new weapon";
     }else if( task == 15)
     {
        texttask.text = "Press 6 to use new weapon";
     }else if( task > 15)
     {
        texttask.text = "Yeah you collected all the weapons";
     }else{texttask.text = "Collect 3 more box to unlock new weapon";}
      
  }
  /// <summary>
  /// Pauses every audio source through AudioListener and shows OFF or ON on label a.
  /// </summary>
  public  void SoundSetting()
    {
        if(soundopen)
        {
            AudioListener.pause = true;
            a.text = "OFF";
            soundopen = false;
        }
        else
        {
            AudioListener.pause = false;
            a.text = "ON";
            soundopen = true;

        }
    }
}
