/*
 * Walks a keeper around a closed loop of points at a fixed speed and keeps its flashlight and walk
 * animation facing the current target. FixedUpdate steps toward the target point. On arrival,
 * ChangeTargetPoint picks the next index, wrapping to 0, and sends the new direction to
 * UpdateFlashlightRotation on this object. WalkEnabled pauses and resumes the loop, and saveState
 * and Start store and restore position and target through State.
 */
using UnityEngine;

public class FixedRoute : MonoBehaviour {

    public GameObject[] pointsRoute;
    public float speed;

    bool walkEnabled;
    int targetPointIndex;
    Vector3 direction;
    Animator animator;

	// Use this for initialization
	void Start () {
        walkEnabled = true;
        // Requires State.zookeeperFixedState to already hold a value.
        transform.position = State.zookeeperFixedState.getPosition();
        targetPointIndex = State.zookeeperFixedState.getTarget();
        direction = (pointsRoute[targetPointIndex].transform.position - transform.position).normalized;
        animator = GetComponent<Animator>();

        SendMessage("UpdateFlashlightRotation", direction);
        UpdateAnimation();
        
    }
	
	void FixedUpdate () {
		if(walkEnabled)
        {
            if(transform.position == pointsRoute[targetPointIndex].transform.position)
            {
                ChangeTargetPoint();
            } else
            {
                // In FixedUpdate, Time.deltaTime returns the fixed step, so speed 2 with a 0.02 s
                // step moves 0.04 units per call. MoveTowards never overshoots, so the point is
                // reached exactly.
                float step = speed * Time.deltaTime;
                transform.position = Vector3.MoveTowards(transform.position,pointsRoute[targetPointIndex].transform.position, step);
            }
        }
	}

    private void ChangeTargetPoint()
    {
        if (targetPointIndex + 1 == pointsRoute.Length )
        {
            targetPointIndex = 0;
        } else
        {
            targetPointIndex++;
        }


        direction = (pointsRoute[targetPointIndex].transform.position - transform.position).normalized;
        SendMessage("UpdateFlashlightRotation", direction);
        UpdateAnimation();

    }

    private void UpdateAnimation()
    {
        // A direction of (0.6, 0.8) fires only walkUp, while (0.9, 0.44) falls in the middle band
        // and fires walkRight.
        if(direction.y < -0.5)
        {
            animator.SetTrigger("walkDown");
        }

        if (direction.y > 0.5)
        {
            animator.SetTrigger("walkUp");
        }

        if (direction.y <= 0.5 && direction.y >= -0.5)
        {
            if (direction.x >= 0)
            {
                animator.SetTrigger("walkRight");
            }
            else
            {
                animator.SetTrigger("walkLeft");
            }
        }
    }

    public void WalkEnabled(bool enabled)
    {
        walkEnabled = enabled;
    }

    public void saveState()
    {
        ZookeeperFixedState state = new ZookeeperFixedState(transform.position, targetPointIndex);
        State.zookeeperFixedState = state;
    }
}
