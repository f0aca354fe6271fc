using UnityEngine;

public class FlyAnimation : MonoBehaviour {

	public void Begin () {
	}
}
