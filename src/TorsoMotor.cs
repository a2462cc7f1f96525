using UnityEngine;

/// <summary>
/// Holds a belly motor and strength but applies no force itself.
/// </summary>
public class TorsoMotor : MonoBehaviour {
	
	public JointMotor bellyMotor;
	
	public float forceStrength = 1000f;
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
