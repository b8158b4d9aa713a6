using UnityEngine;

/// <summary>
/// MainScript.GetPlayerCount() players taking turns at the slingshot. The fruit are thrown up
/// from below the view and fall back out of it, where TargetScript reports the miss.
/// </summary>
public class TwoPlayerVersus2 : LevelBaseScript
{
    void Start()
    {
        Init(GameObject.Find("Main").GetComponent<MainScript>().GetPlayerCount());
    }

    protected override void SetupPath(TargetScript.FruitSetup fs)
    {
        // Gravity of one view height per second squared; the fruit rises 0.6 to 0.9 of the view.
        float gravity = GetViewHeight();
        float rise = GetViewHeight() * (0.6f + 0.3f * Random.value);

        fs.mStartViewPortPosition = new Vector2(0.2f + 0.6f * Random.value, -0.05f);
        fs.mInitVelocity = new Vector3((Random.value - 0.5f) * 0.3f * gravity, Mathf.Sqrt(2f * gravity * rise), 0f);
        fs.mAccel = new Vector3(0f, -gravity, 0f);
    }
}
