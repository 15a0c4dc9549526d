using UnityEngine;

public class Floor : MonoBehaviour
{
    public float moveSpeed = 2f;


    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        //フロアがY座標+上昇させる
        transform.Translate(0, moveSpeed * Time.deltaTime, 0);

        if (transform.position.y > 5)
        {
            // オブジェクトを削除する
            Destroy(gameObject);
            // Destroy waits until the end of the frame, so the parent lookup still works; each
            // removed floor spawns one replacement.
            transform.parent.GetComponent<FloorManager>().SpawnFloor();
        }
    }
}
