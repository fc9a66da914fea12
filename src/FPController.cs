using UnityEngine;

/// <summary>
/// Camera control: a free camera turns about y with the mouse, a locked one keeps the player's
/// rotation.
/// </summary>
public class FPController : MonoBehaviour
{
    public Transform cameraPivot;
    public float sensitivity = 3;
    bool free;

    public void SetControl(bool b)
    {
        free = b;
    }

    void Update()
    {
        if (free)
            cameraPivot.rotation = Quaternion.Euler(0, cameraPivot.rotation.eulerAngles.y + Input.GetAxis("Mouse X") * sensitivity, 0);
        else
            cameraPivot.rotation = transform.rotation;
    }
}
