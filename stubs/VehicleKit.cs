// Stand-in for the vehicle-physics kit: plain fields that the scripts set and read. The physics
// (wheels, engine, steering, cameras, skid marks) is not rebuilt; the host sets what it would.
using UnityEngine;

public class CarDynamics : MonoBehaviour
{
	public Skidmarks skidmarks;
	public string controller;

	public void SetController(string name) { controller = name; }
}

public class Drivetrain : MonoBehaviour
{
	public enum Transmissions { RWD, AWD }

	public float rpm;
	public Transmissions transmission;
	public float finalDriveRatio = 3.5f;

	/// <summary>Would hand the transmission to the wheels, which are not simulated here.</summary>
	public void SetTransmission() { }
}

public class MobileCarController : MonoBehaviour
{
	public class Button { public GUITexture texture; }

	public bool steerAssistance = true;
	public bool isButtons = true;
	public bool isGameOver;
	public bool isGameStart;
	public Button throttleButton = new Button(), brakeButton = new Button(), handbrakeButton = new Button();
	public Button leftButton = new Button(), rightButton = new Button();
}

public class CarCameras : MonoBehaviour
{
	public Transform target;
}

public class Skidmarks : MonoBehaviour { }
