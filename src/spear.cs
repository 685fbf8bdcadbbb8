/*
 * Moves a spawned spear along its local up axis at speed units per second and removes it after
 * four seconds.
 */
using UnityEngine;

public class spear : MonoBehaviour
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
        transform.Translate(Vector3.up* speed *Time.deltaTime);
    }
    void Destroy()
    {
        Destroy(gameObject);
    }
    void OnCollisionEnter(Collision collision)
        {
            
        
    }
}
