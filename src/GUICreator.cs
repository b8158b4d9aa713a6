using UnityEngine;

/// <summary>
/// The screens lay out their GUI on a reference screen of Width x Height; StartGUI scales it to
/// the real screen and FinishGUI puts the previous GUI matrix back.
/// </summary>
public class GUICreator
{
    public const float Width = 800f;
    public const float Height = 480f;

    static Matrix4x4 mScale;
    static Matrix4x4 mOldMatrix;

    public static void Init()
    {
        mScale = Matrix4x4.TRS(Vector3.zero, Quaternion.identity, new Vector3(Screen.width / Width, Screen.height / Height, 1f));
    }

    public static void StartGUI()
    {
        mOldMatrix = GUI.matrix;
        GUI.matrix = mScale;
    }

    public static void FinishGUI()
    {
        GUI.matrix = mOldMatrix;
    }
}
