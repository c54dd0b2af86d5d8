/*
 * Writes a given pin as plain text into the assigned text mesh.
 */
using UnityEngine;

public class RememberGameController : MonoBehaviour {
    public TextMesh pinText;

    public void UpdatePin (int pin) {
        pinText.text = pin.ToString ();
    }

}
