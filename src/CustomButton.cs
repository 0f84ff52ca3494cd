using UnityEngine;

/// <summary>
/// Marks a panel button; panels add it to their buttons at start-up.
/// </summary>
public class CustomButton : MonoBehaviour
{
}
