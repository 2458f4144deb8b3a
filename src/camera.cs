/*
 * Follows a target along x. The camera keeps the y and z it had at Start, and each frame moves 4%
 * of the way toward one unit right of the follower.
 */
using UnityEngine;

public class camera : SingletonMono<camera>
{
    public Transform follower;

    private Vector3 oldPos;

    private Vector3 newPos;

    private Camera main;

    private float targetX;

    protected override void Awake()
    {
        base.Awake();
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
    }

    private void Start()
    {
        this.main = Camera.main;
        this.oldPos = this.main.transform.position;
    }

    private void Update()
    {
        if (this.follower)
        {
            // With the follower at 5 and the camera at 0, the target x is 6, so the camera moves
            // to 0.24 this frame.
            this.targetX = Mathf.Abs(this.follower.transform.position.x) + 1f;
            if (this.targetX - Mathf.Abs(this.main.transform.position.x) != 0f)
            {
                this.newPos = new Vector3(this.follower.transform.position.x + 1f, this.oldPos.y, this.oldPos.z);
                this.main.transform.position = Vector3.Lerp(this.main.transform.position, this.newPos, 0.04f);
            }
        }
    }

    public void setCameraPos()
    {
        // Snaps immediately; Start must have run first so that main is set.
        this.main.transform.position = new Vector3(this.follower.transform.position.x + 1f, this.oldPos.y, this.oldPos.z);
    }
}
