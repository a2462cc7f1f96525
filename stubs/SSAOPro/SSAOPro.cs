// Stand-in for the bought SSAO Pro image effect: a plain component with nothing to draw here.
using UnityEngine;

public class SSAOPro : MonoBehaviour {
}
