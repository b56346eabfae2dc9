/*
 * When an object tagged "Camera" enters and ThisRotation is set, hands Angle and AngleSpeed to the
 * game manager's player and starts its roll, which csPlayer applies each physics step.
 */
using UnityEngine;
public class csRotateTrigger : MonoBehaviour
{
    public bool ThisRotation;
    public int Angle;
    public float AngleSpeed;

    void OnTriggerEnter(Collider other)
    {
        //相机转向
        if (other.gameObject.CompareTag("Camera"))
        {
            //玩家转向
            if (ThisRotation)
            {
                // Overwrites any roll still in progress rather than adding to it.
                csGameManager.Instance.m_Player.m_PlayerNeedRotateAngle = Angle;
                csGameManager.Instance.m_Player.m_PlayerRotateSpeed = AngleSpeed;
                csGameManager.Instance.m_Player.m_PlayerRotated = true;
            }
        }
    }
}
