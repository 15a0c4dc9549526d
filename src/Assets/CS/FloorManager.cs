using UnityEngine;

public class FloorManager : MonoBehaviour
{
    public GameObject[] floorPrefabs;

    public void SpawnFloor()
    {
        // The int Range excludes its upper bound, so every prefab can be picked; the array needs
        // at least one entry.
        int num = Random.Range(0, floorPrefabs.Length);
        // Parented here so Floor can reach this manager through transform.parent.
        GameObject go = Instantiate(floorPrefabs[num], transform);
        //X座標はランダムな位置に出す
        go.transform.position = new Vector3(Random.Range(-3.8f, 3.8f),-5,0);
    }

    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
}
