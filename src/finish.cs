/*
 * Moves the finish line backward at timeSpawn units per second.
 */
using UnityEngine;

public class finish : MonoBehaviour
{
    void Update()
    {
        transform.Translate(Vector3.back * GameManager.game.timeSpawn * Time.deltaTime);

    }
}
