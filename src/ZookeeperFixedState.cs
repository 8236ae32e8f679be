/*
 * Snapshot of a patrolling keeper's position and the index of the route point it was heading to,
 * written and read through State.
 */
using UnityEngine;

public class ZookeeperFixedState {

    private Vector3 lastPosition;
    private int target;
	

    public ZookeeperFixedState(Vector3 lastPosition, int target)
    {
        this.lastPosition = lastPosition;
        this.target = target;
    }

    public Vector3 getPosition()
    {
        return lastPosition;
    }

    public int getTarget()
    {
        return target;
    }
}
