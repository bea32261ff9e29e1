/*
 * A tappable unit in the city; a tap selects it as the camera manager's selected machine.
 */
using UnityEngine;

public class Machin : MonoBehaviour
{
    public void activation()
    {
        camManager.MachinSelected = this;
    }
}
