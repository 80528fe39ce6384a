using UnityEngine;

/// <summary>
/// Unity creates this component itself, and both the constructor and Awake do nothing.
/// </summary>
public class MainInit : MonoBehaviour
{
    public GameObject TmpMSg;

    public MainInit()
    {
    }

    private void Awake()
    {
        
    }
}
