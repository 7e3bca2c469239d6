using UnityEngine;

public class paytable : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    /// <summary>
    /// Tapping the paytable hides it.
    /// </summary>
    void OnMouseUp()
    {
        this.gameObject.SetActive(false);
    }
}
