/*
 * On each enable, sets this element's z rotation from Player.AxDirToAngle for the current gravity
 * axis and direction, or to 0 when GravityAxis equals AxSbyteO.
 */
using UnityEngine;
public class PresentCharacterElement : MonoBehaviour
{
    private void OnEnable()
    {
        Vector3 t_Vec = Vector3.zero;
        if (Player.GravityAxis != Player.AxSbyteO)
        {
            t_Vec.z = Player.AxDirToAngle[Player.SetAD(Player.AxisGravityDirection[Player.GravityAxis], Player.GravityAxis)];
        }
        else
        {
            t_Vec.z = 0;
        }
        transform.localEulerAngles = t_Vec;
    }
}
