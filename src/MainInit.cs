using UnityEngine;

/// <summary>
/// Unity creates this component itself, and its Awake does nothing.
/// </summary>
public class MainInit : MonoBehaviour
{
    public GameObject TmpMSg;

    private void Awake()
    {
        
    }
}
