// Stand-in for the engine's standard ActivateTrigger script: when a body enters its trigger, it broadcasts
// DoActivateTrigger to its target, as the lane's end trigger does to the lane's settings (LotusLevel's gong).
using UnityEngine;

public class ActivateTrigger : MonoBehaviour
{
	public GameObject target;

	public void OnTriggerEnter(Collider other) { target.BroadcastMessage("DoActivateTrigger"); }
}
