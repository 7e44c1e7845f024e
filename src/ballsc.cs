using UnityEngine;

/// <summary>
/// The ball's triggers: a ring piece ends the run, a ring's gap scores, the finish line wins the level.
/// </summary>
public class ballsc : MonoBehaviour
{
    void OnTriggerEnter(Collider col)
    {
        if (col.tag == "piece")
        {
            GameManager.game.GameOver(transform.position, GetComponent<Renderer>().material);
            // Hidden at once, so a second piece in the same frame ends nothing more.
            gameObject.SetActive(false);
            Destroy(gameObject);
        }
        else if (col.tag == "gap")
        {
            GameManager.game.score++;
            GameManager.game.SetScoreText();
        }
        else if (col.tag == "finish")
        {
            GameManager.game.win = true;
            GameManager.game.LevelCompleted();
        }
    }
}
