/*
 * Holds a four-digit pin drawn from 1000 to 9998 when created.
 */
using UnityEngine;

public class RememberGame {

    public int pin;

    public RememberGame () {
        pin = Random.Range (1000, 9999);
    }
	
}
