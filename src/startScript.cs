using UnityEngine;

/// <summary>
/// Marks a track's start and holds the time allowed to reach its finish.
/// </summary>
public class startScript : MonoBehaviour {

    public float timeToWin;
}
