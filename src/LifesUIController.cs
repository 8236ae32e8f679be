/*
 * Draws one heart per life as children of this object and swaps each heart's sprite as lives are
 * lost or regained. A heart's child index is its life number minus one.
 */
using UnityEngine;
using UnityEngine.UI;

public class LifesUIController : MonoBehaviour {
    public GameObject heartPrefab;
    public Sprite lostLife;
    public Sprite life;

    int currentLifes;

    public void SetInitialLifes(int lifes) {
        if (transform.childCount > 0) {
            DestroyChildren();
        }

        currentLifes = lifes;

        for (int i = 0; i < lifes; i++) {
            GameObject panel = Instantiate(heartPrefab, transform.position, Quaternion.identity) as GameObject;
            panel.transform.SetParent(transform);
        }

    }
	
	public void RemoveLife()
    {
        // With 3 lives, the count drops to 2 and child 2, the last heart, gets the lost sprite. At
        // least one life must remain for the index to be valid.
        currentLifes--;
        transform.GetChild(currentLifes).GetComponent<Image>().sprite = lostLife;
    }

    public void AddLife() {
        transform.GetChild(currentLifes).GetComponent<Image>().sprite = life;
        currentLifes++;
    }

    private void DestroyChildren() {
        int currentChilds = transform.childCount;
        for (int i = 0; i < currentChilds; i++) {
            Destroy(transform.GetChild(i).gameObject);
        }
    }
}
