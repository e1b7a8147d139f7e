/*
 * Runs one vehicle's effects and race state. Each physics step sets exhaust particle emission from
 * the Drivetrain's rpm. Trigger volumes set the start and finish flags, save the reached
 * checkpoint, respawn the car and unlock other cars through PlayerPrefs. Hard enough collisions
 * subtract hit points, and Update checks them every frame to turn on smoke and then fire.
 * Checkpoint and lose triggers share one PlayerPrefs key, so a respawn goes to the spawn point of
 * the last checkpoint entered.
 */
using UnityEngine;

public class CarControl : MonoBehaviour
{
    public int carIndex;
    public bool human;
    public GameObject sparks;
    public GameObject HUDCamera;
    public GameObject headLights;
    public Transform steeringWheel;    
    public Vector3 relativeVelocity;
    public float sqrVelx;
    public float sqrvelz;
    public GameObject compas;
    public GameObject target;
    public ParticleEmitter[] exhaustSmoke;
    public Vector3 contPointCoord;
    public GameObject fire;
    public GameObject smoke;    
    public bool isPaused;   
    public Vector3 point;    
    public bool isStart;
    public bool isFinish;
    public GameObject checkPoint;
    public bool isCarFound;
    public GameObject mainScenePrefab;   

    /// <summary>
    /// Lowered by collisions and clamped to -1 once it goes below zero.
    /// </summary>
    public float hitPoints = 1000; // HP
    public bool isAlife = true;
    private Drivetrain drivetrain;

    void Awake()
    {
        Screen.sleepTimeout = 0;
        drivetrain = GetComponent<Drivetrain>();
    }

    void Start()
    {
        mainScenePrefab = GameObject.Find("mainSceneScriptPrefab");

        // Headlights come on only when the stored value is 2.
        if (PlayerPrefs.GetInt("isDay") == 2)
        {
            headLights.SetActive(true);
        }
    }
    void Update()
    {
        ifAlife();
    }
    void FixedUpdate()
    {
        
        for (int i = 0; i < exhaustSmoke.Length; i++)
        {            
            // At 3000 rpm these give minEmission 10, maxEmission 300, maxEnergy 6 and a backward
            // particle velocity of 6.
            exhaustSmoke[i].minEmission = drivetrain.rpm / 300;
            exhaustSmoke[i].maxEmission = drivetrain.rpm / 10;
            exhaustSmoke[i].maxEnergy = drivetrain.rpm / 500;
            exhaustSmoke[i].localVelocity = new Vector3(0, 0, -drivetrain.rpm / 500);
        }
    }

    void OnTriggerEnter(Collider col)
    {
        if (col.tag == "Start")
        {            
            isStart = true;
                     
        }

        if (col.tag == "Finish")
        {
            isFinish = true;
        
        }

        if (col.tag == "mud")
        {


        }

        if (col.tag == "checkpoint")
        {           
            col.GetComponent<checkPointScript>().checkPoints[0].SetActive(true);            
            target = col.GetComponent<checkPointScript>().checkPoints[0];
            // The key is the level name plus "checkpoint", so each level keeps its own progress.
            PlayerPrefs.SetInt(Application.loadedLevelName + "checkpoint", col.GetComponent<checkPointScript>().checkpointNumber);                     
        }

        if (col.tag == "loseTrigger")
        {
            // The saved checkpoint number is used as an index into playerResps, so it must be in
            // range. Before any checkpoint is saved, GetInt returns 0.
            transform.position = mainScenePrefab.GetComponent<mainSceneScript>().playerResps[PlayerPrefs.GetInt(Application.loadedLevelName + "checkpoint")].transform.position;
            transform.rotation = mainScenePrefab.GetComponent<mainSceneScript>().playerResps[PlayerPrefs.GetInt(Application.loadedLevelName + "checkpoint")].transform.rotation;
            // Velocities are zeroed so the car does not keep its falling motion after being moved.
            rigidbody.angularVelocity = Vector3.zero;
            rigidbody.velocity = Vector3.zero;        
        }

        if (col.tag == "jeep2open")
        {
            PlayerPrefs.SetInt("car2open",1);
            isCarFound = true;            
            col.gameObject.SetActive(false);            
        }
        if (col.tag == "jeep3open")
        {
            PlayerPrefs.SetInt("car3open", 1);
            isCarFound = true; 
            col.gameObject.SetActive(false);            
        }
        if (col.tag == "jeep4open")
        {
            PlayerPrefs.SetInt("car4open", 1);
            isCarFound = true;            
            col.gameObject.SetActive(false);             
        }
    }

   void OnTriggerExit(Collider col)
    {
        if (col.tag == "mud")
        {


        }
    }

          
         public void OnCollisionEnter(Collision col)
             {
             // Contacts with a relative speed of 2 or less cause no damage or sparks.
             if (col.relativeVelocity.magnitude > 2)
             {
                    foreach (ContactPoint contact in col.contacts)
                    {
                        // Each pass overwrites the values, so only the last contact point is kept.
                        contPointCoord = transform.InverseTransformPoint(contact.point);
                        point = contact.point;                     
                    }
                    // Contacts below -0.4 in the car's local space cause no damage. At a relative
                    // speed of 10, the car loses 30 hit points.
                    if (contPointCoord.y > -0.4f)
                    {  
                      hitPoints -= col.relativeVelocity.magnitude * 3;
                      Instantiate(sparks, point, transform.rotation);                    
                    }
             }
    }
           
public void ifAlife()
{
    if (hitPoints < 0)
    {
        isAlife = false;
        fire.SetActive(true);
        smoke.SetActive(false);
        // Because -1 is still below zero, this branch runs again every frame and keeps fire on and
        // smoke off.
        hitPoints = -1;
    }
    else if (hitPoints < 20)
    {
        smoke.SetActive(true);      
    }
}

   

}
