using UnityEngine;

/// <summary>
/// The slingshot. A mouse drag that starts near it fires its projectile on release, back past
/// the sling, as fast as PullSpeed times the pull.
/// </summary>
public class PlayerScript : MonoBehaviour
{
    const float PullSpeed = 10f;

    WeaponScript mWeapon;
    bool mAiming;

    /// <summary>
    /// The point of the game plane z = 0 that the main camera shows at the viewport point.
    /// </summary>
    public static Vector3 ViewPort2GamePlane(Vector3 viewport)
    {
        Vector3 p = Camera.main.ViewportToWorldPoint(viewport);
        p.z = 0f;
        return p;
    }

    void Start()
    {
        GameObject go = new GameObject("Projectile");
        go.transform.localScale = transform.localScale * 0.5f;
        go.AddComponent<Rigidbody>();
        mWeapon = go.AddComponent<WeaponScript>();
        mWeapon.Setup(this);
    }

    void Update()
    {
        if (!Input.GetMouseButtonDown(0) && !Input.GetMouseButtonUp(0))
            return;

        Vector3 mouse = ViewPort2GamePlane(new Vector3(Input.mousePosition.x / Screen.width, Input.mousePosition.y / Screen.height, 0f));

        if (Input.GetMouseButtonDown(0))
        {
            mAiming = Vector3.Distance(mouse, transform.position) < transform.localScale.x;
        }
        else if (Input.GetMouseButtonUp(0) && mAiming)
        {
            mAiming = false;
            if (mWeapon.IsReady())
                mWeapon.Fire(transform.position, Quaternion.identity, (transform.position - mouse) * PullSpeed);
        }
    }
}
