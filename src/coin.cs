using UnityEngine;

public class coin : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {  
        // Rotates one degree per frame, so spin speed depends on frame rate.
        gameObject.transform.Rotate(0,1,0);
    }
     void OnCollisionEnter(Collision collision)
  {  
      // The box removes itself when the player touches it; counting happens on the player side.
      if(collision.gameObject.CompareTag("player") )
      {
          Destroy(gameObject);
      }
  }
}
