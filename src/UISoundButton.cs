/*
 * Lets a UI event play a sound effect chosen by its playlist key.
 */
using UnityEngine;

public class UISoundButton : MonoBehaviour
{
    public string soundName; 

    public void PlaySound() {
        AudioController.instance.PlaySound(soundName);
    }  
}
