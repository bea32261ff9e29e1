/*
 * Holds one task row's widgets: its name and reward texts, the tick objects, its index and whether
 * it lists a forced task.
 */
using UnityEngine;
using UnityEngine.UI;

public class taskSlotManager : MonoBehaviour
{
    public Text txt_name;
    public Text txt_reward;
    public GameObject[] tik;
    public int id;
    public bool isForce;
}
