using UnityEngine;

public class SpawnMine : MonoBehaviour
{

    public GameObject bomb;
    // Start is called before the first frame update
    void Start()
    {
        // After 2 s this marker replaces itself with a bomb at the same spot.
        Invoke("SpawnObj", 2f);
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    void SpawnObj()
    {
        Instantiate(bomb, transform.position, Quaternion.identity);
        Destroy(gameObject);
    }
}
