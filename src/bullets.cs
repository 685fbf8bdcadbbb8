/*
 * Moves a spawned projectile along its local forward axis at speed units per second, then removes
 * it four seconds after spawning through the Destroy wrapper.
 */
using UnityEngine;

public class bullets : MonoBehaviour
{
    public float speed;

    public AudioSource sound;
    void Start()
    {
        Invoke("Destroy", 4);
    }

    // Update is called once per frame
    void Update()
    {
        transform.Translate(Vector3.forward * speed *Time.deltaTime);
    }
    void Destroy()
    {
        Destroy(gameObject);
    }
    void OnCollisionEnter(Collision collision)
        {
            
        
    }
}
