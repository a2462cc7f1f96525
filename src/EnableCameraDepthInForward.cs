/*
 * Turns on the camera's depth texture at start, leaving any mode already set unchanged.
 */
using UnityEngine;

[RequireComponent(typeof(Camera))]
public class EnableCameraDepthInForward : MonoBehaviour {

	void Start () {
		Set();
	}

    private void Set()
    {
        if (GetComponent<Camera>().depthTextureMode == DepthTextureMode.None) GetComponent<Camera>().depthTextureMode = DepthTextureMode.Depth;
    }

}
