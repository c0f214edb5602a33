using UnityEngine;

public class UnitTestRunner : MonoBehaviour
{
    [SerializeField]
    public ResourceID m_empty_valid_test_resource;

    private static ResourceID s_test_resource_id = null;

    /// <summary>
    /// Tutorial tests set this as a prompt's ResourceId.
    /// </summary>
    public static ResourceID TestResourceID { get { return s_test_resource_id; } }

    void Awake()
    {
        
    }
}
