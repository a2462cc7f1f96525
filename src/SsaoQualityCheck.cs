using UnityEngine;

public class SsaoQualityCheck : MonoBehaviour {

	// Use this for initialization
	void Start ()
    {
        Debug.Log("Qulaity settings "+ QualitySettings.GetQualityLevel());
        // SSAO stays on above the lowest quality level (0). This needs an SSAOPro component on the
        // same object.
        if (QualitySettings.GetQualityLevel() > 0)
            return;

        SSAOPro ssaoEffect = GetComponent<SSAOPro>();
        ssaoEffect.enabled = false;
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
