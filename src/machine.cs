/*
 * Runs the level: starts day/night switching every 15 seconds, publishes itself as Instance, opens
 * a pause menu on Escape, and spawns waves of enemies. enemyNumber is shared state, raised here
 * per wave and lowered by each enemy's destroy. UI handlers close the menu, quit, or mute the
 * music.
 */
using UnityEngine;
using UnityEngine.UI;
public class machine : MonoBehaviour
{  [SerializeField] public Text a;
    bool state = true;
    bool soundopen = true;
    public AudioSource day;
    public AudioSource night;
    public GameObject hog,canni;
    public Material sun, moon;
    public GameObject menu;
    public  float enemyNumber;
    public static machine Instance;
    
    // Start is called before the first frame update
    void Start()
    {
        InvokeRepeating("SoundPlayer", 1,15);
        // Enemies reach this through machine.Instance when they die.
        Instance = this;
    }

    // Update is called once per frame
    void Update()
    {
        if(Input.GetKeyDown(KeyCode.Escape))
            {   
                menu.SetActive(true);
                // Time scale 0 freezes the game while the menu shows; CloseTheWindow restores 1
                // and relocks the cursor.
                Time.timeScale = 0;
                Cursor.lockState = CursorLockMode.None;
            }
            // Starting from 0, the first frame spawns 20 enemies; once fewer than 10 remain,
            // another ten "hog" and ten "canni" appear at random integer x and z from 0 to 249, 25
            // units up.
            if(enemyNumber < 10)
            {  
                
                for(float counter = 10; counter != 0; counter-- )
                {
                    int randX = Random.Range(0,250);
                    int randZ = Random.Range(0,250);
                    
                    Instantiate(hog,new Vector3(randX, 25,randZ),Quaternion.Euler(0,0,0));
                }
                for(float counter = 10; counter != 0; counter-- )
                {
                    int randX = Random.Range(0,250);
                    int randZ = Random.Range(0,250);
                    
                    Instantiate(canni,new Vector3(randX, 25,randZ),Quaternion.Euler(0,0,0));
                }
                enemyNumber += 20;
            }
    }
    void SoundPlayer()
    {
        // The first call, one second in, sets day; then each call alternates the music, skybox and
        // ambient intensity.
        if(state)
        {
            night.Stop();
            day.Play();
            state = false;
            RenderSettings.skybox = sun;
            RenderSettings.ambientIntensity = 2f;
        }else{
            day.Stop();
            night.Play();
            state = true;
            RenderSettings.skybox = moon;
            RenderSettings.ambientIntensity = 1f;
        }
    }
    public  void CloseTheWindow()
    {
        menu.SetActive(false);
        Time.timeScale = 1;
        Cursor.lockState = CursorLockMode.Locked;
    }
    public void Close()
    {
        Application.Quit();
    }
    public void aSoundSetting()
    {
        
        // Mutes only the day and night music by volume, restoring 0.5 for both when switched back
        // on.
        if(soundopen)
        {
            day.volume = 0;  night.volume = 0; 
            a.text = "OFF";
            soundopen = false;
        }
        else
        {
            day.volume = 0.5f;  night.volume = 0.5f; 
            a.text = "ON";
            soundopen = true;

        }
    }
}
