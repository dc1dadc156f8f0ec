using DG.Tweening;
using UnityEngine;

public class Computation : MonoBehaviour
{
    private Rigidbody2D rb2d;
    public float speed;
    // Use this for initialization
    void Start()
    {
        rb2d = GetComponent<Rigidbody2D>();
        Invoke("DoStart", 0.5f);
    }

    public void DoStart()
    {
        GoBall();
    }

    void GoBall()
    {
        // The int overload of Random.Range gives 0 or 1, so each side is picked with even odds.
        float rand = Random.Range(0, 2);
        if (rand < 1)
        {
            // The push grows with Time.time, so a ball that starts later is pushed harder.
            rb2d.AddForce(new Vector2(20, -15) * Time.time * speed);
        }
        else
        {
            rb2d.AddForce(new Vector2(-20, -15) * Time.time * speed);
        }
    }

    void OnCollisionEnter2D(Collision2D coll)
    {
        Vector2 vel;
        vel.x = rb2d.velocity.x;
        // Halves its own vertical speed and adds a third of the other body's (none off a wall with
        // no body), then goes at the fixed speed set in speed.
        vel.y = rb2d.velocity.y / 2 + (coll.collider.attachedRigidbody ? coll.collider.attachedRigidbody.velocity.y / 3 : 0);
        rb2d.velocity = vel.normalized * speed;
    }


}
