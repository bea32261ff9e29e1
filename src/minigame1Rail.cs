/*
 * Holds one public flag on a rail object, with no other behaviour.
 */
using UnityEngine;

public class minigame1Rail : MonoBehaviour {
    public bool flag;
}
