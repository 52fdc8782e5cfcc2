using UnityEngine;

/// <summary>
/// A passenger. "pickup": walks to the bus and hides in it ("inbus"). "dropdown": steps out beside
/// the bus, walks off and leaves the scene ("done"). "idle": stands.
/// </summary>
public class MovePerson : MonoBehaviour {

	public string state = "idle";
	public float speed = 4.0f;
	Vector3 target;

	void Update () {
		if (state == "pickup") {
			Transform bus = GameObject.FindGameObjectWithTag("VEHICLE").transform;
			if (WalkTo(bus.position)) {
				transform.parent = bus;
				renderer.enabled = false;
				state = "inbus";
			}
		} else if (state == "dropdown") {
			if (!renderer.enabled) {
				Transform bus = transform.parent;
				transform.parent = null;
				transform.position = bus.position + bus.right * 2;
				target = transform.position + bus.right * 3;
				renderer.enabled = true;
			}
			if (WalkTo(target)) {
				state = "done";
				gameObject.SetActive(false);
			}
		}
	}

	// true once the point is reached
	bool WalkTo(Vector3 point) {
		Vector3 way = point - transform.position;
		float step = speed * Time.deltaTime;
		if (way.magnitude <= step) {
			transform.position = point;
			return true;
		}
		transform.position += way.normalized * step;
		return false;
	}
}
