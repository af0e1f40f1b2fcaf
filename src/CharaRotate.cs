/*
 * On each drag event, turns viewcharacter about Vector3.down by the drag's horizontal delta, in
 * degrees.
 */
using UnityEngine;

public class CharaRotate : MonoBehaviour
{
	public GameObject viewcharacter;

	void OnDrag (Vector2 delta)
    {
        if (viewcharacter) {
            Vector2 v = delta;

            viewcharacter.transform.Rotate((v.x > 0) ? Vector3.down : Vector3.down, v.x);
        }
    }
}
