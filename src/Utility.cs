/*
 * Tilts this object toward a target rotation set by Rotate or RotateByHit, both of which combine
 * an angle about Vector3.back with the current rotation. Update then eases toward that target each
 * frame and freezes while the game is in either win-or-lose state.
 */
using UnityEngine;
public class Utility : MonoBehaviour {
    Vector3 staticPos;
    Vector3 ballPos;
    float angle;
    Quaternion newRot;
    bool addForce = false;
    public static Utility instance;
    // Use this for initialization
    void Start () {
        instance = this;
        staticPos = transform.position;
        newRot = Quaternion.identity;
    }
    public void Rotate(Vector3 _dir,Vector3 _ballPos)
    {
       
        // Vector2.Angle is unsigned, from 0 to 180, so a 120 degree spread becomes 30 here, and
        // the sign comes from which side the ball is on.
        angle = Vector2.Angle(_dir - _ballPos, _ballPos - transform.position) / 4 ;

        if (transform.position.x < _ballPos.x)
        {
            angle *= -1;
        }

        newRot = transform.rotation * Quaternion.AngleAxis(angle, Vector3.back);
        addForce = true;
    }

    public void RotateByHit(Vector3 _ballPos,Vector3 direction)
    {
        // Adding the two unit vectors gives a length near 2 when they point the same way and near
        // 0 when they are opposite; for example, both (1,0) gives c=(2,0) and an angle of 90.
        Vector3 b = LevelManager.instance.m_BallManager.transform.position - _ballPos;
        Vector3 a = direction;
        a.Normalize();
        b.Normalize();
        Vector3 c = b + a;
        angle = (Mathf.Abs(c.x) + Mathf.Abs(c.y)) * 45;
        // Distance is capped at 7, so the scale d/10 is at most 0.7, and 90 degrees at distance 7
        // or more becomes 63.
        float d = Vector3.Distance(LevelManager.instance.m_BallManager.transform.position, _ballPos);
        if (d > 7)
            d = 7;
        angle = angle * d / 10;
        // The four blocks pick the sign from the ball's quadrant relative to this object and from
        // the signs of c; a zero component of c or an equal coordinate matches no branch and
        // leaves the angle non-negative.
        if (transform.position.x < _ballPos.x )

        {
            if (transform.position.y < _ballPos.y)
            {
                if (c.x < 0 && c.y < 0)
                    angle *= -1;
                if (c.x < 0 && c.y > 0)
                    angle *= 1;

                if (c.x > 0 && c.y < 0)
                    angle *= -1;

                if (c.x > 0 && c.y > 0)
                    angle *= 1;
            }
        }
               
        

        if (transform.position.x < _ballPos.x)
        {
            if (transform.position.y > _ballPos.y)
            {
                if (c.x < 0 && c.y < 0)
                    angle *= -1;
                if (c.x < 0 && c.y > 0)
                    angle *= -1;

                if (c.x > 0 && c.y < 0)
                    angle *= -1;

                if (c.x > 0 && c.y > 0)
                    angle *= 1;
            }
        }
        

        if (transform.position.x > _ballPos.x)
        {
            if (transform.position.y > _ballPos.y)
            {
                if (c.x < 0 && c.y < 0)
                    angle *= 1;
                if (c.x < 0 && c.y > 0)
                    angle *= 1;

                if (c.x > 0 && c.y < 0)
                    angle *= 1;

                if (c.x > 0 && c.y > 0)
                    angle *= -1;
            }
        }


        if (transform.position.x > _ballPos.x)
        {
            if (transform.position.y < _ballPos.y)
            {
                if (c.x < 0 && c.y < 0)
                    angle *= 1;
                if (c.x < 0 && c.y > 0)
                    angle *= 1;

                if (c.x > 0 && c.y < 0)
                    angle *= 1;

                if (c.x > 0 && c.y > 0)
                    angle *= -1;
            }
        }
        newRot = transform.rotation * Quaternion.AngleAxis(angle, Vector3.back);
        addForce = true;

    }
        
    // Update is called once per frame
    void Update () {

        if (GameManager.m_state == GameManager.STATE.STATE_LOSE_WIN || GameManager.m_state == GameManager.STATE.STATE_WATING_LOSE_WIN)
            return;

        if (transform.rotation != newRot)
            transform.rotation = Quaternion.Lerp(transform.rotation, newRot, 2 * Time.deltaTime);

    }
}
