// Stand-in for the MirrorReflection script (a lane's mirror reflection): a holder only, as the stand-in renderer draws no reflections.
using UnityEngine;

public class MirrorReflection : MonoBehaviour
{
}
