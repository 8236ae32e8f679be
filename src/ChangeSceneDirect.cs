/*
 * Loads the scene with build index level when an object tagged CurrentPlayer enters this trigger.
 */
using UnityEngine;

public class ChangeSceneDirect : MonoBehaviour {
  
    public int level;

	void OnTriggerEnter2D(Collider2D other)
    {
        if(other.tag == "CurrentPlayer")
        {
            Application.LoadLevel(level);
        }
    }
}
