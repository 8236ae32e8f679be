using UnityEngine;

public class NightControl : MonoBehaviour {
	// Use this for initialization
	void Start () {
		gameObject.GetComponent<UnityEngine.UI.Image>().color = new Color32(10,5,30,170);
	}
}
