/*
 * Dragging turns the ball around GameManager's center about the z axis by horizontal mouse
 * movement times speed, only during an unfinished run.
 */
using UnityEngine;

public class controlball : MonoBehaviour
{
    float rotX;
    public float speed;
    void OnMouseDrag()
    {
        if (GameManager.game.Ball)
        {
            if (GameManager.game.start == true && GameManager.game.win == false)
            {
                rotX = Input.GetAxis("Mouse X") * speed * Mathf.Rad2Deg * Time.deltaTime;
                GameManager.game.Ball.transform.RotateAround(GameManager.game.center, Vector3.forward, rotX);
            }
        }
    }
}
