/*
 * Shows a timed speech panel with a speaker portrait and a line of text, then hides it again.
 * Start caches the panel's first three children, so the background, portrait and text must sit in
 * that order in the hierarchy. ShowMessage fills them, turns everything on and schedules
 * DisableMessage after the given number of seconds.
 */
using UnityEngine;
using UnityEngine.UI;

public class MessagePanelController : MonoBehaviour {

    public Sprite[] characterSprites;

    GameObject speakerBackgroundImage;
    GameObject speakerImage;
    GameObject speakerMessage;

    bool showingMessage;

    // Use this for initialization
    void Start () {
        speakerBackgroundImage = transform.GetChild(0).gameObject;
        speakerImage = transform.GetChild(1).gameObject;
        speakerMessage = transform.GetChild(2).gameObject;

        showingMessage = false;
    }


    public void ShowMessage(string speakerName, string message, float duration)
    {
        // The portrait is chosen by matching a sprite's asset name to speakerName. If nothing
        // matches, the previous portrait stays.
        foreach (Sprite sprite in characterSprites)
        {
            if (sprite.name == speakerName)
            {
                speakerImage.GetComponent<Image>().sprite = sprite;
                break;
            }
        }

        speakerMessage.GetComponent<Text>().text = message;

        MessageEnable(true);

        CancelInvoke("DisableMessage");
        Invoke("DisableMessage", duration);

    }

    private void MessageEnable(bool enable)
    {
        showingMessage = enable;

        GetComponent<Image>().enabled = enable;

        speakerBackgroundImage.SetActive(enable);
        speakerImage.SetActive(enable);
        speakerMessage.SetActive(enable);
    }

    private void DisableMessage()
    {
        MessageEnable(false);
    }

    public bool ShowingMessage()
    {
        return showingMessage;   
    }
}
