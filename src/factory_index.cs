/*
 * Tags a scene object with a number and a working-area kind, which defaults to thimberYard.
 */
using UnityEngine;


public class factory_index : MonoBehaviour
{
    // Start is called before the first frame update
    public int index;
    public enumClass.workingEnum factory_id = enumClass.workingEnum.thimberYard;
}
