using UnityEngine;

/// <summary>
/// Marks a colour wave effect on the board; the boss kill removes every one of them.
/// </summary>
public class ColorWave : MonoBehaviour
{
}
