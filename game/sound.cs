/*
 * Mutes or unmutes all audio from a UI button and swaps the button's sprite to match the listener
 * volume.
 */
using UnityEngine;
using UnityEngine.UI;


public class sound : MonoBehaviour {
    public Image button;
    public Sprite col_on;
    public Sprite col_false;
    public void OnEnable(){
        if (AudioListener.volume == 0) button.sprite = col_false; else button.sprite = col_on;
    }
    public void Sound(){
        // Only exactly zero counts as muted, so a volume such as 0.5 is muted by the next press.
        if (AudioListener.volume == 0){
            AudioListener.volume = 1;
            button.sprite = col_on;
        } else { button.sprite = col_false; AudioListener.volume = 0; }
    }

    public void Main()
    {

    }
}
