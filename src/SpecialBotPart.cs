using UnityEngine;

// one part of a special bot, put back where it was for a replay
public class SpecialBotPart {
	private Transform transform;
	private Vector3 localPosition;
	private Quaternion localRotation;

	public SpecialBotPart (Transform transform) {
		this.transform = transform;
		localPosition = transform.localPosition;
		localRotation = transform.localRotation;
	}

	public void Reset () {
		transform.localPosition = localPosition;
		transform.localRotation = localRotation;
	}
}
