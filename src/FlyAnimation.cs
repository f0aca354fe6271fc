using System.Collections;
using UnityEngine;

public class FlyAnimation : MonoBehaviour {

	public float height = 8f;
	public float distance = 20f;
	public float duration = 5f;

	private PlayerMovement playerMovement;

	private void Awake () {
		playerMovement = GetComponent<PlayerMovement>();
	}

	public void Begin () {
		StartCoroutine("Fly");
	}

	private IEnumerator Fly () {
		// rises, flies ahead on an arc and comes back down to the ground, then lands the dragon
		Vector3 start = transform.position;
		Vector3 end = start + transform.forward * distance;
		for (float time = 0f; time < duration; time += Time.deltaTime) {
			float t = time / duration;
			transform.position = Vector3.Lerp(start, end, t) + Vector3.up * (height * 4f * t * (1f - t));
			yield return null;
		}
		transform.position = end;
		playerMovement.StopFlying();
	}
}
