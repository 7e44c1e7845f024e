/*
 * Acts as a collectible coin: on start it moves to one of five spots around its spawn point, 10
 * units before lastpos in z. While a run is on it moves backward at timeSpawn units per second and
 * spins its first child. It is destroyed at local z -20, or when an object tagged "ball" enters
 * its trigger, which adds one saved coin.
 */
using System.Collections.Generic;
using UnityEngine;

public class coinsc : MonoBehaviour
{
    void Start()
    {
        List<Vector3> pos = new List<Vector3>();

        Vector3 p1 = new Vector3(transform.position.x, transform.position.y, GameManager.game.lastpos.z - 10);
        Vector3 p2 = new Vector3(transform.position.x - 2, transform.position.y + 0.5f, GameManager.game.lastpos.z - 10);
        Vector3 p3 = new Vector3(transform.position.x + 2, transform.position.y + 0.5f, GameManager.game.lastpos.z - 10);
        Vector3 p4 = new Vector3(transform.position.x - 3, transform.position.y + 1.5f, GameManager.game.lastpos.z - 10);
        Vector3 p5 = new Vector3(transform.position.x + 3, transform.position.y + 1.5f, GameManager.game.lastpos.z - 10);

        pos.Add(p1);
        pos.Add(p2);
        pos.Add(p3);
        pos.Add(p4);
        pos.Add(p5);

        // Random.Range on ints excludes the count, so each of the five spots can be picked.
        transform.position = pos[Random.Range(0, pos.Count)];

    }

    void Update()
    {
        if (transform.childCount > 0)
        {
            transform.GetChild(0).transform.Rotate(Vector3.forward, 500 * Time.deltaTime);
        }
        if (GameManager.game.start == true)
        {
            transform.Translate(Vector3.back * GameManager.game.timeSpawn * Time.deltaTime);
        }
        if (transform.localPosition.z <= -20f)
        {
            Destroy(this.gameObject);
        }
    }

    void OnTriggerEnter(Collider col)
    {
        if (col.tag == "ball")
        {
            sound.sd.PlayCoinSd();
            GameManager.game.CollectCoin();
            Destroy(this.gameObject);
        }
    }
}
