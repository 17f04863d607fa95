using UnityEngine;

public class WarningScript : MonoBehaviour
{

    public float deleteTime;
    // Start is called before the first frame update
    void Start()
    {
        // The object is removed deleteTime seconds after Start. A value of 0 removes it at the end
        // of the frame.
        DeleteSelf();
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    void DeleteSelf()
    {
        Destroy(gameObject, deleteTime);
    }
}
