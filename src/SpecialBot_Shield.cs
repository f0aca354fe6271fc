using UnityEngine;

public class SpecialBot_Shield : MonoBehaviour {

	public GameObject shield;
	public int maxArrows = 10;

	[HideInInspector]
	public int arrowsCount;

	// counts an arrow stuck in the shield while it has room for one
	public bool CheckPutArrow () {
		if (arrowsCount < maxArrows) {
			arrowsCount++;
			return true;
		}
		return false;
	}
}
