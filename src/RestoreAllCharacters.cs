using UnityEngine;

public class RestoreAllCharacters : MonoBehaviour
{

    // Use this for initialization
    void Start()
    {
        this.activateCharacterSprites();
    }

    void activateCharacterSprites()
    {
        GameObject playerManager = GameObject.Find("Player Manager");
        SpriteRenderer[] renderers = playerManager.GetComponentsInChildren<SpriteRenderer>();

        // Dejamos visibles los sprites
        foreach (SpriteRenderer renderer in renderers)
        {
            renderer.enabled = true;
        }

        if (!State.bearHasABox)
        {
            // Dejamos activado al jugador actual
            playerManager.SendMessage("ChangeEnabled", true);
        }
    }
}
