using UnityEngine;

/// <summary>
/// Holds a track's checkpoint objects and a checkpoint number.
/// </summary>
public class checkPointScript : MonoBehaviour {

    public GameObject[] checkPoints;
    public int checkpointNumber;

    // Use this for initialization
    void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
