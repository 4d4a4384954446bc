/*
 * Moves the snake head one 0.4-unit grid step every speed seconds, drags the body segments behind
 * it, and wraps the head at the screen edges. SetDirectionFromAngle queues a turn in posa only
 * when it differs from the last queued one, and each step consumes one turn. After every step the
 * head is checked against 撞层, which calls manager.Die. It is also checked against 吃层: eaten food
 * becomes a new tail segment, and manager.Plus then spawns the next food.
 */
using UnityEngine;
using System.Collections.Generic;

public class Snake : MonoBehaviour {
    public GameManager manager;
    public List<GameObject> 身体;
    public List<Vector3> posa = new List<Vector3>();
    public float speed;
    private float jis;
    public LayerMask 吃层;
    public LayerMask 撞层;
    public bool go = true;
    private Collider2D[] r = new Collider2D[1];

    private Vector3 上次移动方向;
    // Use this for initialization
    void Start() {
        // This starting queue entry makes the first step go left.
        posa.Add(Vector2.left);
    }

    public void SetDirectionFromAngle(float mRot)
    {
        // Angles within 45 degrees of 0, -90 and -180 map to up, right and down, and all other
        // angles map to left. Exact boundaries such as 45 or -45 queue nothing.
        if (mRot > -45 && mRot < 45)
        {
            if (posa.Count == 0)
                posa.Add(Vector2.up);
            else
                if(posa[posa.Count - 1] != Vector3.up)
                posa.Add(Vector2.up);
        }
        else if (mRot > -45 - 90 && mRot < 45 - 90)
        {
            if (posa.Count == 0)
                posa.Add(Vector2.right);
            else
                if (posa[posa.Count - 1] != Vector3.right)
                posa.Add(Vector2.right);
        }
        else if (mRot > -45 - 90 - 90 && mRot < 45 - 90 - 90)
        {
            if (posa.Count == 0)
                posa.Add(Vector2.down);
            else
                if (posa[posa.Count - 1] != Vector3.down)
                posa.Add(Vector2.down);
        }
        else if (mRot > 45 || mRot < 45 - 90 - 90 - 90)
        {
            if (posa.Count == 0)
                posa.Add(Vector2.left);
            else
                if (posa[posa.Count - 1] != Vector3.left)
                posa.Add(Vector2.left);
        }
    }

    private void Update()
    {
        // Keeps only the first two queued turns, so a burst of tilts cannot build a long backlog
        // of moves.
        if(posa.Count > 2)
        {
            List<Vector3> b = new List<Vector3>();
            b.Add(posa[0]);
            b.Add(posa[1]);
            posa = b;
        }
        
        jis += Time.deltaTime;
        // speed is the step interval in seconds, so a smaller value moves the snake faster.
        if (jis >= speed&&go == true)
        {
            jis = 0;
            if (posa.Count == 0)
                posa.Add(上次移动方向);
            // Blocks a direct reversal: if the last move was right and left is queued, the step
            // continues right.
            if (上次移动方向 == posa[0] * -1)
                posa[0] = 上次移动方向;

            上次移动方向 = posa[0];
            // Shifts segments starting from the tail, so each one takes its predecessor's old
            // position before the head moves.
            for (int i = 1; i < 身体.Count; i++)
            {
                身体[身体.Count - i].transform.position = 身体[身体.Count - i-1].transform.position;
            }
            if (身体.Count != 0)
                身体[0].transform.position = this.transform.position;

            this.transform.position += posa[0] * 0.4f;
            if (this.transform.position.x > 8.8f)
            {
                this.transform.position = new Vector3(-8.8f, this.transform.position.y, 0);
            }
            else if (this.transform.position.x < -8.8f)
            {
                this.transform.position = new Vector3(8.8f, this.transform.position.y, 0);
            }
            else if (this.transform.position.y < -4.8f)
            {
                this.transform.position = new Vector3(this.transform.position.x, 4.8f, 0);
            }
            else if (this.transform.position.y > 4.8f)
            {
                this.transform.position = new Vector3(this.transform.position.x, -4.8f, 0);
            }
            
            posa.RemoveAt(0);

            Physics2D.OverlapAreaNonAlloc(this.transform.position + new Vector3(0.125f, 0.125f), this.transform.position + new Vector3(-0.125f, -0.125f), r, 撞层);
            if (r[0] != null)
            {
                manager.Die();
                r[0] = null;
            }
            Physics2D.OverlapAreaNonAlloc(this.transform.position + new Vector3(0.125f, 0.125f), this.transform.position + new Vector3(-0.125f, -0.125f), r, 吃层);
            if (r[0] != null)
            {
                // The eaten food is moved to layer 9, given the same colour on both sprites, and
                // placed on the last segment.
                r[0].gameObject.layer = 9;
                r[0].gameObject.GetComponent<FoodItem>().sprites[0].color = new Color(0, 0.9568627f, 1);
                r[0].gameObject.GetComponent<FoodItem>().sprites[1].color = r[0].gameObject.GetComponent<FoodItem>().sprites[0].color;

                if (身体.Count > 1)
                    r[0].gameObject.transform.position = 身体[身体.Count - 1].transform.position;

                身体.Add(r[0].gameObject);
                r[0] = null;
                manager.Plus(true);
            }
        }
    }
}
