/*
 * Swings a cooldown-gated melee attack that collects colliders on LayerMask within radius. On
 * every fourth swing that hits something, the first hit object is destroyed and a coin spawns two
 * units above it.
 */
using UnityEngine;

public class melee : MonoBehaviour
{   
    public bool cool = true;
    public float radius;
    public float damage;
    public LayerMask LayerMask;
    public float cooldown;
    public enemy enemy; 
    public GameObject Coin;
    Vector3 location;
    float judge = 3;
    
    // Update is called once per frame
    void Update()
    {
         if(Input.GetButtonDown("Fire1") && cool)
            {  Collider[] hits = Physics.OverlapSphere(transform.position, radius,LayerMask);  cool = false; Invoke("soğut", cooldown);
                if(hits.Length!=0)
                {  
                    // judge counts down across all hitting swings: 3, 2 and 1 on the first three,
                    // then the fourth at 0 destroys and resets to 3.
                    if(judge==0){
                    location = hits[0].gameObject.transform.position + new Vector3(0, 2, 0);
                        Instantiate(Coin,location,Quaternion.Euler(0,0,0));
                        Destroy(hits[0].gameObject); judge =3;}
                    else{ judge--;}
                    }
                
            }
            
        
    }
    void soğut()
    {
        cool = true;
    }
}
