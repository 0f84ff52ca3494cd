using UnityEngine;

/// <summary>
/// Base of the application object. MTApplicationImp puts the platform services behind it.
/// </summary>
public class MTApplication : MonoBehaviour
{
    public enum TapticImpactType
    {
        Light,
        Medium,
        Heavy
    }
}
