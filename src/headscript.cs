/*
 * Controls head pitch from mouse Y, clamped to ±90 degrees, and toggles the head between crouch
 * and stand heights with LeftControl.
 */
using UnityEngine;

public class headscript : MonoBehaviour
{   
    public float rotate_speed;
    float yrot;
    public float crouchheight;
    public float standheight;
    bool iscrouch;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        float mouse = Input.GetAxis ("Mouse Y") * rotate_speed * Time.deltaTime;
        yrot -= mouse;
        yrot = Mathf.Clamp(yrot,-90,90);
        transform.localRotation = Quaternion.Euler (yrot, 0, 0);
        // Trace: standing, a press gives true != false, so crouch; next frames false != true keep
        // crouching; another press gives true != true, so stand.
        if(Input.GetKeyDown(KeyCode.LeftControl) != iscrouch)
        {
            gameObject.transform.localPosition = new Vector3(0, crouchheight,0);
            iscrouch = true;
        }else
        {
        gameObject.transform.localPosition = new Vector3(0, standheight,0);
        iscrouch = false;
        }


    }
    void OnCollisionEnter(Collision collision)
    {
        Debug.Log("ohnooo");
    }

}
