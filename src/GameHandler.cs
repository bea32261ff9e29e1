/*
 * The store controller: when the scene starts it hands the game's economy to the Soomla store.
 */
using UnityEngine;
using Soomla.Store;
using Soomla.Store.Example;

public class GameHandler : MonoBehaviour
{
    void Start()
    {
        SoomlaStore.Initialize(new ExampleAssets());
    }
}
